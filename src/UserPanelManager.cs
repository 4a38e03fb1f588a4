/*
 * Drives the user info panel. Start fills the name, id and diamond labels from DataManager, wires
 * the buttons, hides some of them by right bit or by the ServerContral/ClientContral and channel
 * check, and requests the QunZhu level. Binding and unbinding each begin by fetching bd.txt for
 * diamond amounts, then ask for confirmation in a message box. An unbind then calls Bdadmin.aspx
 * and charges the fetched amount locally. The static Instance points at the last panel to run
 * Awake, so other code can call UpDataDiamondCount.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class UserPanelManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; with several panels, the last one to awake is the one returned.
    /// </summary>
    private static UserPanelManager _instance;
    public static UserPanelManager Instance
    {
        get { return _instance; }
    }

	public GameObject HeadImg;
	public GameObject uiPlayerName;
	public GameObject uiPlayerID;
	public GameObject uiPlayerDiamond;
	public GameObject btn_Exit;
	public GameObject btn_Vip;
    public UILabel lb_Level;                //群主等级
    public GameObject btn_BindQunZhu;       //绑定群主
    public GameObject btn_RemoveBindQunZhu; //解绑群主
    public GameObject btn_SearchLogCount;  
    /// <summary>
    /// Both hold the amounts from the latest bd.txt reply; DisDiaCount is subtracted later when an
    /// unbind succeeds.
    /// </summary>
    int GetDiaCount;
    int DisDiaCount;

	void Awake()
    {
        _instance = this;
    }

	void Start ()
    {
		// Bit value 128 of UserRight; when it is clear, btn_Vip is hidden here and
		// RequestQunZhuLevel sends nothing.
		int rightValue = DataManager.Instance.UserData.UserRight & 128;		//判断是否为代理
		if (rightValue == 0)
		{
			btn_Vip.SetActive(false);	
		}
		uiPlayerDiamond.GetComponent<UILabel>().text = DataManager.Instance.UserData.Diamond.ToString();
		uiPlayerName.GetComponent<UILabel>().text = DataManager.Instance.UserData.dtp_user_accounts;
		uiPlayerID.GetComponent<UILabel>().text = DataManager.Instance.UserData.userID.ToString();
        // The head image is requested only when a file exists at MainManager.HeadPath.
        if (System.IO.File.Exists(MainManager.HeadPath))
        {
            StartCoroutine(DownLoadManager.Instance.WaitLoadByID(DataManager.Instance.UserData.userID, HeadImg));
        }
		UIEventListener.Get(btn_Exit).onClick = ExitOnClick;
		if (btn_Vip != null)
		{
			UIEventListener.Get(btn_Vip).onClick = VipEvent;	
		}
        if (btn_BindQunZhu!=null)
        {
            UIEventListener.Get(btn_BindQunZhu).onClick = BindQunZhuEvent;
        }
        if (btn_RemoveBindQunZhu != null)
        {
            UIEventListener.Get(btn_RemoveBindQunZhu).onClick = RemoveBindQunZhuEvent;
        }
		if (btn_SearchLogCount != null)
		{
			UIEventListener.Get(btn_SearchLogCount).onClick = SearchLogCountEvent;	
		}
		//屏蔽部分功能
		if ((Global.ServerContral < Global.ClientContral) && Global.ChannelID == (int)ChannelIDCode.CIC360)
		{
			// When ServerContral is below ClientContral on the CIC360 channel, this hides the
			// diamond display's parent, the VIP button and both bind buttons.
			uiPlayerDiamond.transform.parent.gameObject.SetActive(false);
			btn_Vip.SetActive(false);
			btn_BindQunZhu.SetActive(false);
			btn_RemoveBindQunZhu.SetActive(false);
		}
        RequestQunZhuLevel();   //请求群主等级
	}

	/// <summary>
	/// Lets other code refresh the diamond label through Instance after DataManager's count
	/// changes.
	/// </summary>
	public void UpDataDiamondCount()
	{
		uiPlayerDiamond.GetComponent<UILabel>().text = DataManager.Instance.UserData.Diamond.ToString();
	}

	void ExitOnClick(GameObject go)
	{
        SoundManager.Instance.PlayButtonSound();
		UIManage.Instance.HidePrefabs(this.gameObject);
	}
	
	void VipEvent (GameObject btn)
	{
        UIManage.Instance.HidePrefabs(GameObject.Find("UserPanel(Clone)"));
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Userinfo/VIPPanel", "VIPPanel", null);
	}

    /// <summary>
    /// Fetches bd.txt with no parameters; the reply only supplies the amounts used in the
    /// confirmation text.
    /// </summary>
    void BindQunZhuEvent(GameObject btn)
    {
        string url = Define.Web_server + "/webservice/bd.txt";
        Dictionary<string, string> param = new Dictionary<string, string>();
        HttpManage.Instance.Get(url, param, BindDindHttpFinish);
    }
    void BindDindHttpFinish(bool success, string content)
    {
        // Network failures and nonzero codes end silently, with no message box.
        if (!success)
        {
            return;
        }
        JsonData json = JsonMapper.ToObject(content);
        if ((int)json["code"] == 0)
        {
            string bindCount = (string)json["arrays"][0]["bangding"];
            string jieCount = (string)json["arrays"][0]["jiebangding"];
            string playName = (string)json["arrays"][0]["game"];
            // int.Parse throws if bangding is not an integer string, and then no message box
            // appears.
            GetDiaCount = int.Parse(bindCount);
            Debug.LogWarning("绑定获得钻石数量：" + bindCount + ",游戏：" + playName);
            UIManage.Instance.ShowMessageBox(string.Empty, "绑定群主可以获得" + GetDiaCount.ToString() + "颗钻石奖励，是否绑定？",
                AddBindQunZhuPrefabs, null);
        }

    }
    /// <summary>
    /// Confirm callback: closes the message box, found by its clone name, then adds the BindQunZhu
    /// prefab under UI Root.
    /// </summary>
    void AddBindQunZhuPrefabs(GameObject btn)
    {
        if (GameObject.Find("MessageBox(Clone)")!=null)
        {
            NGUITools.Destroy(GameObject.Find("MessageBox(Clone)"));
        }
        GameObject Item = Resources.Load("Prefabs/UI/BindQunZhu/BindQunZhu") as GameObject;
        NGUITools.AddChild(GameObject.Find("UI Root"), Item);
    }
    void RemoveBindQunZhuEvent(GameObject btn)
    {
        string url = Define.Web_server + "/webservice/bd.txt";
        Dictionary<string, string> param = new Dictionary<string, string>();
        HttpManage.Instance.Get(url, param, JieBindDindHttpFinish);
    }
    void JieBindDindHttpFinish(bool success, string content)
    {
        if (!success)
        {
            return;
        }
        JsonData json = JsonMapper.ToObject(content);
        if ((int)json["code"] == 0)
        {
            string jieCount = (string)json["arrays"][0]["jiebangding"];
            string playName = (string)json["arrays"][0]["game"];
            // Stored for RemoveBindQunZhu, so the charge applied later is the amount shown in this
            // message box.
            DisDiaCount = int.Parse(jieCount);
            UIManage.Instance.ShowMessageBox(string.Empty, "解绑群主需要消耗钻石" + DisDiaCount.ToString() + "颗，是否解绑？",
                RemoveBindQunZhu, null);
        }
    }

    /// <summary>
    /// Confirm callback for unbinding: sends type 11 to Bdadmin.aspx with the user's id and token.
    /// </summary>
    void RemoveBindQunZhu(GameObject btn)
    {
        if (GameObject.Find("MessageBox(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("MessageBox(Clone)"));
        }
        string url = Define.Web_server + "/webservice/Bdadmin.aspx";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("userid", DataManager.Instance.UserData.userID.ToString());
        param.Add("type", "11");
        param.Add("FromToken",DataManager.Instance.UserData.token);
        HttpManage.Instance.Get(url, param, RemoveQunZhuHttpFinish);
    }
    void RemoveQunZhuHttpFinish(bool success, string content)
    {
        Debug.Log("content:" + content);
		if (!success)
		{
			UIManage.Instance.ShowAlert(string.Empty, "，由于网络原因解绑群主失败，请稍候再试！www download fail:"+content
							, true, "确定", null);
			return;
		}
		JsonData json = JsonMapper.ToObject(content);
		if ((int)json["code"] == 0)
		{
			// The local count drops by DisDiaCount at once; reconnecting to the login server and
			// requesting user info follow.
			DataManager.Instance.UserData.Diamond -= DisDiaCount;
            SocketManage.Instance.ConnectLoginServer();
            SendUtilsPlatform.SendRequestUserInfo();
			uiPlayerDiamond.GetComponent<UILabel>().text = DataManager.Instance.UserData.Diamond.ToString();
		}
		// The server message is shown for both success and error codes.
		UIManage.Instance.ShowAlert(string.Empty, json["msg"].ToString()
		, true, "确定", null);

    }

    /// <summary>
    /// Same 128 bit as in Start; without it no request is sent and lb_Level is not changed.
    /// </summary>
    void RequestQunZhuLevel()
    {
        if ((DataManager.Instance.UserData.UserRight & 128) == 0)
        {
            return;
        }
        string url = Define.Web_server + "/webservice/DailiClass.aspx";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("userid", DataManager.Instance.UserData.userID.ToString() );
        param.Add("Token", DataManager.Instance.UserData.token);
        HttpManage.Instance.Get(url, param, HttpFinish);
    }
    void HttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "下载失败，请稍候再试！"
                            , true, "确定", null);
            return;
        }
        JsonData json = JsonMapper.ToObject(content);
        if ((int)json["code"] == 0)
        {
            DataManager.Instance.UserData.QunZhuLeve = (string)json["msg"];
            // The level from msg is wrapped in NGUI color markup; on an error code the label shows
            // the title alone.
            lb_Level.text = "群主 [BC6E28FF]" + DataManager.Instance.UserData.QunZhuLeve + "[-]";
        }
        else
        {
            lb_Level.text = "群主";
        }

    }

	/// <summary>
	/// Adds a new instance of the VsLogCountSearch prefab under UI Root on every click.
	/// </summary>
	void SearchLogCountEvent (GameObject btn)
	{
		GameObject Item = Resources.Load("Prefabs/UI/userinfo/VsLogCountSearch") as GameObject;
        NGUITools.AddChild(GameObject.Find("UI Root"), Item);
	}
}
