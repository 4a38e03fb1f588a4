/*
 * Receives string callbacks from native code; Start renames its GameObject to "UnityIOSBridge" so
 * it can be found by that name. WechatCallback splits a query-style string into key/value pairs
 * and either shows a not-installed alert or sends the returned "code" to weixinLogin.aspx. On a
 * zero "code" reply, the "unionid" becomes both LoginManager's username and password, the
 * game-server socket is closed and the login-server connect message is sent. Callback turns a room
 * number into Global.TarRoomid and, when a RoomOperateManager exists, asks it to join; it does
 * nothing while a GameManager exists.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public class IOSBridge : MonoBehaviour
{
    /// <summary>
    /// Awake always overwrites this, so the most recently woken instance is the singleton.
    /// </summary>
    static IOSBridge _instance;

    public string username;
    public string userpwd;
    public static IOSBridge Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
        name = "UnityIOSBridge";
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void WechatCallback(string str)
    {
        Debug.Log("-------------------------WechatCallback-------------------------");
        Debug.Log("str=" + str);
        Dictionary<string, string> ResultContent = ParseArgs(str);
        // The "exec" value picks the branch: "installed" shows the not-installed alert, "login"
        // starts the server login, and any other value does nothing.
        if (ResultContent["exec"].Equals("installed"))
        {
            UIManage.Instance.ShowAlert("提示", "未安装微信，请安装微信后再使用微信登录", true, "确定", null);
        }
        else if (ResultContent["exec"].Equals("login"))
        {
            try
            {
                string url = Define.Web_server + "/webservice/weixinLogin.aspx";
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The "code" lookup is inside the try, so a missing key is reported by the alert
                // below instead of escaping.
                dic.Add("code", ResultContent["code"]);
                dic.Add("game", "lorlelix");
                HttpManage.Instance.Get(url, dic, WechatLoginHttpFinish);
            }
            catch (System.Exception ex)
            {
                Debug.Log("微信登录，接口异常消息：" + ex.Message);
                UIManage.Instance.ShowAlert("提示", "微信登录异常,请稍候再试！json Interence noVailded", true, "确定", null);
            }
        }
    }

    void WechatLoginHttpFinish(bool success, string content)
    {
        Debug.Log("IOS微信登录：" + content);
        if (!success)
        {
            UIManage.Instance.ShowAlert("提示", "微信登录失败,请检查你的网络连接，稍候再试！www download error" + content, true, "确定", null);
            return;
        }
        try
        {
            JsonData LoginInfo = JsonMapper.ToObject(content);
            if ((int)LoginInfo["code"] == 0)
            {
                UIManage.Instance.ShowLoading(Global.ConnectOutTime);
                // This local hides the username field; the field itself is never set here.
                string username = (string)LoginInfo["unionid"];
                Global.wechatHeadImgUrl = (string)LoginInfo["headimgurl"];

                LoginManager.Instance.username = username;
                // The unionid serves as the password too, so LoginManager later saves and hashes
                // it like a typed password.
                LoginManager.Instance.password = username;
                // The game-server socket is closed before the login-server connection is
                // requested.
                SocketManage.Instance.CloseSoket(SocketCode.GameServer);
                // LoginManager handles this message by calling ConnectLoginServer.
                MessageEvent.Instance.SendMessage("Android_IOS_Connetct_LoginSerevr", null);
                Global.isShowSystemM = true;
            }
            else
            {
                string code = LoginInfo["code"].ToString();
                UIManage.Instance.ShowAlert("提示", "微信登录异常,请稍候再试！code!=0" + code + ",unionid:" + (string)LoginInfo["unionid"], true, "确定", null);
            }

        }
        catch (System.Exception ex2)
        {
            Debug.Log("微信账号获取到，登录异常：" + ex2.Message);
            UIManage.Instance.ShowAlert("提示", "微信登录异常，请稍候再试！json Explain Failed" + content, true, "确定", null);
        }
    }


    /// <summary>
    /// Example: "exec=login&amp;code=abc" yields {exec: login, code: abc}. A string with no '&amp;'
    /// returns null, items without '=' are skipped, a repeated key makes Add throw, and a value
    /// containing '=' keeps only the text before its second '='.
    /// </summary>
    Dictionary<string, string> ParseArgs(string strArgs)
    {
        Dictionary<string, string> dicoutput = null;
        if (strArgs.IndexOf("&") != -1)
        {
            dicoutput = new Dictionary<string, string>();
            string[] strSplit = strArgs.Split('&');
            foreach (string item in strSplit)
            {
                if (item.IndexOf("=") != -1)
                {
                    string[] split = item.Split('=');
                    dicoutput.Add(split[0], split[1]);
                }
            }
            List<string> keys = new List<string>(dicoutput.Keys);
            foreach (string key in keys)
            {
                Log.Debug("key=" + key + ",value=" + dicoutput[key]);
            }
        }
        return dicoutput;
    }

    /* 解析返回房间号 */
    public void Callback(string str)
    {
        try
        {
            Debug.Log("str = " + str);
            // Room links are ignored while a GameManager instance exists.
            if (GameManager.Instance != null)
            {
                return;
            }

            // Convert.ToUInt32 throws on non-numeric or out-of-range text; the catch then logs a
            // warning and TarRoomid keeps its old value.
            Global.TarRoomid = Convert.ToUInt32(str);
            Debug.Log("Global.TarRoomid = " + Global.TarRoomid);

            // Without a RoomOperateManager, the id is only stored in Global.TarRoomid.
            if (RoomOperateManager.Instance != null)
            {
                Debug.Log("直接进入房间");
                RoomOperateManager.Instance.CheckJoinRoom();
            }
        }
        catch (System.Exception)
        {
            Debug.LogWarning("无法解析房间号：" + str);
        }
    }
}
