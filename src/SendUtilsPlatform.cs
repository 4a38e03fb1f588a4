/*
 * Builds and sends client requests. Each method fills one StructBase request from its arguments,
 * Global settings or DataManager.Instance.UserData, serializes it, and passes the bytes to
 * SocketManage.Instance.SendData with a socket code, main command and sub-command. Most requests
 * use the login-server socket; the sit request and in-game chat use the game-server socket. Some
 * methods trim the serialized struct before sending so that only the used part of a fixed buffer
 * goes out, and replies arrive through the CmdPlatform handlers.
 */
using UnityEngine;
using OGDF.NET;
using System.Text;
using System;

class SendUtilsPlatform
{
    #region 登陆服务器
    /// <summary>
    /// Sends wKindID 0 with the user ID and class level that OnMainLogon stored in UserData, so it
    /// belongs after a logon success.
    /// </summary>
    public static void SendRequestGamelist()
    {
        Log.Debug("请求列表");
        CMD_GP_ReqList req = new CMD_GP_ReqList();
        req.dwUserID = DataManager.Instance.UserData.userID;
        req.cUserClassLevel = DataManager.Instance.UserData.userClassLevel;
        req.szUserEntryPoint = "www";
        req.wKindID = 0;
         
        SocketManage.Instance.SendData(SocketCode.LoginSever, CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_SERVER, req.ToArray(), true);  //发送数据
    }


    public static void SendSitRequest()
    {
        CMD_GR_UserSitReq req = new CMD_GR_UserSitReq();
        req.wChairID = CMD.INVALID_CHAIR;
        req.wTableID = CMD.INVALID_TABLE;
        req.szTablePass = Encoding.GetEncoding((int)GameEncoding.GB_2312).GetBytes(string.Empty);
        // An empty string encodes to zero bytes, so cbPassLen is 0.
        req.cbPassLen = (byte)req.szTablePass.Length;
        byte[] bData = req.ToArray();
        // Only the first Size − 33 bytes are sent; the struct's final 33 bytes are dropped.
        int length = CMD_GR_UserSitReq.Size - 33;
        byte[] bytes = new byte[length];
        Memory.CopyMemory(bData, 0, bytes, 0, length);

        SocketManage.Instance.SendData(SocketCode.GameServer, (int)MainCmdGameRoom.MDM_GR_USER,
            101, bytes, true);
    }
    #endregion

    #region 用户服务

 
    #endregion

    #region 登录服务器
    //登录请求
    public static void SendLoginCmd(string username, string passwd)
    {
        Log.Debug("SendLoginCmd username = " + username);

        CMD_GP_LogonByAccounts cmd = new CMD_GP_LogonByAccounts();
        // Convert.ToUInt32 throws if Global.Version is not a decimal number that fits in 32 bits.
        cmd.dwLabbyVersion = Convert.ToUInt32(Global.Version);

        cmd.szAccounts = username;
        cmd.szPassWord = passwd;
        // Nine zero DWORDs, which ToArray writes as 36 bytes.
        cmd.dwGameVersion = new uint[9];
        cmd.szUserEntryPoint = "www";
        cmd.dwDeviceType = (uint)DeviceType.Android;
        cmd.strComputerID = Device.GetDeviceUniqueIdentifier();
        // The cast keeps only the low 8 bits, so channel 300 becomes 44.
        cmd.cbChannelID = (byte)Global.ChannelID;

        byte[] loginPacket = cmd.ToArray();
        Log.Debug("loginPacket" + loginPacket.Length);
        SocketManage.Instance.SendData(SocketCode.LoginSever, CmdPlatform.MDM_GP_LOGON, CmdPlatform.SUB_GP_LOGON_ACCOUNTS, loginPacket, true);//登录大厅
    }

    #endregion

 
    /// <summary>
    /// 获取个人钻石
    /// </summary>
    public static void SendRequestUserInfo()
    {
        CMD_Diamond_Req req = new CMD_Diamond_Req();
        req.dwUserID = DataManager.Instance.UserData.userID;
        // The password comes from the DTP_USER_PASS record parsed at logon, so this request
        // depends on an earlier logon success.
        req.szLoginPsw = Utility.UTF8ToGBKBytes(DataManager.Instance.UserData.dtp_user_pass);
        req.wGameKind = 0;

        SocketManage.Instance.SendData(SocketCode.LoginSever, CmdPlatform.MDM_GP_BANK,
            CmdPlatform.SUB_GP_USER_DIAMOND_REQ, req.ToArray(), true);
    }


    #region 聊天服务

    public static void SendChat(string content)
    {
        CMD_GR_UserChat req = new CMD_GR_UserChat();

        req.dwSendUserID = DataManager.Instance.UserData.userID;
        req.dwTargetUserID = 0;
        req.crFontColor = 0;
        req.szChatMessage = Utility.UTF8ToGBKBytes(content);
        // The length counts GBK bytes, not characters; two Chinese characters give 4.
        req.wChatLength = (ushort)req.szChatMessage.Length;

        // The struct's message buffer is cut down to the real text length.
        var bytes = new byte[CMD_GR_UserChat.Size - CMD.MAX_CHAT_LEN + req.wChatLength];
        Memory.CopyMemory(req.ToArray(), 0, bytes, 0, CMD_GR_UserChat.Size - CMD.MAX_CHAT_LEN + req.wChatLength);

        // This is the same packet as SendGameChat, but sent on the login-server socket under
        // MDM_GR_USER with sub-command 120.
        SocketManage.Instance.SendData(SocketCode.LoginSever, (int)MainCmdGameRoom.MDM_GR_USER, 120, bytes, true);
    }

    public static void SendGameChat(string content)
    {
        CMD_GR_UserChat req = new CMD_GR_UserChat();

        req.dwSendUserID = DataManager.Instance.UserData.userID;
        req.dwTargetUserID = 0;
        req.crFontColor = 0;
        req.szChatMessage = Utility.UTF8ToGBKBytes(content);
        req.wChatLength = (ushort)req.szChatMessage.Length;

        var bytes = new byte[CMD_GR_UserChat.Size - CMD.MAX_CHAT_LEN + req.wChatLength];
        Memory.CopyMemory(req.ToArray(), 0, bytes, 0, CMD_GR_UserChat.Size - CMD.MAX_CHAT_LEN + req.wChatLength);

        SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_FRAME,
                CmdFrame.SUB_GF_USER_CHAT, bytes, true);
    }
    #endregion

    public static void SendUserOffline(uint UserID)
    {
        CmdBaofang.CMD_GP_OfflineUser req = new CmdBaofang.CMD_GP_OfflineUser();
        req.dwUserID = UserID;
        byte[] bytes = req.ToArray();
        SocketManage.Instance.SendData(SocketCode.LoginSever, CmdPlatform.MDM_GP_USER, CmdBaofang.SUB_GP_USER_OGGLINE_INFO_REQ, bytes, true);
    }
    public static void SendCheckUpdate()
    {
        CMD_GP_CheckUpdate cmd = new CMD_GP_CheckUpdate();

        cmd.cbChannelID = (byte)Global.ChannelID;
        // uint.Parse throws for a non-numeric or out-of-range Global.Version; game kind 0 and the
        // Android device type are always sent.
        cmd.dwLabbyVersion = uint.Parse(Global.Version);
        cmd.dwDeviceType = (uint)DeviceType.Android;
        cmd.strComputerID = Device.GetDeviceUniqueIdentifier();
        cmd.wGameKind = 0;
        SocketManage.Instance.SendData(SocketCode.LoginSever, CmdPlatform.MDM_GP_UPDATE, CmdPlatform.SUB_GP_CHECK_UPDATE_REQ, cmd.ToArray(), true);
    }
}
