/*
 * Watches the game-server connection and runs a reconnect state machine held in m_Statu. Start
 * launches two repeating checks. CheckNetWork sees a reachability loss or change while Free, moves
 * to WaitConnect, and calls Connect once the network is back. CheckAttack pings the server while
 * Free and arms AttackOutTime, which OnDetectSocket cancels when the reply arrives. Each step
 * (Connect, Login, Sit) arms an 8 second timer that restarts Connect if the state has not moved
 * on, while OutTime offers an exit after 35 seconds; the scene message cancels every timer and
 * returns to Free.
 */
using UnityEngine;

public class GameSceneManager : MonoBehaviour, DFICommand 
{
    private static GameSceneManager _instance;
    /// <summary>
    /// Both periodic checks act only in Free; failure paths leave NONE, where neither check does
    /// anything until a new Connect or a scene message changes it.
    /// </summary>
    private ConnectStatu m_Statu = ConnectStatu.Free;

    public static GameSceneManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject GameMask;

    /// <summary>
    /// 连接总超时时间
    /// </summary> 
    private float m_AllOuttime = 35f;

    /// <summary>
    /// 连接流程超时时间
    /// </summary> 
    private float m_Outtime = 8f;

    /// <summary>
    /// 网络攻击状态间隔时间
    /// </summary> 
    private float m_AttackSpeed = 5f;

    /// <summary>
    /// 检测连接断开间隔时间
    /// </summary> 
    private float m_NetWorkSpeed = 1f;

    /// <summary>
    /// 攻击超时时间
    /// </summary> 
    private float m_AttackOutTime = 3f;

    /// <summary>
    /// 记录当前网络状况
    /// </summary> 
    private NetworkReachability m_CurrentNet;

    /// <summary>
    /// These names route to Execute; the same array is registered in Awake and removed in
    /// OnDestroy.
    /// </summary>
    private string[] m_Messages = 
    {
        "Socket_Event_OnConnect_Success",
        "Socket_Event_OnConnect_Fail",
        "MDM_GR_LOGON_SUB_GR_LOGON_FINISH",
        "MDM_GF_FRAME_SUB_GF_SCENE",
        "MDM_GR_LOGON_SUB_GR_DETECT_SOCKET"
    };

    private void Awake()
    {
        // The last instance to wake is the one Instance returns.
        _instance = this;
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

	// Use this for initialization
	void Start () 
    {
        // Baseline for CheckNetWork, which treats any later difference from it as a drop, not only
        // NotReachable.
        m_CurrentNet = Application.internetReachability;
        InvokeRepeating("CheckNetWork", m_NetWorkSpeed, m_NetWorkSpeed);
        // First ping after 1 second, then every m_AttackSpeed (5) seconds.
        InvokeRepeating("CheckAttack", 1f, m_AttackSpeed);
	}
	
    private void OnGUI()
    {
    }

    private void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case "Socket_Event_OnConnect_Success":
                // Body holds the socket id; connections of other sockets are ignored here.
                int id = (int)message.Body;
                if (id == SocketCode.GameServer)
                {
                    m_Statu = ConnectStatu.Login;
                    // LoginOutTime reconnects only if the state is still Login 8 seconds later,
                    // that is, if OnUserLogonFinish has not yet moved it to Sit.
                    Invoke("LoginOutTime", m_Outtime);
                    SocketManage.Instance.SendData(SocketCode.GameServer, 201, 102, RoomOperateManager.LoginGameServerData(RoomOperateManager.kindID), true);
                }
                break;
            case "Socket_Event_OnConnect_Fail":
                int idFail = (int)message.Body;
                // Only a GameServer failure leaves the state NONE, which stops CheckNetWork and
                // CheckAttack, and shows the exit box.
                if (idFail == SocketCode.GameServer)
                {
                    m_Statu = ConnectStatu.NONE;
                    UIManage.Instance.ShowMessageBox(string.Empty, "连接失败，请重新进入游戏。", ExitGame, ExitGame);
                }
                break;
            case "MDM_GR_LOGON_SUB_GR_LOGON_FINISH":
                OnUserLogonFinish();
                break;
            case "MDM_GF_FRAME_SUB_GF_SCENE":
                // A scene message means the client is fully back in the game, so every pending
                // timer is dropped, including the total OutTime of a recovery in progress.
                if (IsInvoking("AttackOutTime"))
                {
                    CancelInvoke("AttackOutTime");
                }
                if (IsInvoking("NetWorkOutTime"))
                {
                    CancelInvoke("NetWorkOutTime");
                }
                if (IsInvoking("ConnectOutTime"))
                {
                    CancelInvoke("ConnectOutTime");
                }
                if (IsInvoking("LoginOutTime"))
                {
                    CancelInvoke("LoginOutTime");
                }
                if (IsInvoking("SitOutTime"))
                {
                    CancelInvoke("SitOutTime");
                }
                if (IsInvoking("OutTime"))
                {
                    CancelInvoke("OutTime");
                }
                SetGameMask(false);
                // Returning to Free resumes both periodic checks.
                m_Statu = ConnectStatu.Free;
                break;
            case "MDM_GR_LOGON_SUB_GR_DETECT_SOCKET":
                OnDetectSocket();
                break;
        }
    }

    /// <summary>
    /// 检测连接断开状态
    /// </summary> 
    private void CheckNetWork()
    {
        if (m_Statu == ConnectStatu.Free)
        {
            // Example: while Free, Wi-Fi switches to carrier data; the values differ, so the state
            // becomes WaitConnect even though a network exists, and about a second later the next
            // tick reconnects.
            if (Application.internetReachability == NetworkReachability.NotReachable || m_CurrentNet != Application.internetReachability)
            {
                m_Statu = ConnectStatu.WaitConnect;
                SetGameMask(true);
                // NetWorkOutTime shows the exit box only if the network is still unreachable 8
                // seconds later.
                Invoke("NetWorkOutTime", m_Outtime);
                // Drops a pending ping timeout so it cannot start a second Connect during this
                // recovery.
                if (IsInvoking("AttackOutTime"))
                {
                    CancelInvoke("AttackOutTime");
                }
            }
        }
        else if (m_Statu == ConnectStatu.WaitConnect)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Adopts the new network as baseline so it is not read as another change once play
                // resumes.
                m_CurrentNet = Application.internetReachability;
                // The total timeout is armed once per recovery and is cleared only by the scene
                // message or ExitGame.
                if (!IsInvoking("OutTime"))
                {
                    Invoke("OutTime", m_AllOuttime);
                }
                Connect();
            }            
        }
    }

    /// <summary>
    /// 检测网络攻击
    /// </summary> 
    private void CheckAttack()
    {
        if (m_Statu == ConnectStatu.Free && Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Keeps a single pending timeout; if no detect reply cancels it within 3 seconds,
            // AttackOutTime reconnects.
            if (!IsInvoking("AttackOutTime"))
            {
                Invoke("AttackOutTime", m_AttackOutTime);
            }
            SocketManage.Instance.SendCmd(SocketCode.GameServer, 201, 200, true);
        }
    }

    /// <summary>
    /// INTERNET登陆完成
    /// </summary> 
    private void OnUserLogonFinish()
    {
        GamePlayer player = RoomManager.Instance.GetPlayer(DataManager.Instance.UserData.userID);
        // No chair or no table ends the session instead of sitting.
        if (player.wChairID == CMD.INVALID_CHAIR || player.wTableID == CMD.INVALID_TABLE)
        {                          
            m_Statu = ConnectStatu.NONE;
            UIManage.Instance.ShowMessageBox(string.Empty, "断开连接！", ExitGame, ExitGame);
        }
        else
        {
            // SitOutTime reconnects if no scene message arrives within 8 seconds to cancel it.
            m_Statu = ConnectStatu.Sit;
            Invoke("SitOutTime", m_Outtime);
            MessageEvent.Instance.SendMessage("Game_Event_Send_SitSuccess", null);
        }
    }

    /// <summary>
    /// 检测关闭攻击状态
    /// </summary> 
    private void OnDetectSocket()
    {
        if (IsInvoking("AttackOutTime"))
        {
            CancelInvoke("AttackOutTime");
        }
    }

    /// <summary>
    /// CancelInvoke with no arguments also stops the repeating checks, so nothing fires after
    /// leaving; then the game socket is closed, the login server reconnected and the main panel
    /// shown in place of this one.
    /// </summary>
    private void ExitGame(GameObject go)
    {
        CancelInvoke();
        UIManage.Instance.HideMessageBox();
        SetGameMask(false);
        SocketManage.Instance.CloseSoket(SocketCode.GameServer);
        SocketManage.Instance.ConnectLoginServer();
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Main/MainPanel", "MainPanel", null);
        UIManage.Instance.HidePrefabs(gameObject);
    }

    private void SetGameMask(bool v)
    {
        if (GameMask != null)
        {
            GameMask.SetActive(v);
        }
    }

    private void Connect()
    {
        // Each call arms a new ConnectOutTime, which acts only if the state is still Connect when
        // it fires.
        m_Statu = ConnectStatu.Connect;
        Invoke("ConnectOutTime", m_Outtime);
        SetGameMask(true);
        SocketManage.Instance.ConnectGameServer();
    }

    /// <summary>
    /// No heartbeat reply within 3 seconds is treated as a lost connection.
    /// </summary>
    private void AttackOutTime()
    {
        if (!IsInvoking("OutTime"))
        {
            Invoke("OutTime", m_AllOuttime);
        }
        Connect();
    }

    private void NetWorkOutTime()
    {
        if (m_Statu == ConnectStatu.WaitConnect && Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_Statu = ConnectStatu.NONE;
            UIManage.Instance.ShowMessageBox(string.Empty, "网络连接断开，请检查网络后重新进入。", ExitGame, ExitGame);
        }
    }

    private void ConnectOutTime()
    {
        if (m_Statu == ConnectStatu.Connect)
        {
            // Connect sets Connect again and arms a new timer, so retries repeat every 8 seconds
            // until a scene message arrives or ExitGame cancels them.
            m_Statu = ConnectStatu.NONE; 
            Connect();
        }
    }

    private void LoginOutTime()
    {
        if (m_Statu == ConnectStatu.Login)
        {
            m_Statu = ConnectStatu.NONE;
            Connect();
        }
    }

    private void SitOutTime()
    {
        if (m_Statu == ConnectStatu.Sit)
        {
            m_Statu = ConnectStatu.NONE;
            Connect();
        }
    }

    private void OutTime()
    {
        // The state name in the text shows which step stalled.
        UIManage.Instance.ShowMessageBox(string.Empty, "连接超时,请重新进入游戏!状态码:" + m_Statu.ToString(), ExitGame, ExitGame);
    }
}
