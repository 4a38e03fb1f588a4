/*
 * Registers a new account. ConfRegEvent checks the three inputs in order and posts the account,
 * the hashed password and device details to the registration web service. HttpFinish reads the
 * JSON reply. On code 0 it passes the credentials to LoginManager and sends a message that starts
 * the connection to the login server.
 */
using UnityEngine;
using LitJson;
public class RegisterManager : MonoBehaviour {
	

	public UIInput ReAccountInput;
	public UIInput RePwdInput;
	public UIInput ReSurPwdInput;

	
	public GameObject btnReturn;
	public GameObject btnConfReg;

	private string ReAccount = string.Empty;
	private string RePwd = string.Empty;
	private string ReSurPwd = string.Empty;

	void Start () {
		if(btnReturn!=null)
		{
			UIEventListener.Get(btnReturn).onClick=ReturnEvent;
		}
		if(btnConfReg!=null)
		{
			UIEventListener.Get(btnConfReg).onClick=ConfRegEvent;
		}
	}

	void ConfRegEvent(GameObject btn)
	{
		// The checks stop at the first empty field in the order account, password, confirmation.
		// That field is cleared and an alert is shown.
		if(ReAccountInput.value==string.Empty || ReAccountInput.value == null)
		{
			UIManage.Instance.ShowAlert(string.Empty ,"请输入注册账号",true,"确定");
			ReAccountInput.value = null;
			return;
		}
		if(RePwdInput.value == string.Empty || RePwdInput.value == null)
		{
			UIManage.Instance.ShowAlert(string.Empty ,"请输入注册密码",true,"确定");
			RePwdInput.value = null;
			return;
		}
		if(ReSurPwdInput.value == string.Empty || ReSurPwdInput.value == null)
		{
			UIManage.Instance.ShowAlert(string.Empty ,"请输入确认密码",true,"确定");
			ReSurPwdInput.value = null;
			return;
		}

		// A mismatch leaves both password fields as they are, so the user can correct one of them.
		if(!(RePwdInput.value.Equals(ReSurPwdInput.value)))
		{
			UIManage.Instance.ShowAlert(string.Empty ,"密码与确认密码不一致",true,"确定");
			return;
		}

		// The values are copied into fields because HttpFinish runs later and reads ReAccount and
		// ReSurPwd, not the inputs.
		ReAccount = ReAccountInput.value;
		RePwd = RePwdInput.value;
		ReSurPwd = ReSurPwdInput.value;
		
		string model = Device.GetDeviceModel();
		string machineSerial = Device.GetDeviceUniqueIdentifier();
		string IP = DataManager.Instance.UserData.ip;
		string url = Define.Web_server + "/webservice/PhoneRegwebservice.aspx";
		System.Collections.Generic.Dictionary<string,string> datas = new System.Collections.Generic.Dictionary<string,string> ();
		datas.Add("accounts",ReAccount);
		// Only the MD5Tool.Encrypt result of the password is posted, not the typed text.
		datas.Add("pwd",MD5Tool.Encrypt(RePwd));
		datas.Add("point",model);
		datas.Add("MachineSerial",machineSerial);
		datas.Add("IP",IP);
		HttpManage.Instance.Post(url ,datas,HttpFinish);


	}

	void HttpFinish(bool success ,string content)
	{
		// The loading indicator is hidden before any branch, whatever the result.
		UIManage.Instance.HideLoading();
		if(!success)
		{
			UIManage.Instance.ShowAlert(string.Empty ,"由于网络原因，注册失败，请稍候再试！",true,"确定");
			return;
		}
		JsonData cmd = JsonMapper.ToObject(content);
		// Any code other than 0 is treated as a refusal, and the server's msg text is shown as it
		// is.
		if((int)cmd["code"]!=0)
		{	
			UIManage.Instance.ShowAlert(string.Empty ,(string)cmd["msg"],true,"确定");
			return ;
		}
		UIManage.Instance.ShowAlert(string.Empty ,"注册成功，请稍等",true,"确定");
		LoginManager.Instance.username =ReAccount;
		// After the match check ReSurPwd equals RePwd, so the confirmation serves as the login
		// password.
		LoginManager.Instance.password = ReSurPwd;
		UIManage.Instance.ShowLoading ();
		// The login itself goes on through this message, with the credentials just stored in
		// LoginManager.
		MessageEvent.Instance.SendMessage("Android_IOS_Connetct_LoginSerevr", null);



	}

	void ReturnEvent(GameObject btn)
	{
		NGUITools.Destroy(this.gameObject);

	}

	void HidePrefab()
	{
		// Each panel is found again by its clone name before it is destroyed.
		if(GameObject.Find ("AlertPrefab(Clone)") != null) NGUITools.Destroy(GameObject.Find ("AlertPrefab(Clone)"));
		if(GameObject.Find ("PCRegisterPanel(Clone)") != null) NGUITools.Destroy(GameObject.Find ("PCRegisterPanel(Clone)"));
	}
}
