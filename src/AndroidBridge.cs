/*
 * Handles string callbacks for WeChat login and room joining. WechatCallback parses an
 * "&"-separated key=value string and either warns that WeChat is not installed or sends the
 * received code to the web server's login page. WechatLoginHttpFinish reads the JSON reply and, on
 * code 0, logs in with the returned unionid. AndroidCallback stores a room id and asks
 * RoomOperateManager to join, but only when no GameManager is running.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  用于接受android的请求，分发执行
/// </summary>
public class AndroidBridge : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 微信登录时，回调
    /// </summary>
    public void WechatCallback(string str)
    {
        Debug.Log("-------------------------WechatCallback-------------------------");

        // The "exec" value picks the branch: "installed" shows an alert, "login" starts the HTTP
        // request, and any other value does nothing.
        Dictionary<string, string> map = ParseArgs(str);

        if (map["exec"].Equals("installed"))
        {
            UIManage.Instance.ShowAlert("提示", "未安装微信，请安装微信后再使用微信登录", true, "确定", null);
        }
        else if (map["exec"].Equals("login"))
        {
            // The try covers the map["code"] lookup, which throws KeyNotFoundException when the
            // key is absent, so a missing code ends up in the alert below.
            try
            {
                //微信登录成功
                string url = Define.Web_server + "/webservice/weixinLogin.aspx";
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("game", "lzw");
                headers.Add("code", map["code"]);
                // HttpManage reports back through WechatLoginHttpFinish with a success flag and
                // either the response body or error text.
                HttpManage.Instance.Get(url, headers, WechatLoginHttpFinish);
            }
            catch (System.Exception ex)
            {
                Debug.Log("微信登录异常：" + ex.Message);
                UIManage.Instance.ShowAlert("提示", "微信登录异常，请稍候再试！json Interence noVailed", true, "确定", null);
            }
        }
    }

    void WechatLoginHttpFinish(bool success, string content)
    {
        Debug.Log("Android微信登录：" + success);

        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "微信登录失败,请检查你的网络连接，稍候登录！www download error:" + content, true, "确定", null);
        }
        else
        {
            try
            {
                LitJson.JsonData Dic = LitJson.JsonMapper.ToObject(content);

                // The int cast needs "code" to be a JSON number; a missing key or another type
                // throws, and the catch then shows the raw content.
                if ((int)Dic["code"] == 0)
                {
                    UIManage.Instance.ShowLoading(Global.ConnectOutTime);

                    string unionid = (string)Dic["unionid"];
                    Global.wechatHeadImgUrl = (string)Dic["headimgurl"];

                    // The unionid is used as both username and password, and both are set before
                    // the message below asks listeners to connect to the login server.
                    LoginManager.Instance.username = unionid;
                    LoginManager.Instance.password = unionid;
                    SocketManage.Instance.CloseSoket(SocketCode.LoginSever);
                    MessageEvent.Instance.SendMessage("Android_IOS_Connetct_LoginSerevr", null);
                    Global.isShowSystemM = true;
                }
                else
                {
                    string code = Dic["code"].ToString();
                    // This branch also reads "unionid"; if the reply lacks it, the cast throws and
                    // the catch alert is shown instead.
                    UIManage.Instance.ShowAlert("提示", "微信登录异常，请稍候再试！code:" + code + ",unionid:" + (string)Dic["unionid"], true, "确定", null);
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log("微信账号获取到，登录异常：" + ex.Message);
                UIManage.Instance.ShowAlert("提示", "微信登录异常，请稍候再试！Json To Explain Failed：" + content, true, "确定", null);
            }

        }
    }

    public void AndroidCallback(string str)
    {
        Debug.Log("str = " + str);

        // While a GameManager instance exists the room id is ignored entirely, not stored.
        if (GameManager.Instance != null)
            return;

        // Convert.ToUInt32 throws on non-numeric or out-of-range text, for example "-1", and
        // nothing here catches it.
        Global.TarRoomid = System.Convert.ToUInt32(str);
        Debug.Log("Global.TarRoomid = " + Global.TarRoomid);

        // Without a RoomOperateManager the id is only kept in Global.TarRoomid.
        if (RoomOperateManager.Instance != null)
        {
            Debug.Log("直接进入房间");
            RoomOperateManager.Instance.CheckJoinRoom();
        }
    }


    /// <summary>
    /// Example: "exec=login&amp;code=abc" gives {exec: login, code: abc}. A string with no '&amp;'
    /// returns null, so a lone "exec=installed" yields null. Pieces without '=' are skipped,
    /// "a=b=c" stores a→b, and a repeated key makes Add throw.
    /// </summary>
    private Dictionary<string, string> ParseArgs(string strArgs)
    {
        Dictionary<string, string> retMap = null;
        if (strArgs.IndexOf("&") != -1)
        {
            retMap = new Dictionary<string, string>();
            string[] argsarr = strArgs.Split('&');
            for (int i = 0; i < argsarr.Length; i++)
            {
                if (argsarr[i].IndexOf("=") != -1)
                {
                    string[] argsValue = argsarr[i].Split('=');
                    retMap.Add(argsValue[0], argsValue[1]);
                }
            }

            // The keys are copied into a list only so each one can be logged.
            List<string> keys = new List<string>(retMap.Keys);
            foreach (string key in keys)
            {
                Log.Debug("key=" + key);
            }
        }
        return retMap;
    }
}
