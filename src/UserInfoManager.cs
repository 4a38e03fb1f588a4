/*
 * Fills the labels for one chair from GameManager's table users and starts loading that user's
 * head image into Head. ChairID indexes the table array directly, and the diamond label always
 * shows 0 with NGUI color markup.
 */
using UnityEngine;

public class UserInfoManager : MonoBehaviour
{

    public UILabel lb_ID;
    public UILabel lb_NiceName;
    public UILabel lb_Diamond;
    public UILabel lb_IP;
    public GameObject Head;
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    public void SetInfo(int ChairID)
    {
        TablePlayer[] TbP = GameManager.Instance.GetTableUser();
        lb_ID.text = TbP[ChairID].UserID.ToString();
        lb_NiceName.text = TbP[ChairID].Nickname;
        lb_IP.text = TbP[ChairID].UserIP;
        lb_Diamond.text = "钻石：[C4AC03FF]0[-]";
        StartCoroutine(DownLoadManager.Instance.WaitLoadByID(TbP[ChairID].UserID, Head));
    }
}
