/*
 * Wraps the gotye voice SDK as a scene singleton. Awake publishes the instance and starts polling
 * the SDK's MainLoop every 0.05 seconds. Start initializes the API, registers the login, chat and
 * room listeners, and builds the room object from the configured room id. The public methods
 * forward login, room and push-to-talk calls to the SDK, and results come back through the
 * listeners, which read IfSend and call into this instance. api and room stay null until Start has
 * run.
 */
using UnityEngine;
using gotye;

public class GotyeManager : MonoBehaviour {
	// AppKey

	public static string appKey = "YOUR_GOTYE_APP_KEY";
	public	GotyeAPI api;
	public	GotyeRoom room;
	public long lorlelix_xueliu_roomid = 459269;
	
	private string packageName = "com.example.xueliu";
	private static GotyeManager _instance;
	private ListenerLogin listenerLogin;
	private ListenerChat listenerChat;
	private ListenerRoom listenerRoom;
	
	public bool IfSend = true;
    public static GotyeManager Instance{
		get{ return _instance; }	
	}


	void Awake() {
		// Polling starts before Start has called Init, so it goes through the SDK's static
		// instance rather than the api field.
		InvokeRepeating ("mainLoop", 0f, 0.05f);
		_instance = this;
	}
	void Start()
	{
		packageName = "com.example.xueliu";
		Debug.Log("gotye初始化");
		api = GotyeAPI.GetInstance();
		api.Init(appKey, packageName);
		Debug.Log("gotye初始化完毕");
		
		//注册监听
		listenerLogin = new ListenerLogin();
		listenerChat = new ListenerChat();
		listenerRoom = new ListenerRoom();
		//登陆事件
		api.AddListener(listenerLogin);
		//消息收发事件
		api.AddListener(listenerChat);
		//房间事件
		api.AddListener(listenerRoom);
		Debug.Log("gotye添加监听完毕");
		
		//创建聊天室对象
		room = new GotyeRoom(lorlelix_xueliu_roomid);
		Debug.Log("gotye创建聊天室完毕");
	}
	
	#region 对外方法
	public void Login(string userid)
	{
		Debug.Log("gotye Login");
		api.Login(userid, null);
	}
	
	public void EnterRoom()
	{
		Debug.Log("gotye EnterRoom");
		api.EnterRoom(room);
	}

	public void LeaveRoom()
	{
		Debug.Log("gotye LeaveRoom");
		api.LeaveRoom(room);
	}

	public void Logout()
	{
		api.Logout();
	}

	public void StartTalk()
	{
		Debug.Log("gotye StartTalk");
		// Records a talk message addressed to the room; the finished clip comes back through
		// ListenerChat.onStopTalk.
		api.StartTalk(room, GotyeWhineMode.GotyeWhineModeDefault, false, 20000);
	}

	public void StopTalk(bool send)
	{
		Debug.Log("gotye StopTalk");
		// Set before stopping so the flag is already in place when onStopTalk chooses between
		// sending and discarding.
		IfSend = send;
		api.StopTalk();
	}

	public void ClearCache()
	{
		Debug.Log("gotye ClearCache");
		api.ClearCache();
	}

	public void OnlineTest()
	{

	}
	#endregion

	void OnGUI()
	{
		
	}
	
	private void mainLoop()
	{
		GotyeAPI.GetInstance().MainLoop();
	}
	
	public void ShowTip(string tip)
	{
		Debug.Log(tip);
	}
	
	public void UserVoice(string userid)
	{
	    // Broadcasts the speaking user's id so the UI can mark who is talking; ListenerChat calls
	    // this after a clip downloads.
	    MessageEvent.Instance.SendMessage("Game_Event_Show_UserChat",userid);
	}
}
