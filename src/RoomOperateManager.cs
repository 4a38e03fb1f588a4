/*
 * Drives the lobby side of private rooms: choosing a game server, connecting to it with timed
 * fallbacks, logging on, and then creating, joining or re-entering a room. Create, Join and
 * RepeatGameServer set type to 0, 1 or 2 and lead to ConnectGameServer. After a successful
 * connection the logon packet is sent, and when logon finishes, type decides whether to open the
 * create panel or send a sit request. CreateRoomPanel and JoinRoomPanel report back through
 * "Room_Event_*" messages handled in Execute, and addresses that connected are cached in
 * Global.TryIP keyed by wServerID % 100.
 */
using UnityEngine;
using System.Collections;
using static CmdBaofang;
using System;
using System.Collections.Generic;

public class RoomOperateManager : MonoBehaviour, DFICommand
{
    private static RoomOperateManager _instance;

    public GameObject lb_Diamond;
    /// <summary>
    /// 创建
    /// </summary>
    public GameObject btn_Create;
    /// <summary>
    /// 加入
    /// </summary>
    public GameObject btn_Join;
    /// <summary>
    /// 进入服务器
    /// </summary>
    public GameObject btn_Try;

    /// <summary>
    /// Game kind used for every server lookup and for the version lookup in the logon packet.
    /// </summary>
    public static int kindID = 501;

    /// <summary>
    /// 0 创建
    /// 1 加入
    /// 2 断线重连
    /// </summary>
    private int type;

    /// <summary>
    /// Full six-digit room number of the last join or reconnect; it is later sent as
    /// dwSharedServerID.
    /// </summary>
    string m_roomid = "0";
    private int m_TableID;
    private GameObject m_JoinGamePanel;
    /// <summary>
    /// True for 5 s after an accepted ConnectGameServer call; calls made during that window are
    /// dropped.
    /// </summary>
    bool IsConnecting = false;

    public static RoomOperateManager Instance { get { return _instance; } }
    private void Awake()
    {
        _instance = this;
        // This registration pairs with the removal in OnDestroy; Execute receives only the names
        // listed in m_Messages.
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    // Use this for initialization
    void Start()
    {
        if (btn_Create != null)
        {
            UIEventListener.Get(btn_Create).onClick = CreateOnClick;
        }

        if (btn_Join != null)
        {
            UIEventListener.Get(btn_Join).onClick = JoinOnClick;
        }
        CheckJoinRoom();
    }


    // Update is called once per frame
    void Update()
    {

    }

    private string[] m_Messages = new string[]
	{
		"Socket_Event_OnConnect_Success",
		"Socket_Event_OnConnect_Fail",
		
		"MDM_GR_LOGON_SUB_GR_LOGON_SUCCESS",
		"MDM_GR_USER_SUB_GR_USER_STATUS",
        "MDM_GR_STATUS_SUB_GR_TABLE_INFO",
		"MDM_GR_LOGON_SUB_GR_LOGON_FINISH",
		"MDM_GR_USER_SUB_GR_USER_SCORE",
        "MDM_GR_USER_SUB_GR_SIT_FAILED",
        
		"MDM_GP_BANK_SUB_GP_USER_SCORE_RETURN",
        "Room_Event_CreateRoom",
        "Room_Event_JoinRoom",
        "MDM_GR_LOGON_SUB_GR_LOGON_ERROR"
	};

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    void CreateOnClick(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        type = 0;
        List<tagGameServer> servers = GetServers(GameServerType.PrivateRoom, kindID);
        if (servers.Count == 0)
        {
            UIManage.Instance.ShowAlert("提示", "未开启该类别房间", true, "确定", null);
            UIManage.Instance.HideLoading();
            return;
        }
        // Any private-room server of this kind may host a new room, so one is picked at random.
        int index = UnityEngine.Random.Range(0, servers.Count);
        tagGameServer server = servers[index];
        ConnectGameServer(server);
    }

    void JoinOnClick(GameObject go) {
        SoundManager.Instance.PlayButtonSound();
        type = 1;
        // Joining continues only when the panel sends "Room_Event_JoinRoom", which Execute
        // handles.
        m_JoinGamePanel = UIManage.Instance.ShowPrefabs("Prefabs/UI/Main/JoinRoomPanel", "JoinRoomPanel");
    }
    public void RepeatGameServer(string RoomID) {
        type = 2; m_roomid = RoomID;
        // The first two characters of RoomID select the server, so "031245" gives 3. There is no
        // try/catch here, so a RoomID shorter than two characters, or not starting with digits,
        // throws.
        int serverid = int.Parse(RoomID[0].ToString() + RoomID[1].ToString());
        Debug.Log("断线重连进来服务器前2位:" + serverid);
        SoundManager.Instance.PlayButtonSound();

        List<tagGameServer> servers = GetServers(GameServerType.PrivateRoom, kindID);
        tagGameServer server = null;
        if (servers.Count == 0)
        {
            UIManage.Instance.ShowAlert("提示", "未开启该类别房间", true, "确定", null);
            UIManage.Instance.HideLoading();
            return;
        }
        foreach (var candidate in servers)
        {
            // A server's number is wServerID minus wKindID*100, e.g. 50103 − 501*100 = 3. If
            // several servers match, the last one is kept; if none match, the method returns
            // without an alert.
            if (candidate.wServerID - candidate.wKindID * 100 == serverid)
            {
                server = candidate;
                Debug.Log("有可用的服务器：" + server.wServerID);
            }
        }
        if (server == null)
        {
            return;
        }
        ConnectGameServer(server);
    }

    private void CreateRoom(ArrayList list)
    {
        UIManage.Instance.ShowLoading(0);
        // Table and chair are MaxValue, which leaves the seat choice to the server. The round
        // count and Piao value come from the ArrayList built by CreateRoomManager.
        CMD_GR_TableHostSitReq cmd = new CMD_GR_TableHostSitReq();
        cmd.wTableID = ushort.MaxValue;
        cmd.wChairID = ushort.MaxValue;
        cmd.cbPassLen = 0;
        cmd.cbRoundNumber = (byte)list[0];
        cmd.cbPiao = (byte)list[1];
        cmd.cbArrayLen = 0;
        SocketManage.Instance.SendData(SocketCode.GameServer, (byte)MainCmdGameRoom.MDM_GR_USER, SUB_GR_USER_HOST_SIT_REQ, cmd.ToArray());
    }

    private void JoinRoom(string room_number)
    {
        m_roomid = room_number;
        try
        {
            // For "031245", the server is 3 from the first two digits and the table is 12 from the
            // next two. The last two digits are not parsed, but the whole string stays in
            // m_roomid. A string shorter than four characters, or one with non-digits, jumps to
            // the catch.
            int serverid = int.Parse(room_number[0].ToString() + room_number[1].ToString());
            int tableid = int.Parse(room_number[2].ToString() + room_number[3].ToString());
            List<tagGameServer> servers = GetServers(GameServerType.PrivateRoom, kindID);
            if (servers.Count <= 0)
            {
                UIManage.Instance.ShowAlert("提示", "房间暂未开启", true, "确定", null);
                return;
            }
            bool found = false;
            foreach (var server in servers)
            {
                // The first matching server is used. The join panel is hidden only on a match, so
                // after a failed lookup it stays open for another try.
                if (server.wServerID - server.wKindID * 100 == serverid)
                {
                    found = true;
                    m_TableID = tableid;
                    UIManage.Instance.HidePrefabs(m_JoinGamePanel);
                    ConnectGameServer(server);
                    break;
                }
            }
            if (!found)
            {
                UIManage.Instance.ShowAlert("提示", "没有可用的服务器,请确认房间号是否正确", true, "确定", null);
                return;
            }
        }
        catch (System.Exception)
        {
            UIManage.Instance.ShowAlert("提示", "请输入正确的6位房间号。", true, "确定", null);
        }
    }

    public void CheckJoinRoom()
    {
        // A pending target room (non-zero) is joined once at Start and then cleared. "D6" restores
        // leading zeros, so 31245 becomes "031245".
        if (Global.TarRoomid != 0)
        {
            type = 1;
            JoinRoom(Global.TarRoomid.ToString("D6"));
            Global.TarRoomid = 0;
        }
    }
    /// <summary>
    /// 连接gameserver
    /// </summary>
    /// <param name="tagserver"></param>
    private void ConnectGameServer(tagGameServer tagserver)
    {
        if (!IsConnecting)
        {
            IsConnecting = true;
            Invoke("SetConnecting", 5f);
            // Drops any fallback still pending from an earlier attempt, so it cannot fire against
            // this server.
            if (IsInvoking("ConnectByIP"))
            {
                CancelInvoke("ConnectByIP");
            }
            UIManage.Instance.ShowLoading(10f);
            SocketManage.Instance.CloseSoket(SocketCode.GameServer);
            // A cached address from an earlier success is tried first; otherwise the host comes
            // from the station ID. Either way, the IP, station and port are written before the
            // connect call below.
            if (Global.TryIP.ContainsKey(tagserver.wServerID % 100))
            {
                Debug.Log("有缓存");
                Global.GameRoomIP = Global.TryIP[tagserver.wServerID % 100];
                Global.StationID = tagserver.wStationID;
                Global.GameRoomPort = tagserver.wServerPort;
            }
            else
            {
                Debug.Log("没有缓存");
                Debug.Log("全新的域名：" + Utility.GetPlatfromEncodingString(tagserver.szServerName));
                Global.GameRoomIP = Utility.GetGameServerHost(tagserver.wStationID);
                Global.StationID = tagserver.wStationID;
                Global.GameRoomPort = tagserver.wServerPort;
            }

            m_GameServer = tagserver;
            // m_TryNum is 0 for this first attempt, so a success here leaves the cache unchanged.
            // m_TryCount makes the list fallback start again at its first entry.
            m_TryNum = 0;
            m_TryCount = 0;

            // Timeline if no success arrives: at t=0 this address, at t=5 s the raw server address
            // in ConnectByIP, at t=10 s the first entry of the downloaded list, then one more
            // entry every 5 s.
            Invoke("ConnectByIP", 5f);

            SocketManage.Instance.ConnectGameServer();
        }
        else
        {
            Debug.Log("请求太快，请稍等");
        }

    }

    private void SetConnecting()
    {
        IsConnecting = false;
    }

    private void ConnectByIP()
    {
        UIManage.Instance.ShowLoading(20f);
        SocketManage.Instance.CloseSoket(SocketCode.GameServer);
        Global.GameRoomIP = Utility.Int2IP((int)m_GameServer.dwServerAddr);
        Invoke("ConnectOSSServer", 5f);
        // From here on, a success caches m_TryIP under this key. If wServerID % 100 is 0, nothing
        // is cached, because Execute skips a zero key.
        m_TryNum = m_GameServer.wServerID % 100;
        m_TryIP = Global.GameRoomIP;
        SocketManage.Instance.ConnectGameServer();
    }

    private void ConnectOSSServer()
    {
        StartCoroutine(GetServerIP());
    }
    private tagGameServer m_GameServer;
    private int m_TryCount = 0;
    private int m_TryNum = 0;
    private string m_TryIP = string.Empty;
    IEnumerator GetServerIP()
    {
        int num = m_GameServer.wServerID % 100;
        WWW www = new WWW(Define.Web_server + "/xueliu/gameserver_" + num + ".txt");
        yield return www;
        // The downloaded text is DES-decrypted into either one address or a '|'-separated list.
        string serverList = CryptoHelper.DecryptDes(www.text, "DES_KEY_PLACEHOLDER");
        var ip = string.Empty;
        if (serverList.Contains("|"))
        {
            string[] ips = serverList.Split('|');
            // Takes the next list entry and schedules another pass only while entries remain. For
            // "a|b|c", the addresses a, b and c are tried 5 s apart, and the third pass schedules
            // nothing. Each pass downloads the list again.
            ip = ips[m_TryCount++];
            if (m_TryCount < ips.Length)
            {
                Invoke("ConnectOSSServer", 5f);
            }
        }
        else
        {
            ip = serverList;
        }
        m_TryIP = ip;
        Global.GameRoomIP = ip;
        SocketManage.Instance.ConnectGameServer();
    }

    public static byte[] LoginGameServerData(int KindID)
    {
        CmdBaofang.CMD_GR_LogonByUserID cmd = new CmdBaofang.CMD_GR_LogonByUserID();
        // Global.Version must be numeric text for Convert.ToUInt32 to succeed, and listGameKind
        // must hold an entry for KindID.
        cmd.dwLabbyVersion = Convert.ToUInt32(Global.Version);
        cmd.dwProcessVersion = DataManager.Instance.listGameKind[KindID].dwMaxVersion;
        cmd.dwDeviceType = (uint)DeviceType.Android;

        cmd.szComputerID = Device.GetDeviceUniqueIdentifier();
        cmd.dwUserID = DataManager.Instance.UserData.userID;
        // The password is sent as an MD5 hash made by MD5Tool, and the device type is always
        // reported as Android.
        cmd.szPassWord = MD5Tool.Encrypt(DataManager.Instance.UserData.password);
        cmd.cbChannelID = (byte)Global.ChannelID;
        Log.Debug("DataManager.Instance.UserData.userID:" + DataManager.Instance.UserData.userID);
        return cmd.ToArray();
    }

    private List<tagGameServer> GetServers(GameServerType type, int kindID)
    {
        // Any exception while reading the server lists is logged and turned into an empty list,
        // which callers treat as "no rooms open".
        try
        {
            var gameservers = DataManager.Instance.listGameServer;
            var servers = gameservers[kindID];
            List<tagGameServer> list = new List<tagGameServer>();
            foreach (var server in servers)
            {
                switch (type)
                {
                    case GameServerType.Gold:
                        // cbRoomLev splits the gold servers: 0 is Gold, 1 is Tailor, 2 is Free.
                        // PrivateRoom, Match and MatchT check only wServerType.
                        if (server.cbRoomLev == 0 && server.wServerType == CMD.GAME_GENRE_GOLD)
                        {
                            list.Add(server);
                        }
                        break;
                    case GameServerType.Match:
                        if (server.wServerType == CMD.GAME_GENRE_MATCH)
                        {
                            list.Add(server);
                        }
                        break;
                    case GameServerType.MatchT:
                        if (server.wServerType == CMD.GAME_GENRE_MATCH_T)
                        {
                            list.Add(server);
                        }
                        break;
                    case GameServerType.Tailor:
                        if (server.cbRoomLev == 1 && server.wServerType == CMD.GAME_GENRE_GOLD)
                        {
                            list.Add(server);
                        }
                        break;
                    case GameServerType.Free:
                        if (server.cbRoomLev == 2 && server.wServerType == CMD.GAME_GENRE_GOLD)
                        {
                            list.Add(server);
                        }
                        break;
                    case GameServerType.PrivateRoom:
                        if (server.wServerType == CMD.GAME_GENRE_PRIVATE_ROOM)
                        {
                            list.Add(server);
                        }
                        break;
                }
            }
            return list;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        return new List<tagGameServer>();
    }

    public void Execute(Message message)
    {
        Log.Debug("room op :" + message.ToString());
        switch (message.Name)
        {
            case "Socket_Event_OnConnect_Success":
                UIManage.Instance.HideLoading();
                // Body carries the socket code; events for other sockets only hide the loading
                // display.
                if ((int)message.Body == SocketCode.GameServer)
                {
                    // A success stops the pending fallbacks, so later attempts cannot replace a
                    // live connection.
                    if (IsInvoking("ConnectByIP")) CancelInvoke("ConnectByIP");
                    if (IsInvoking("ConnectOSSServer")) CancelInvoke("ConnectOSSServer");
                    // Non-zero only when the success came through ConnectByIP or the downloaded
                    // list; that address is then stored for the next ConnectGameServer.
                    if (m_TryNum != 0)
                    {
                        if (Global.TryIP.ContainsKey(m_TryNum))
                        {
                            Global.TryIP[m_TryNum] = m_TryIP;
                        }
                        else
                        {
                            Global.TryIP.Add(m_TryNum, m_TryIP);
                        }
                    }
                    OnConnect();
                }
                break;
            case "Socket_Event_OnConnect_Fail":
                UIManage.Instance.HideLoading();
                if ((int)message.Body == SocketCode.GameServer)
                {
                    UIManage.Instance.ShowAlert(string.Empty, "连接失败", true, "确定", null);
                }
                break;
            case "MDM_GR_LOGON_SUB_GR_LOGON_SUCCESS":
                break;
            case "MDM_GR_USER_SUB_GR_USER_STATUS":
                OnUserStatus((CMD_GR_UserStatus)message.Body);
                break;
            case "MDM_GR_LOGON_SUB_GR_LOGON_FINISH":
                OnLogonFinish();
                break;
            case "MDM_GR_USER_SUB_GR_SIT_FAILED":
                Log.Debug("坐下失败");
                UIManage.Instance.ShowAlert(string.Empty, Utility.GetPlatfromEncodingString((byte[])message.Body), true, "确定", null);
                break;
            case "Room_Event_CreateRoom":
                ArrayList alist = (ArrayList)message.Body;
                CreateRoom(alist);
                break;
            case "Room_Event_JoinRoom":
                JoinRoom((string)message.Body);
                break;
            case "MDM_GR_LOGON_SUB_GR_LOGON_ERROR":
                OnLoginFail((string)message.Body);
                break;
        }
    }

    private void OnConnect()
    {
        // Sends logon sub-command 102 with the packet from LoginGameServerData; the server's
        // LOGON_FINISH then leads to OnLogonFinish.
        SocketManage.Instance.SendData(SocketCode.GameServer, (byte)MainCmdGameRoom.MDM_GR_LOGON, 102, LoginGameServerData(kindID));
    }

    private void OnLogonFinish()
    {
        UIManage.Instance.HideLoading();
        GamePlayer mPlayer = RoomManager.Instance.GetPlayer(DataManager.Instance.UserData.userID);
        if (mPlayer == null) Debug.Log("player==null：");
        Debug.Log("------------------type:" + type);
        if (mPlayer != null)
        {
            // Any status not listed below does nothing here.
            switch (mPlayer.cbUserStatus)
            {
                case (byte)UserStatus.US_FREE:
                case (byte)UserStatus.US_NULL:
                    // For type 0 the create panel opens. Its OK button sends
                    // "Room_Event_CreateRoom", which leads to CreateRoom on this connection, which
                    // is already logged on.
                    if (type == 0)//create
                    {
                        UIManage.Instance.ShowPrefabs("Prefabs/UI/Main/CreateRoomPanel", "CreateRoomPanel");
                    }
                    if (type == 1)
                    {
                        UIManage.Instance.ShowLoading(0);
                        CMD_GR_UserSitReq sit = new CMD_GR_UserSitReq();
                        sit.wTableID = (ushort)m_TableID;
                        sit.wChairID = ushort.MaxValue;
                        sit.dwSharedServerID = (uint)Convert.ToInt32(m_roomid);
                        sit.cbPassLen = 0;
                        // The password bytes are filled in, but cbPassLen is 0.
                        sit.szTablePass = System.Text.Encoding.GetEncoding((int)GameEncoding.GB_2312).GetBytes("123456");
                        // Only the first Size − 33 bytes of the serialized request are sent as the
                        // sit packet, sub-command 101.
                        int size = CMD_GR_UserSitReq.Size - 33;
                        byte[] buff = new byte[size];
                        Array.Copy(sit.ToArray(), buff, size);
                        SocketManage.Instance.SendData(SocketCode.GameServer, (byte)MainCmdGameRoom.MDM_GR_USER, 101, buff);
                    }
                    if (type == 2)
                    {
                        UIManage.Instance.ShowLoading(0);
                        CMD_GR_UserSitReq sit = new CMD_GR_UserSitReq();
                        // Reconnect differs from a join: no table is given, only the room number
                        // in dwSharedServerID.
                        sit.wTableID = ushort.MaxValue;
                        sit.wChairID = ushort.MaxValue;
                        sit.dwSharedServerID = (uint)Convert.ToInt32(m_roomid);
                        sit.cbPassLen = 0;
                        sit.szTablePass = System.Text.Encoding.GetEncoding((int)GameEncoding.GB_2312).GetBytes("123456");
                        int size = CMD_GR_UserSitReq.Size - 33;
                        byte[] buff = new byte[size];
                        Array.Copy(sit.ToArray(), buff, size);
                        SocketManage.Instance.SendData(SocketCode.GameServer, (byte)MainCmdGameRoom.MDM_GR_USER, 101, buff);
                    }
                    break;
                case (byte)UserStatus.US_PLAYING:
                    // A player already in a game goes straight to the game panel, by the same path
                    // as a status update.
                    OnUserStatus(new CMD_GR_UserStatus() { dwUserID = mPlayer.dwUserID, wTableID = mPlayer.wTableID, wChairID = mPlayer.wChairID, cbUserStatus = (byte)UserStatus.US_PLAYING });
                    break;
                case (byte)UserStatus.US_READY:
                    UIManage.Instance.HideLoading();
                    GameLogic.SetMeChairTable(mPlayer.wTableID, mPlayer.wChairID);
                    UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/GamePanel", "GamePanel");
                    UIManage.Instance.HidePrefabs(GameObject.Find("MainPanel(Clone)"));
                    break;
            }
        }
    }

    private void OnUserStatus(CMD_GR_UserStatus status)
    {
        Log.Debug("roomopmgr 用户状态");
        // Only the player's own switch to playing opens the game panel; status messages about
        // other users are ignored.
        if (status.dwUserID == DataManager.Instance.UserData.userID && status.cbUserStatus == (byte)UserStatus.US_PLAYING)
        {
            UIManage.Instance.HideLoading();
            GameLogic.SetMeChairTable(status.wTableID, status.wChairID);
            UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/GamePanel", "GamePanel");
            UIManage.Instance.HidePrefabs(GameObject.Find("MainPanel(Clone)"));
        }
    }

    private void OnLoginFail(string msg)
    {
        UIManage.Instance.ShowAlert(string.Empty, "登录房间失败：" + msg, true, "确定", null);
        // The game-server socket is closed after a failed logon.
        SocketManage.Instance.CloseSoket(SocketCode.GameServer);
    }
}
