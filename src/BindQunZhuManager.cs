/*
 * Dialog that sends a bind request for the group ID typed into Input_QunZhu and reports the
 * server's reply. Start wires the bind and exit buttons. BindEvent sends a GET to the Bdadmin
 * endpoint with the entered ID and the current user's ID and token. HttpFinish parses the JSON
 * reply, reconnects to the login server, requests user info, shows the server's msg and destroys
 * the dialog. The exit button also destroys the whole dialog object.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class BindQunZhuManager : MonoBehaviour
{
    public GameObject btn_Bind;
    public GameObject btn_Exit;
    public UIInput Input_QunZhu;
    public UIInput Input_MyOwer;

    // Use this for initialization
    void Start()
    {
        if (btn_Bind != null)
        {
            UIEventListener.Get(btn_Bind).onClick = BindEvent;
        }
        if (btn_Exit != null)
        {
            UIEventListener.Get(btn_Exit).onClick = (go) => { NGUITools.Destroy(this.gameObject); };
        }    
    }

    void Update()
    {
    }

    private void BindEvent(GameObject btn)
    {
        // The empty check comes first, but a null value is still caught by the second test, so
        // both cases end in the alert and no request is sent.
        if (Input_QunZhu.value == string.Empty || Input_QunZhu.value == null)
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入群主ID", true, "确定");
            return;
        }
        Dictionary<string, string> pDict = new Dictionary<string, string>();
        string url = Define.Web_server + "/webservice/Bdadmin.aspx";
        pDict.Add("admin_userid", Input_QunZhu.value);
        pDict.Add("userid", DataManager.Instance.UserData.userID.ToString());
      
        pDict.Add("type", "1");
        pDict.Add("FromToken", DataManager.Instance.UserData.token);
        HttpManage.Instance.Get(url, pDict, HttpFinish);
    }

    private void HttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "网络太差，绑定群主失败，请稍候再试！www download fail." + content, true, "确定");
            return;
        }
        JsonData jd = JsonMapper.ToObject(content);

        
        SocketManage.Instance.ConnectLoginServer();
        SendUtilsPlatform.SendRequestUserInfo();
        // Only code 0 also updates the diamond count on the user panel; any other code just shows
        // msg.
        if ((int)jd["code"] == 0)
        {
            //绑定成功之后刷新系统消息
            SocketManage.Instance.ConnectLoginServer();
            SendUtilsPlatform.SendRequestUserInfo();
            UserPanelManager.Instance.UpDataDiamondCount();
        }
        UIManage.Instance.ShowAlert(string.Empty, jd["msg"].ToString(), true, "确定");
        // The dialog is destroyed whatever code came back, while a network failure returns early
        // above and leaves it open.
        NGUITools.Destroy(this.gameObject);
    }
}
