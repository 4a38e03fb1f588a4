using UnityEngine;

public class UserItem : MonoBehaviour {

	public UILabel UserID, UserName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Takes name first and then id, the reverse of the label field order.
	/// </summary>
	public void SetInfo(string name, string userid)
	{
		UserID.text = userid;
		UserName.text = name;
	}
}
