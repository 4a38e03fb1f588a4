/*
 * Row view for one transfer record. SetInfo writes four strings into the UILabel on each of four
 * objects, in the order time, id, count, account. Callers pass text that already carries its
 * prefix, or empty strings for blank rows.
 */
using UnityEngine;

public class DiamondLoadItem : MonoBehaviour
{
    public GameObject Time;
    public GameObject ID;
    public GameObject Count;
    public GameObject Accounts;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetInfo(string time, string id, string count, string account)
    {
        Time.GetComponent<UILabel>().text = time;
        ID.GetComponent<UILabel>().text = id;
        Count.GetComponent<UILabel>().text = count;
        Accounts.GetComponent<UILabel>().text = account;
    }
}
