/*
 * Runs the main lobby screen. Awake registers this object for a set of named messages that Execute
 * dispatches, and OnDestroy unregisters them. Start signs in to or resets the Gotye chat service,
 * binds the lobby buttons, fills in the player's name, ID, diamonds and avatar, and sends the
 * first server requests. It then polls user info on a timer and removes any leftover game panel
 * and game-server socket. Avatar loading, diamond updates and reconnecting to an unfinished game
 * all finish later, in message handlers reached through Execute.
 */
using UnityEngine;
using System.Collections;
using static CmdBaofang;

public class MainManager : MonoBehaviour,DFICommand
{

    /// <summary>
    /// Set only by the first Awake. Later instances still register for messages but do not replace
    /// Instance.
    /// </summary>
    static MainManager _instance = null;

    public static MainManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// These names must match the case labels in Execute. They are registered in Awake and removed
    /// in OnDestroy with the same array.
    /// </summary>
    private string[] m_Messages = { "MDM_GP_BANK_SUB_GP_USER_SCORE_RETURN", "Common_Event_DownLoadFace_Finish", "Game_Event_USER_OGGLINE_INFO_ACK","First_Login_Show_Sys",
                                    "Socket_Event_Connect_Error"};

    /// <summary>
    /// Static and set in Start from persistentDataPath and the user id, for example user 1001 gives
    /// ".../head1001.jpg". InitUI and GetHeadByUrl read it, so it has to be set before InitUI runs.
    /// </summary>
    public static string HeadPath = string.Empty;
    public GameObject btnSetting;
    public GameObject btnInvite;
    public GameObject btnHelp;
    public GameObject btnVslog;
    public GameObject btnGetDia;
    public GameObject btnAddDia;
    public GameObject btnSys;             //系统消息
    public GameObject HeadImg;
    //-----玩家信息-------
    public GameObject uiPlayerName;
    public GameObject uiPlayerID;
    public GameObject uiPlayerDiamond;
    public AudioClip bgMusic;             //背景音乐

    public GameObject LabelDiamond;

    void Awake()
    {
        
        if (_instance == null) _instance = this;
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    // Use this for initialization
    void Start()
    {
        if (GotyeManager.Instance != null)
        {
            // An IsOnLine result other than 1 leads to a login with the user id. Otherwise the
            // user is already online, so the current chat room is left and the cache cleared.
            if (GotyeManager.Instance.api.IsOnLine() != 1)
            {
                GotyeManager.Instance.Login(DataManager.Instance.UserData.userID.ToString());
            }
            else
            {
                GotyeManager.Instance.LeaveRoom();
                GotyeManager.Instance.ClearCache();
            }
        }
        HeadPath = Application.persistentDataPath + "/head" + DataManager.Instance.UserData.userID + ".jpg";

        if (HeadImg != null)
        {
            UIEventListener.Get(HeadImg).onClick = HeadImgonClick;
        }

        if (btnSetting != null)
        {
            UIEventListener.Get(btnSetting).onClick = OnBtnSettingClick;
        }
        if (btnHelp != null)
        {
            UIEventListener.Get(btnHelp).onClick = OnBtnHelpClick;
        }
        if (btnVslog != null)
        {
            UIEventListener.Get(btnVslog).onClick = OnVslogClick;
        }
        if (btnInvite != null)
        {
            UIEventListener.Get(btnInvite).onClick = OnInviteClick;
        }

        if (btnGetDia != null)
        {
            UIEventListener.Get(btnGetDia).onClick = OnGetDiaClick;
        }
        if (btnAddDia != null)
        {
            UIEventListener.Get(btnAddDia).onClick = OnGetDiaClick;
        }
        if (btnSys != null)
        {
            UIEventListener.Get(btnSys).onClick = OnShowSysMes;
        }
        
        InitUI();
        SendUtilsPlatform.SendRequestUserInfo();
        SendUtilsPlatform.SendRequestGamelist();
        //断线重连
        SendUtilsPlatform.SendUserOffline(DataManager.Instance.UserData.userID);
        if(Global.isShowSystemM){
            // The flag is cleared before the panel opens, so the system messages show once per
            // time the flag is set.
            Global.isShowSystemM = false;
            OnShowSysMes(this.gameObject);
        }
        // StartCheckDiaCount is called by name 3 seconds from now and then every 5 seconds for as
        // long as this object lives.
        InvokeRepeating("StartCheckDiaCount",3f,5f);
        //进入一次主界面销毁 游戏页
        if (GameObject.Find("GamePanel(Clone)") != null) NGUITools.Destroy(GameObject.Find("GamePanel(Clone)"));
        SocketManage.Instance.CloseSoket(SocketCode.GameServer);
        
        // On channel 1, when the server's control value is below the client's, the diamond label,
        // system messages and help are hidden.
        if (Global.ChannelID == (int)ChannelIDCode.CIC360 && Global.ServerContral < Global.ClientContral)
        {
            // These three references are used without null checks, so they must be assigned
            // wherever this channel condition can hold.
            LabelDiamond.SetActive(false);
            btnSys.SetActive(false);
            btnHelp.SetActive(false);
        }
    }

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case "MDM_GP_BANK_SUB_GP_USER_SCORE_RETURN":
                // Each cast assumes the body type that belongs to its message name.
                OnUserBankInfo((CMD_GP_UserScore)(message.Body));
                break;
            case "Common_Event_DownLoadFace_Finish":
                EventDownLoadFinish((uint)(message.Body));
                break;
            case "Game_Event_USER_OGGLINE_INFO_ACK":
                CMD_GP_OfflineUser_Ack offlineuser = new CMD_GP_OfflineUser_Ack();
                // This acknowledgement arrives as raw bytes and is decoded by Init before it is
                // used.
                offlineuser.Init((byte[])message.Body);
                ConnectGame(offlineuser);
                break;
            case "Socket_Event_Connect_Error":
                break;
        }
    }

    private void InitUI()
    {
        uiPlayerName.GetComponent<UILabel>().text = DataManager.Instance.UserData.dtp_user_accounts;
        uiPlayerID.GetComponent<UILabel>().text = "ID:" + DataManager.Instance.UserData.userID;
        uiPlayerDiamond.GetComponent<UILabel>().text = DataManager.Instance.UserData.Diamond.ToString();
        // Source order for the avatar: first a WeChat login with a non-empty image URL, which runs
        // only once because the flag is cleared. Next the cached file at HeadPath. Last a
        // download, which is loaded when its finish event comes back to EventDownLoadFinish.
        if (Global.wechatLogin && Global.wechatHeadImgUrl != null && !Global.wechatHeadImgUrl.Equals(string.Empty))
        {
            Global.wechatLogin = false;
            UploadWeiXinHeadImg();
        }else if (System.IO.File.Exists(HeadPath))
        {
            StartCoroutine(DownLoadManager.Instance.WaitLoadByID(DataManager.Instance.UserData.userID, HeadImg));
        }
        else
        {
            StartDownLoadFace();
        }
    }


    void HeadImgonClick(GameObject button)
    {
        SocketManage.Instance.ConnectLoginServer();
        SendUtilsPlatform.SendRequestUserInfo();
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Userinfo/UserPanel", "UserPanel", null);
    }
    void OnBtnSettingClick(GameObject button)
    {
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.ShowPanel("Prefabs/UI/Setting/SettingPanel");

    }
    void OnBtnHelpClick(GameObject button)
    {
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.ShowPrefabs("Prefabs/UI/help/TeachUserPlayPanel");
    }

    void OnVslogClick(GameObject button)
    {
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.ShowPanel("Prefabs/UI/VsLog/VsLogManager");
    }

    void OnInviteClick(GameObject button)
    {
        SoundManager.Instance.PlayButtonSound();
        string url = "http://www.mahjong-lobby.example";
        string title = "来这玩血流";
        string content = "今天玩了一款麻将很有意思，你也来这玩玩!";
        Wechat.Share(url,title,content,"0");
    }

    public void UploadWeiXinHeadImg()
    {
        StartCoroutine(GetHeadByUrl(Global.wechatHeadImgUrl));
    }

    /// <summary>
    /// A downloaded image overwrites the cached avatar file; after a failed request the cached one
    /// stays. Then the cache is loaded into HeadImg.
    /// </summary>
    IEnumerator GetHeadByUrl(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        byte[] data = www.bytes;
        if (string.IsNullOrEmpty(www.error))
        {
            System.IO.File.WriteAllBytes(HeadPath, data);
        }
        StartCoroutine(DownLoadManager.Instance.WaitLoadByID(DataManager.Instance.UserData.userID, HeadImg));
    }
    void OnGetDiaClick(GameObject button)
    {
        SocketManage.Instance.ConnectLoginServer();
        SendUtilsPlatform.SendRequestUserInfo();
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.ShowPanel("Prefabs/UI/Common/getDiamondPanel");
    }

    void OnShowSysMes(GameObject btn)
    {
        SoundManager.Instance.PlayButtonSound();
        // Works as a toggle: an open system message panel is destroyed, and otherwise the prefab
        // is loaded and added under "UI Root".
        GameObject mPrefab = GameObject.Find("SystemMesagePanel(Clone)");
        if (mPrefab != null)
        {
            NGUITools.Destroy(mPrefab);
            return;
        }
        GameObject mResource = Resources.Load("Prefabs/UI/Common/SystemMesagePanel") as GameObject;
        NGUITools.AddChild(GameObject.Find("UI Root"), mResource);
    }

    void StartDownLoadFace()
    {
        DownLoadManager.Instance.StartDownLoadFace(DataManager.Instance.UserData.FaceUrl, DataManager.Instance.UserData.userID);
    }

    void EventDownLoadFinish(uint userid)
    {
        // Finish events for other users' faces are ignored.
        if (userid == DataManager.Instance.UserData.userID)
        {
           StartCoroutine(DownLoadManager.Instance.WaitLoadByID(DataManager.Instance.UserData.userID, HeadImg));
        }
    }


    void OnUserBankInfo(CMD_GP_UserScore UserScore)
    {
        DataManager.Instance.UserData.Diamond = (int)UserScore.lDiamond;
        // The stored value is updated first, so the label and later readers of Diamond agree.
        uiPlayerDiamond.GetComponent<UILabel>().text = DataManager.Instance.UserData.Diamond.ToString();
    }

    void StartCheckDiaCount()
    {
        SocketManage.Instance.ConnectLoginServer();
        SendUtilsPlatform.SendRequestUserInfo();
    }

    void ConnectGame(CMD_GP_OfflineUser_Ack offlineuser)
    {
        // When bOffline is false there is no game to rejoin, and nothing happens.
        if (!offlineuser.bOffline)
        {
            return;
        }
        Debug.Log("可以断线重连ServerID:" + offlineuser.dwShareServerID);
        // "D6" pads the server id with zeros to six digits, for example 1203 becomes "001203".
        RoomOperateManager.Instance.RepeatGameServer(offlineuser.dwShareServerID.ToString("D6"));
    }
}
