/*
 * Runs the VIP panel. Five tab buttons switch between five sub-panels, a transfer form sends
 * diamonds to another player, and other buttons close the panel or open the diamond log. A
 * transfer takes three steps in order: btn_OKOnClick validates the inputs and looks up the target
 * name, NameHttpFinish asks for confirmation, and SureTransferEvent sends the transfer, whose
 * reply HttpFinish applies to the local diamond count. The input values are copied into fields at
 * the first step and reused by the later ones.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class VipPanelManager : MonoBehaviour {

	public GameObject btn_Cancel;
	public GameObject btn_OK;
	public GameObject btn_Log;
	public GameObject lb_Daimod;
	public GameObject InputID, InputPass, InputCount;
    public GameObject PayPanel;
    public GameObject HostPanel;
    public GameObject DiaCountPanel;
    public GameObject GetRewardPanel;
    public GameObject MingXiaUserPanel;
    public GameObject btn_Pay, btn_Host, btn_DiaCount, btn_GetReward, btn_MingXiaUser;

    public GameObject Grid;//保存请求到的下级记录

    /// <summary>
    /// Captured in btn_OKOnClick; editing the inputs after that does not change what is confirmed
    /// and sent.
    /// </summary>
    string idValue;
    string passValue;
    string countValue;
    /// <summary>
    /// Parsed from countValue just before sending, and subtracted from the local count only when
    /// the transfer reply has code 0.
    /// </summary>
    private int TranDaimodCount;

	// Use this for initialization
	void Start () {
		if (btn_Cancel != null)
		{
			UIEventListener.Get(btn_Cancel).onClick = btn_CancelOnClick;
        }
		if (btn_OK != null)
		{
			UIEventListener.Get(btn_OK).onClick = btn_OKOnClick;
		}
		if (btn_Log != null)
		{
			UIEventListener.Get(btn_Log).onClick = btn_LogOnClick;
		}
        if (btn_Pay != null)
        {
            UIEventListener.Get(btn_Pay).onClick = btn_PayOnClick;
        }
        if (btn_Host != null)
        {
            UIEventListener.Get(btn_Host).onClick = btn_HostOnClick;
        }
        if (btn_DiaCount != null)
        {
            UIEventListener.Get(btn_DiaCount).onClick = btn_DiaCountOnClick;
        }
        if (btn_GetReward != null)
        {
            UIEventListener.Get(btn_GetReward).onClick = btn_GetRewardOnClick;
        }
        if (btn_MingXiaUser != null)
        {
            UIEventListener.Get(btn_MingXiaUser).onClick = btn_MingXiaUserOnClick;
        }
		// The diamond label is read once here; after that only HttpFinish refreshes it.
		lb_Daimod.GetComponent<UILabel>().text = DataManager.Instance.UserData.Diamond.ToString();
	}

	

	void btn_CancelOnClick(GameObject go)
	{
		UIManage.Instance.HidePanel(this.gameObject);
	}

	void SureTransferEvent(GameObject go)
	{
		// Closes the confirmation box, found by its clone name, before the request is sent.
		NGUITools.Destroy(GameObject.Find("MessageBox(Clone)"));
        // Convert.ToInt32 throws on text that is not an integer, such as 12.5, and then no request
        // is sent.
        TranDaimodCount = System.Convert.ToInt32(countValue);        //获取转账钻石数量
		string url = Define.Web_server + "/webservice/Transfer.aspx";   
        
		Dictionary<string, string>param = new Dictionary<string, string>();
        param.Add("FromUserID", DataManager.Instance.UserData.userID.ToString());
        param.Add("ToUserID", idValue);
        param.Add("TransferDiamond", countValue);
		// Only the MD5 of the password, from MD5Tool, goes into the request.
		param.Add("PassWord", MD5Tool.Encrypt(passValue));
        param.Add("FromToken", DataManager.Instance.UserData.token);
		HttpManage.Instance.Get(url, param, HttpFinish);
	}

    void btn_OKOnClick(GameObject go)
    {
        idValue = InputID.GetComponent<UIInput>().value;
        passValue = InputPass.GetComponent<UIInput>().value;
        countValue = InputCount.GetComponent<UIInput>().value;
        // Checks run in the order id, count, password; the first empty one shows an alert and
        // stops. Only emptiness is checked here.
        if (string.IsNullOrEmpty(idValue))
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入要转账的玩家账号"
                            , true, "确定", null);
            return;
        }
        if (string.IsNullOrEmpty(countValue))
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入充值数量"
                            , true, "确定", null);
            return;
        }
        if (string.IsNullOrEmpty(passValue))
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入银行密码"
                            , true, "确定", null);
            return;
        }
        string url = Define.Web_server + "/webservice/Accounts.aspx";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("userid", idValue);
        // Only the target id goes to Accounts.aspx; on code 0 the reply's msg holds the name shown
        // for confirmation.
        HttpManage.Instance.Get(url, param, NameHttpFinish);
    }

    void btn_LogOnClick(GameObject go)
	{
		UIManage.Instance.HidePanel(this.gameObject);
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Userinfo/DiamodLogPanel", "DiamodLogPanel", null);
    }
	
	void HttpFinish(bool success, string content)
    {
		// Hidden before the result is checked, so it also goes away on failure.
		UIManage.Instance.HideLoading();
		if (!success)
		{
			UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，转账失败，请稍候再试！", true, "确定", null);
			return;
		}
		JsonData json = JsonMapper.ToObject(content);
		if ((int)json["code"] == 0)
		{
            //更新钻石数量          
            DataManager.Instance.UserData.Diamond -= TranDaimodCount;
            //重新连接游戏服务器,请求个人信息 刷新用户头像页的钻石数量
            if (!UIManage.Instance.IsHaveGameObject())
            {
                // Runs only when IsHaveGameObject returns false; the local subtraction above has
                // been made either way.
                SocketManage.Instance.ConnectLoginServer();
                SendUtilsPlatform.SendRequestUserInfo();
            }
			// Inputs are cleared only on success, so a rejected transfer can be corrected and
			// resent.
			InputID.GetComponent<UIInput>().value = string.Empty;
			InputPass.GetComponent<UIInput>().value = string.Empty;
			InputCount.GetComponent<UIInput>().value = string.Empty;
		}
		// The label and the server message are updated for both success and error codes; on an
		// error code the count is unchanged.
		lb_Daimod.GetComponent<UILabel>().text = DataManager.Instance.UserData.Diamond.ToString( );
		UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"]
		, true, "确定", null);
	}

    void NameHttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，查找玩家失败，请稍候再试！", true, "确定", null);
            return;
        }
        JsonData json = JsonMapper.ToObject(content);
        if ((int)json["code"] == 0)
        {
            // On code 0 msg carries the player's name; on other codes it is shown as the error
            // text.
            string name = (string)json["msg"];
            UIManage.Instance.ShowMessageBox(string.Empty,
                "你确认要给玩家：\n '" + name + "' (id = " + idValue + ") \n转" + countValue + "个钻石吗？",
                SureTransferEvent, null);
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"]
           , true, "确定", null);
        }
    }

    /// <summary>
    /// Each tab handler sets its own button sprite to sound_on and the other four to sound_off,
    /// then activates only its matching panel.
    /// </summary>
    void btn_PayOnClick(GameObject go)
    {
        this.btn_DiaCount.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_GetReward.GetComponent<UISprite>().spriteName = "sound_off";
        btn_Pay.GetComponent<UISprite>().spriteName = "sound_on";
        this.btn_Host.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_MingXiaUser.GetComponent<UISprite>().spriteName = "sound_off";
        PayPanel.SetActive(true);
        HostPanel.SetActive(false);
        DiaCountPanel.SetActive(false);
        GetRewardPanel.SetActive(false);
        MingXiaUserPanel.SetActive(false);
    }

    void btn_HostOnClick(GameObject go)
    {
        this.btn_DiaCount.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_Pay.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_Host.GetComponent<UISprite>().spriteName = "sound_on";
        this.btn_GetReward.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_MingXiaUser.GetComponent<UISprite>().spriteName = "sound_off";
        DiaCountPanel.SetActive(false);
        PayPanel.SetActive(false);
        HostPanel.SetActive(true);
        GetRewardPanel.SetActive(false);
        MingXiaUserPanel.SetActive(false);
        // The host list loads page 1 only while Grid is empty, so coming back to the tab keeps the
        // page already loaded.
        if (Grid.transform.childCount == 0)
        {
            HostPanel.GetComponent<HostPanelManager>().StartSearch(1);
        }
    }

    void btn_DiaCountOnClick(GameObject btn)
    {
        this.btn_Pay.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_Host.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_DiaCount.GetComponent<UISprite>().spriteName = "sound_on";
        this.btn_GetReward.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_MingXiaUser.GetComponent<UISprite>().spriteName = "sound_off";
        PayPanel.SetActive(false);
        HostPanel.SetActive(false);
        DiaCountPanel.SetActive(true);
        GetRewardPanel.SetActive(false);
        MingXiaUserPanel.SetActive(false);
    }

    void btn_GetRewardOnClick(GameObject btn)
    {
        this.btn_Pay.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_Host.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_DiaCount.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_MingXiaUser.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_GetReward.GetComponent<UISprite>().spriteName = "sound_on";
        PayPanel.SetActive(false);
        HostPanel.SetActive(false);
        DiaCountPanel.SetActive(false);
        MingXiaUserPanel.SetActive(false);
        GetRewardPanel.SetActive(true);
    }

    void btn_MingXiaUserOnClick(GameObject btn)
    {
        this.btn_Pay.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_Host.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_DiaCount.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_GetReward.GetComponent<UISprite>().spriteName = "sound_off";
        this.btn_MingXiaUser.GetComponent<UISprite>().spriteName = "sound_on";
        PayPanel.SetActive(false);
        HostPanel.SetActive(false);
        DiaCountPanel.SetActive(false);
        GetRewardPanel.SetActive(false);
        MingXiaUserPanel.SetActive(true);
        // Unlike the host tab, this reloads page 1 on every visit.
        MingXiaUserPanel.GetComponent<MingXiaUserManager>().SearchUser(1);
    }

}
