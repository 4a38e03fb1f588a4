using System;
using OGDF.NET;

/// <summary>
/// Handlers for the game-server main commands that CmdDispatch routes here. Each decodes its sub
/// command into the body its listeners cast to and raises the message they listen for; main
/// commands without listeners are consumed.
/// </summary>
class CmdGame
{
    //登录命令 (MDM_GR_LOGON, server to client)
    public const int SUB_GR_LOGON_SUCCESS = 110;        //登录成功
    public const int SUB_GR_LOGON_ERROR = 111;          //登录失败 (CMD_GP_LogonError)
    public const int SUB_GR_LOGON_FINISH = 112;         //登录完成
    public const int SUB_GR_DETECT_SOCKET = 200;        //检测回应 (echo of the client's 201/200)

    //用户命令 (MDM_GR_USER, server to client)
    public const int SUB_GR_USER_COME = 130;            //用户进入 (CMD_GR_UserCome)
    public const int SUB_GR_USER_STATUS = 131;          //用户状态 (CMD_GR_UserStatus)
    public const int SUB_GR_USER_SCORE = 132;           //用户分数
    public const int SUB_GR_SIT_FAILED = 133;           //坐下失败 (GB2312 text)

    //状态命令 (MDM_GR_STATUS, server to client)
    public const int SUB_GR_TABLE_INFO = 100;           //桌子信息

    /// <summary>
    /// One user as the game server announces it (302 bytes); it becomes a GamePlayer.
    /// </summary>
    public class CMD_GR_UserCome : StructBase
    {
        public UInt32 dwUserID;             //用户 I D
        public UInt16 wTableID;             //桌子号码
        public UInt16 wChairID;             //椅子号码
        public byte cbUserStatus;           //用户状态
        public byte cbGender;               //用户性别 (0 female, 1 male)
        public UInt32 dwUserIP;             //用户IP, first part in the lowest byte
        public byte[] szName;               //用户名字 (GB2312, 32 bytes)
        public string szFaceUrl;            //头像URL (256 bytes)

        static public new int Size
        {
            // 302 bytes: 4 + 2 + 2 + 1 + 1 + 4 + 32 + 256. It must match what Init reads and
            // ToArray writes. The new modifier hides StructBase.Size for this type only.
            get { return 4 + 2 + 2 + 1 + 1 + 4 + 32 + 256; }
        }

        /// <summary>
        /// Fields are read in wire order, so a change here needs the same change in ToArray and
        /// Size.
        /// </summary>
        public override void Init(byte[] data)
        {
            base.Init(data);
            dwUserID = ReadDWord();
            wTableID = ReadWord();
            wChairID = ReadWord();
            cbUserStatus = ReadByte();
            cbGender = ReadByte();
            dwUserIP = ReadDWord();
            // The name stays as raw GB2312 bytes and is passed on to GamePlayer undecoded.
            szName = ReadBytes(32);
            szFaceUrl = ReadString(256);
        }

        public override byte[] ToArray()
        {
            // Writes in the same order and widths that Init reads.
            WriteDWord(dwUserID);
            WriteWord(wTableID);
            WriteWord(wChairID);
            WriteByte(cbUserStatus);
            WriteByte(cbGender);
            WriteDWord(dwUserIP);
            WriteBytes(szName, 32);
            WriteString(szFaceUrl, 256);
            return base.ToArray();
        }
    }

    /// <summary>
    /// Sub commands not listed here are dropped without a message.
    /// </summary>
    public static void MDM_GR_LOGON_Handler(CmdCommand cmd, byte[] data)
    {
        switch (cmd.wSubCmdID)
        {
            case SUB_GR_LOGON_SUCCESS:
                {
                    // A new logon starts a new room: its players come again.
                    DataManager.Instance.RoomData.ClearPlayer();
                    // Raised after the clear, so success listeners see no players left from the
                    // previous room.
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_LOGON_SUB_GR_LOGON_SUCCESS, null);
                    break;
                }
            case SUB_GR_LOGON_ERROR:
                {
                    CMD_GP_LogonError error = new CMD_GP_LogonError();
                    error.Init(data);
                    // Listeners get the decoded description string, not the struct.
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_LOGON_SUB_GR_LOGON_ERROR, Utility.GetPlatfromEncodingString(error.szErrorDescribe));
                    break;
                }
            case SUB_GR_LOGON_FINISH:
                {
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_LOGON_SUB_GR_LOGON_FINISH, null);
                    break;
                }
            case SUB_GR_DETECT_SOCKET:
                {
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_LOGON_SUB_GR_DETECT_SOCKET, null);
                    break;
                }
        }
    }

    public static void MDM_GR_USER_Handler(CmdCommand cmd, byte[] data)
    {
        switch (cmd.wSubCmdID)
        {
            case SUB_GR_USER_COME:
                {
                    CMD_GR_UserCome come = new CMD_GR_UserCome();
                    come.Init(data);
                    GamePlayer player = new GamePlayer();
                    player.dwUserID = come.dwUserID;
                    player.wTableID = come.wTableID;
                    player.wChairID = come.wChairID;
                    player.cbUserStatus = come.cbUserStatus;
                    player.cbGender = come.cbGender;
                    player.UserIP = come.dwUserIP;
                    player.szName = come.szName;
                    player.FaceUrl = come.szFaceUrl;

                    RoomData room = DataManager.Instance.RoomData;
                    // Removing by ID first makes a repeated USER_COME for the same user replace
                    // its earlier entry.
                    room.RemovePlayer(player.dwUserID);
                    room.AddPlayer(player);
                    // The player is already in RoomData when listeners hear of it.
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_USER_SUB_GR_USER_COME, player);
                    break;
                }
            case SUB_GR_USER_STATUS:
                {
                    CMD_GR_UserStatus status = new CMD_GR_UserStatus();
                    status.Init(data);
                    // A user gone from the room leaves the room's player list.
                    if (status.cbUserStatus == (byte)emUserStatus.USER_STATUS_NULL)
                    {
                        DataManager.Instance.RoomData.RemovePlayer(status.dwUserID);
                    }
                    // Raised for every status. For USER_STATUS_NULL it comes after the removal, so
                    // by then the user is no longer in RoomData.
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_USER_SUB_GR_USER_STATUS, status);
                    break;
                }
            case SUB_GR_USER_SCORE:
                {
                    // Listeners get the undecoded body and parse it themselves.
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_USER_SUB_GR_USER_SCORE, data);
                    break;
                }
            case SUB_GR_SIT_FAILED:
                {
                    MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_USER_SUB_GR_SIT_FAILED, data);
                    break;
                }
            // Defined in CmdBaofang but arrives under MDM_GR_USER. Its value must differ from the
            // sub commands above, or the switch will not compile.
            case CmdBaofang.SUB_GR_USER_GET_PLAYER_ATTR_ACK:
                {
                    CmdBaofang.CMD_GR_PlayerAttribute attribute = new CmdBaofang.CMD_GR_PlayerAttribute();
                    attribute.Init(data);
                    MessageEvent.Instance.SendMessage(NotiConst.Game_Event_Send_Diamond_Count, attribute);
                    break;
                }
        }
    }

    public static void MDM_GR_STATUS_Handler(CmdCommand cmd, byte[] data)
    {
        // Other status sub commands are ignored.
        if (cmd.wSubCmdID == SUB_GR_TABLE_INFO)
        {
            CMD_GR_TableInfo info = new CMD_GR_TableInfo();
            info.Init(data);
            MessageEvent.Instance.SendMessage(NotiConst.MDM_GR_STATUS_SUB_GR_TABLE_INFO, info);
        }
    }

    // The main commands below have no listeners in the client: their packets are consumed.
    public static void MDM_GR_INFO_Handler(CmdCommand cmd, byte[] data) { }

    public static void MDM_GR_SYSTEM_Handler(CmdCommand cmd, byte[] data) { }

    public static void MDM_GR_SERVER_INFO_Handler(CmdCommand cmd, byte[] data) { }

    public static void MDM_GR_MATCH_Handler(CmdCommand cmd, byte[] data) { }

    public static void MDM_GR_MATCH_T_Handler(CmdCommand cmd, byte[] data) { }
}
