/*
 * Drives the login screen by reacting to named messages that are registered in Awake and removed
 * in OnDestroy. The login button, the saved-credential login at Start, WeChat and account
 * switching all end by sending "Android_IOS_Connetct_LoginSerevr", which Execute routes to
 * ConnectLoginServer. That opens a socket to the default host and schedules a fallback that
 * fetches an encrypted server list. A successful login-server connection cancels the fallback and
 * sends an update check. "Common_Event_Check_VerSion" then shows login UI, sends the login command
 * with an MD5 of the password when both fields are set, and may request location. A logon-finish
 * message saves the credentials; "List_Event_List_Finish" swaps this screen for the main panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using LitJson;

public class LoginManager : MonoBehaviour, DFICommand
{
    public GameObject btnLogin;
    public GameObject iptLoginUsername;
    public GameObject iptLoginPassword;
    public GameObject loginPanel;
    public GameObject PCregPanel;
    public GameObject btnRegister;
    public GameObject btnWeChatLogin;
    private bool showedRegPanel = false;
    public GameObject btnUserAgree;
    public GameObject UserAgreePanel;

    // 1:公司，0平台
    int accountType = 0;

    // 用户信息
    public string username = "";
    public string password = "";

    // 链接登录服务重试次数
    private int m_TryCount = 0;
    /// <summary>
    /// Only the first instance whose Awake runs becomes the singleton.
    /// </summary>
    static LoginManager _instance;

    public UILabel lb_Version;
    public static LoginManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The same array is used for registration and removal, so each name added here is both handled
    /// and later unregistered.
    /// </summary>
    private string[] m_Messages = new string[] {
        "Socket_Event_OnConnect_Success","Socket_Event_OnConnect_Fail",
        "List_Event_List_Finish","Common_Event_CheckLogin",  "Android_IOS_Connetct_LoginSerevr",
        "MDM_GP_LOGON_SUB_GP_LOGON_FINISH", "MDM_GP_LOGON_SUB_GP_LOGON_ERROR","Common_Event_Check_VerSion",
        };

    /********************** Mono Behaviour **********************/
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // Registration happens in Awake, before Start's CheckLogin sends its first connect
        // message.
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    void Start()
    {
        DataManager.Instance.ClearData();
        UIEventListener.Get(btnLogin).onClick = BtnLoginClick;
        UIEventListener.Get(btnWeChatLogin).onClick = OnWechatClick;

        if (btnRegister != null)
        {
            UIEventListener.Get(btnRegister).onClick = RegisterEvent;
        }

        if (btnUserAgree != null)
        {
            UIEventListener.Get(btnUserAgree).onClick = UserAgreeEvent;
        }

        // PlayerPrefs.GetString returns an empty string for a missing key, so on a first run both
        // fields start empty.
        username = PlayerPrefs.GetString("username");
        password = PlayerPrefs.GetString("password");

        iptLoginUsername.GetComponent<UIInput>().value = username;
        iptLoginPassword.GetComponent<UIInput>().value = password;

        CheckLogin();

        lb_Version.text = "版本：" + Global.strVersion;
    }

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    public void Execute(Message message)
    {
        switch (message.Name)
        {
            #region CommonEvent.Socket_Event_OnConnect_Success
            case "Socket_Event_OnConnect_Success":
                {
                    Debug.Log("连接成功");
                    UIManage.Instance.HideLoading();
                    // Body holds a socket code, and only the login server connection continues the
                    // login flow.
                    if ((int)message.Body == SocketCode.LoginSever)
                    {
                        // 登录服务器连接成功,取消重试链接
                        if (IsInvoking("ConnectOtherLoginServer"))
                        {
                            // Stops the pending fallback, so the server-list retry does not start
                            // after a successful connection.
                            CancelInvoke("ConnectOtherLoginServer");
                        }
                        // The update check is sent only after the login server has connected.
                        SendUtilsPlatform.SendCheckUpdate();
                    }
                }
                break;
            #endregion

            #region CommonEvent.Socket_Event_OnConnect_Fail
            case "Socket_Event_OnConnect_Fail":
                {
                    // 大厅服务器连接失败
                    if ((int)message.Body == SocketCode.LoginSever)
                    {
                        UIManage.Instance.ShowAlert(string.Empty, "连接失败", true, "确定", null);
                    }
                }
                break;
            #endregion

            #region CommonEvent.List_Event_List_Finish
            case "List_Event_List_Finish":
                {
                    UIManage.Instance.HideLoading();
                    UIManage.Instance.ShowPrefabs("Prefabs/UI/Main/MainPanel", "MainPanel", null);
                    UIManage.Instance.HidePrefabs(gameObject);
                    break;
                }
            // Registered, but needs no handling here.
            case "Common_Event_CheckLogin":
                break;
            // Every login path converges on this message.
            case "Android_IOS_Connetct_LoginSerevr":
                {
                    ConnectLoginServer();
                    break;
                }
            #endregion

            #region SimpleEvent.GP_LOGON_FINISH
            // 登陆成功
            case "MDM_GP_LOGON_SUB_GP_LOGON_FINISH":
                {
                    OnLogonSuccess();
                }
                break;
            #endregion

            #region SimpleEvent.GP_LOGON_ERROR
            // 登陆失败
            case "MDM_GP_LOGON_SUB_GP_LOGON_ERROR":
                {
                    OnLogonFail((string)message.Body);
                }
                break;
            #endregion

            #region CommonEvent.Common_Event_Check_VerSion
            case "Common_Event_Check_VerSion":
                OnCheckUpdate();
                break;
                #endregion
        }
    }

    /* 打开注册面板 */
    void RegisterEvent(GameObject btn)
    {
        if (GameObject.Find("PCRegisterPanel(Clone)") != null)
        {
            return;
        }
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Login/PCRegisterPanel", "PCRegisterPanel", null);
    }

    /* 打开用户协议面板 */
    void UserAgreeEvent(GameObject btn)
    {
        // Loaded from Resources and parented under the object named "UI Root".
        GameObject agreePanel = Resources.Load("Prefabs/UI/Login/UserAgreePanel") as GameObject;
        NGUITools.AddChild(GameObject.Find("UI Root"), agreePanel);
    }

    void OnWechatClick(GameObject go)
    {
        UIManage.Instance.ShowLoading(0);

        username = PlayerPrefs.GetString("username");
        password = PlayerPrefs.GetString("password");

        Debug.Log("OnWechatClick username:" + username);

        // The first click with saved credentials reuses them directly; because IsChangeID then
        // becomes true, any later click goes through Wechat.Login instead.
        if (!Global.IsChangeID && !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
        {
            UIManage.Instance.ShowLoading(Global.ConnectOutTime);

            Global.IsChangeID = true;
            MessageEvent.Instance.SendMessage("Android_IOS_Connetct_LoginSerevr", null);
        }
        else
        {
            StartCoroutine(WeChatLogin());
        }
    }

    IEnumerator WeChatLogin()
    {
        // Defers the native WeChat call by one frame.
        yield return null;
        Wechat.Login();
    }

    /* 处理按钮显示 登陆面板/注册面板 */
    void BtnSwitchRegLoginClick(GameObject button)
    {
        // Toggles between the login and register panels and swaps the button's sprite to offer the
        // other one.
        showedRegPanel = !showedRegPanel;
        UISprite currentLabel = button.transform.FindChild("Label").gameObject.GetComponent<UISprite>();

        if (showedRegPanel == false)
        {
            loginPanel.SetActive(true);
            PCregPanel.SetActive(false);
            currentLabel.spriteName = "login_switch_btn_reg";
        }
        else if (showedRegPanel == true)
        {
            loginPanel.SetActive(false);
            PCregPanel.SetActive(true);
            currentLabel.spriteName = "login_switch_btn_login";
        }

    }

    /* 处理登陆按钮 */
    void BtnLoginClick(GameObject button)
    {
        UIManage.Instance.ShowLoading(Global.ConnectOutTime);
        Global.wechatLogin = false;
        Debug.Log("*************点击登录按钮*************");

        // 判空
        if (iptLoginUsername == null)
        {
            return;
        }
        if (iptLoginPassword == null)
        {
            return;
        }

        UIInput ipt = iptLoginUsername.GetComponent<UIInput>();
        if (ipt.value == string.Empty || ipt.value == null)
        {
            UIManage.Instance.ShowAlert("错误", "请输入用户名", true, "确定", null);
            return;

        }
        username = ipt.value;
        Log.Debug("*************username:" + username);

        ipt = iptLoginPassword.GetComponent<UIInput>();
        if (ipt.value == string.Empty || ipt.value == null)
        {
            UIManage.Instance.ShowAlert("错误", "请输入密码", true, "确定", null);
            return;
        }
        password = ipt.value;

        UIManage.Instance.ShowLoading(0);
        // The typed credentials stay in the fields; OnCheckUpdate sends them once the login server
        // connects and the update check has answered.
        MessageEvent.Instance.SendMessage("Android_IOS_Connetct_LoginSerevr", null);
        Global.isShowSystemM = true;
    }

    /* 判断程序是否是切换账户，转到对应界面 */
    void CheckLogin()
    {
        // When switching account, the cleared fields make OnCheckUpdate skip the login command, so
        // the user has to log in by hand.
        if (Global.IsChangeID)
        {
            username = string.Empty;
            password = string.Empty;
            MessageEvent.Instance.SendMessage("Android_IOS_Connetct_LoginSerevr", null);
        }
        else
        {
            Debug.Log("第一次进入，自动登录");
            AutoLogin();
        }
    }

    void AutoLogin()
    {
        Debug.Log("自动登录");
        // If nothing has been saved yet, the connection is still made but no login command
        // follows.
        username = PlayerPrefs.GetString("username");
        password = PlayerPrefs.GetString("password");

        Debug.Log("AutoLogin username:" + username);

        UIManage.Instance.ShowLoading(Global.ConnectOutTime);
        MessageEvent.Instance.SendMessage("Android_IOS_Connetct_LoginSerevr", null);
    }

    /* 处理登陆成功 */
    void OnLogonSuccess()
    {
        // Credentials are saved only after a successful logon, so AutoLogin and OnWechatClick only
        // reuse a pair that has logged in before; for WeChat logins the saved pair is the unionid
        // twice.
        PlayerPrefs.SetString("username", username);
        PlayerPrefs.SetString("password", password);
        DataManager.Instance.UserData.password = password;
        // 隐藏注册页


        if (GameObject.Find("PCRegisterPanel(Clone)") != null)
        {

            UIManage.Instance.HidePrefabs(GameObject.Find("PCRegisterPanel(Clone)"));
        }
        if (GameObject.Find("AlertPrefab(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("AlertPrefab(Clone)"));
        }

    }

    /* 处理登陆失败 */
    void OnLogonFail(string msg)
    {
        UIManage.Instance.HideLoading();
        UIManage.Instance.ShowAlert("错误", msg, true, "确定", null);
    }


    /* 连接登录服务 */
    void ConnectLoginServer()
    {
        // Every new connect attempt resets to the default host and port and restarts the
        // server-list index at 0.
        Global.LoginIP = Define.LOGIN_SERVER_HOST;
        Global.LoginPort = Define.LOGIN_SERVER_PORT;
        m_TryCount = 0;
        // 计时器
        Invoke("ConnectOtherLoginServer", Global.ConnectOutTime);
        SocketManage.Instance.ConnectLoginServer();
    }

    /* 尝试连接登陆服务 */
    void ConnectOtherLoginServer()
    {
        // 计时器
        UIManage.Instance.ShowLoading(20);
        StartCoroutine(GetServerIP());
    }

    IEnumerator GetServerIP()
    {
        // The server list is downloaded again on every retry and then DES-decrypted.
        WWW www = new WWW(Define.Web_server + "/xueliu/login.txt");
        yield return www;
        Debug.Log(www.text);
        string serverList = CryptoHelper.DecryptDes(www.text, "CHANGEME");
        string ip = string.Empty;
        // Example: a list "a|b|c" connects to a and schedules a retry in 5 s, then to b with
        // another retry, then to c with no further retry. A list without '|' is a single address
        // and schedules no retry.
        if (serverList.Contains("|"))
        {
            string[] ips = serverList.Split('|');
            ip = ips[m_TryCount++];
            if (m_TryCount < ips.Length)
            {
                Invoke("ConnectOtherLoginServer", 5f);
            }
        }
        else
        {
            ip = serverList;
        }
        // Only the IP changes; the port stays as set in ConnectLoginServer.
        Global.LoginIP = ip;

        SocketManage.Instance.ConnectLoginServer();
    }

    void OnCheckUpdate()
    {
        // Both checks use this condition: when the server's control value is below the client's on
        // the CIC360 channel, the account panel is shown and location is skipped; otherwise the
        // WeChat button is shown and location is requested.
        if (Global.ServerContral < Global.ClientContral && Global.ChannelID == (int)ChannelIDCode.CIC360)
        {
            loginPanel.SetActive(true);
        }
        else
        {
            btnWeChatLogin.SetActive(true);
        }


        if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
        {
            // The password is hashed with MD5Tool before it is sent; with either field empty, no
            // login command goes out.
            SendUtilsPlatform.SendLoginCmd(username, MD5Tool.Encrypt(password));
        }


        if (Global.ServerContral < Global.ClientContral && Global.ChannelID == (int)ChannelIDCode.CIC360)
        {
            /* 正常 */
        }
        else
        {
            /* 获取用户坐标 */
            GetUserLocation();
        }
    }

    /* 获取坐标 */
    private void GetUserLocation()
    {
        // getLocInfo is set both as the static callback and as the argument to GetLocation.
        LocationHelp.GetUserLocation = getLocInfo;
        LocationHelp.Instance.GetLocation(getLocInfo);
    }

    private void getLocInfo(LocationInfo Info)
    {
        // Keeps the most recent location in Global for other code to read.
        Global.UserLocationInfo = Info;
    }
}
