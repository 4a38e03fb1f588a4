/*
 * Runs a two-page password reset panel. Requesting a code sends the account with type "1" as a GET
 * to forgetPassword.aspx; a zero "code" in the JSON reply sets sendcode to 0 and keeps the
 * "arrays" value as smsid. On the first page, OK only moves on to the change-password page once
 * sendcode is 0 and a code has been typed. On the second page it checks that both password fields
 * match and posts account, smsid, new password, the typed code and type "2" to the same endpoint.
 * Cancel on the second page returns to the first; on the first it hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class FindPasswordManager : MonoBehaviour {

    public GameObject btn_GetIdentify;
    public GameObject btn_Ok;
    public GameObject btn_Cancel;
    public GameObject IdentifyPanel;
    public GameObject ChangePassPanel;
    public UIInput Ip_Account;
    public UIInput Ip_Iden; 
    public UIInput Ip_Pwd;
    public UIInput Ip_NewPwd;
    private int smsid;
    /// <summary>
    /// Becomes 0 after a successful code request and is not set back in this class, so the OK check
    /// passes for the rest of this panel's life.
    /// </summary>
    private int sendcode = -1;//0表示成功
    /// <summary>
    /// Selects which page OK and Cancel act on; true means IdentifyPanel is the visible one.
    /// </summary>
    private bool IsIdentifyPanel = true;//验证码页面

    void Start()
    {
        // Each button is wired only if it was assigned in the inspector.
        if (btn_GetIdentify != null)
        {
            UIEventListener.Get(btn_GetIdentify).onClick = OnBtnGetIdentify;
        }
        if (btn_Ok != null)
        {
            UIEventListener.Get(btn_Ok).onClick = OnBtnOk;
        }
        if (btn_Cancel != null)
        {
            UIEventListener.Get(btn_Cancel).onClick = OnBtnCancel;
        }
    }
//    手机获取验证码

//account 账号或者手机号
//type    1
    void OnBtnGetIdentify(GameObject button)
    {
        if (Ip_Account.value == string.Empty || Ip_Account == null)
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入手机号或账号", true, "确定", null);
            return;
        }
        string account = Ip_Account.value;

        string url = Define.Web_server + "/webservice/forgetPassword.aspx";
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("accounts", account);                           
        dic.Add("type", "1");
        // The reply arrives later through HttpSendFinish.
        HttpManage.Instance.Get(url, dic, HttpSendFinish);      
    }
    //返回提示框提示文字
     void HttpSendFinish(bool status,string content)
    {
         // A false status means the request itself failed, so there is no JSON to read.
         if (!status)
         {
             UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，验证码获取失败，请稍候再试！", true, "确定", null);
             return;
         }
         JsonData json = JsonMapper.ToObject(content);
         // Any nonzero code shows the server's msg text and leaves sendcode unchanged, so OK keeps
         // asking for a code.
         if ((int)json["code"] != 0)
         {
             UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"], true, "确定", null);
             return;
         }
         try
         {
             // sendcode is set before the cast below, so if reading "arrays" as an int throws, the
             // catch only logs it while sendcode stays 0 and smsid keeps its previous value.
             sendcode = 0;
             smsid =(int) json["arrays"]; 
             Debug.Log("提取信息成功");
             UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"], true, "确定", null);
         }
         catch (System.Exception ex)
         {
             Log.Debug(ex.Message);
         }


    }

     //验证码页面校验后切换到修改密码页面，否则提交新密码

     void OnBtnOk(GameObject button)
     {
         // The first page checks only locally; the typed code is not sent until the final post, as
         // "confirms".
         if (IsIdentifyPanel)
         {
          
             if (sendcode != 0)
             {
                 UIManage.Instance.ShowAlert(string.Empty, "请先获取验证码", true, "确定", null);
                 return;
             }
             if (Ip_Iden.value == string.Empty || Ip_Iden == null)
             {
                 UIManage.Instance.ShowAlert(string.Empty, "请输入验证码", true, "确定", null);
                 return;
             }
             // Setting the flag and then driving both panels from it keeps exactly one of the two
             // pages active.
             IsIdentifyPanel = false;
             IdentifyPanel.SetActive(IsIdentifyPanel);  
             ChangePassPanel.SetActive(!IsIdentifyPanel);
         }
         else
         {
             if (Ip_Pwd.value == string.Empty || Ip_Pwd == null)
             {
                 UIManage.Instance.ShowAlert(string.Empty, "请输入新密码", true, "确定", null);
                 return;
             }
             if (Ip_NewPwd.value == string.Empty || Ip_NewPwd == null)
             {
                 UIManage.Instance.ShowAlert(string.Empty, "请输入确认密码", true, "确定", null);
                 return;
             }
             string Pwd = Ip_Pwd.value;
             string NewPwd = Ip_NewPwd.value;
             // Ip_Pwd is the entry and Ip_NewPwd the confirmation; only the confirmation is sent,
             // so they must match exactly.
             if (NewPwd != Pwd)
             {
                 UIManage.Instance.ShowAlert(string.Empty, "两次密码不一致！", true, "确定", null);
                 return;
             }
             string confirms = Ip_Iden.value;
             string url = Define.Web_server + "/webservice/forgetPassword.aspx";
             Dictionary<string, string> dic = new Dictionary<string, string>();
             dic.Add("accounts", Ip_Account.value);
             dic.Add("smsid", smsid.ToString());
             dic.Add("newpass", NewPwd);
             dic.Add("confirms", confirms);
             dic.Add("type","2");
             // This step uses POST, while the code request used GET.
             HttpManage.Instance.Post(url, dic, HttpChangeFinish);
         }

     }

     void HttpChangeFinish(bool status,string content)
     {
         if (!status)
         {
             UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，密码修改失败，请稍候再试！", true, "确定", null);
             return;
         }
         JsonData json = JsonMapper.ToObject(content);
         if ((int)json["code"] != 0)
         {
             UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"], true, "确定", null);
             return;
         }

         // This cast sits outside the try, so a reply whose "arrays" is not an int throws before
         // the success alert is shown.
         smsid = (int)json["arrays"];
         try
         {  
             UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"], true, "确定", null);
             // On success the server's message is shown and the whole reset panel is hidden.
             UIManage.Instance.HidePanel(gameObject);
             Debug.Log("提取信息成功");
             
         }
         catch (System.Exception ex)
         {
             Log.Debug(ex.Message);
         }
     }

    void OnBtnCancel(GameObject button)
    {   
        // Cancel closes the panel from the first page but only steps back from the second.
        if(IsIdentifyPanel)
        {
    
            UIManage.Instance.HidePanel(gameObject);
        }
        else
        {
            IsIdentifyPanel = true;
            IdentifyPanel.SetActive(IsIdentifyPanel);
            ChangePassPanel.SetActive(!IsIdentifyPanel);
         
        }  
    }
}
