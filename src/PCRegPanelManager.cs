/*
 * Registers a new account: it checks that the three fields are filled and that the passwords
 * match, then posts the account, an MD5 of the password, the device model, the device identifier
 * and the stored user IP to PhoneRegwebservice.aspx. A zero "code" reply leads straight to
 * connecting to the login server and sending a login command with the same name and hashed
 * password.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PCRegPanelManager : MonoBehaviour {
    public GameObject iptUsername;
    public GameObject iptPassword;
    public GameObject iptConfirmPassword;
    public GameObject btnReg;
    /// <summary>
    /// Kept in fields because SendLogin needs them after the asynchronous reply has arrived.
    /// </summary>
    string username;
    string password;
    void Start()
    {
        if (btnReg != null)
        {
            UIEventListener.Get(btnReg).onClick = OnBtnRegClick;
        }
    }

    void OnBtnRegClick(GameObject go)
    {
        username = iptUsername.GetComponent<UIInput>().value;
        password = iptPassword.GetComponent<UIInput>().value;
        string confimPass = iptConfirmPassword.GetComponent<UIInput>().value;
        // Checks run in order, and only the first failing one shows its alert.
        if (string.IsNullOrEmpty(username))
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入账号", true, "确定", null);
            return;
        }
        if (string.IsNullOrEmpty(password))
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入密码", true, "确定", null);
            return;
        }
        if (string.IsNullOrEmpty(confimPass))
        {
            UIManage.Instance.ShowAlert(string.Empty, "请输入确认密码", true, "确定", null);
            return;
        }
        if (!password.Equals(confimPass))
        {
            UIManage.Instance.ShowAlert(string.Empty, "密码与确认密码不一致", true, "确定", null);
            return;
        }
        string PointName;
        string MachineSerial;
        PointName = Device.GetDeviceModel();
        MachineSerial = Device.GetDeviceUniqueIdentifier();
        string IP = DataManager.Instance.UserData.ip;
        string url = Define.Web_server+ "/webservice/PhoneRegwebservice.aspx";
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("accounts", username);
        dic.Add("pwd", MD5Tool.Encrypt(password));
        dic.Add("point", PointName);
        dic.Add("MachineSerial", MachineSerial);
        dic.Add("IP", IP);
        UIManage.Instance.ShowLoading(0);
        HttpManage.Instance.Post(url, dic, HttpFinish);
    }

    void HttpFinish(bool status, string content)
    {

        // The loading indicator from OnBtnRegClick is hidden only past this check.
        if (!status)
        {
            return;
        }
        UIManage.Instance.HideLoading();
        JsonData json = JsonMapper.ToObject(content);
        // A nonzero code shows the server's message and does not log in.
        if ((int)json["code"] != 0)
        {
            UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"],true,"确定", null);
            return;
        }

        UIManage.Instance.ShowAlert(string.Empty, "注册成功，请稍等",true,"确定", null);
        SendLogin();
    }

    //注册好直接进入方式
    void SendLogin()
    {
        // Uses the default host and port, as LoginManager.ConnectLoginServer does, but sets no
        // fallback timer.
        Global.LoginIP = Define.LOGIN_SERVER_HOST;
        Global.LoginPort = Define.LOGIN_SERVER_PORT;
        SocketManage.Instance.ConnectLoginServer();
        SendUtilsPlatform.SendLoginCmd(username, MD5Tool.Encrypt(password));
    }
}
