using System;
using OGDF.NET;

/// <summary>
/// Server list request (102/123).
/// </summary>
public class CMD_GP_ReqList : StructBase
{
    public UInt32 dwUserID;             //用户 I D
    public Int32 cUserClassLevel;       //用户等级
    public string szUserEntryPoint;     //入口
    public UInt16 wKindID;              //类型 I D

    public new static int Size
    {
        get { return 4 + 4 + 16 + 2; }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        dwUserID = ReadDWord();
        cUserClassLevel = ReadINT();
        szUserEntryPoint = ReadString(16);
        wKindID = ReadWord();
    }

    public override byte[] ToArray()
    {
        WriteDWord(dwUserID);
        WriteINT(cUserClassLevel);
        WriteString(szUserEntryPoint, 16);
        WriteWord(wKindID);
        return base.ToArray();
    }
}

/// <summary>
/// Sit request (202/101). The 33-byte password area comes last, so a sender may cut it off and
/// send Size - 33 bytes.
/// </summary>
public class CMD_GR_UserSitReq : StructBase
{
    public UInt16 wTableID;             //桌子位置
    public UInt16 wChairID;             //椅子位置
    public byte cbPassLen;              //密码长度
    public UInt32 dwSharedServerID;     //分享码
    public byte[] szTablePass;          //桌子密码

    public new static int Size
    {
        get { return 2 + 2 + 1 + 4 + 33; }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        wTableID = ReadWord();
        wChairID = ReadWord();
        cbPassLen = ReadByte();
        dwSharedServerID = ReadDWord();
        szTablePass = ReadBytes(33);
    }

    public override byte[] ToArray()
    {
        WriteWord(wTableID);
        WriteWord(wChairID);
        WriteByte(cbPassLen);
        WriteDWord(dwSharedServerID);
        WriteBytes(szTablePass, 33);
        return base.ToArray();
    }
}

/// <summary>
/// A user's table, chair and status (CmdGlobal.US_*).
/// </summary>
public class CMD_GR_UserStatus : StructBase
{
    public UInt32 dwUserID;             //用户 I D
    public UInt16 wTableID;             //桌子位置
    public UInt16 wChairID;             //椅子位置
    public byte cbUserStatus;           //用户状态

    public new static int Size
    {
        get { return 4 + 2 + 2 + 1; }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        dwUserID = ReadDWord();
        wTableID = ReadWord();
        wChairID = ReadWord();
        cbUserStatus = ReadByte();
    }

    public override byte[] ToArray()
    {
        WriteDWord(dwUserID);
        WriteWord(wTableID);
        WriteWord(wChairID);
        WriteByte(cbUserStatus);
        return base.ToArray();
    }
}

/// <summary>
/// Room chat: the frame chat record, the message area last.
/// </summary>
public class CMD_GR_UserChat : CMD_GF_UserChat { }

/// <summary>
/// Table state; none of its fields is read.
/// </summary>
public class CMD_GR_TableInfo : StructBase { }

/// <summary>
/// Diamond count (110/141).
/// </summary>
public class CMD_GP_UserScore : StructBase
{
    public Int64 lDiamond;              //钻石

    public new static int Size
    {
        get { return 8; }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        lDiamond = ReadLongLong();
    }

    public override byte[] ToArray()
    {
        WriteScore(lDiamond);
        return base.ToArray();
    }
}

/// <summary>
/// Sign-in rewards; none of its fields is read.
/// </summary>
public class CMD_GP_NewSignStatus : StructBase { }

/// <summary>
/// One mail record; none of its fields is read.
/// </summary>
public class CMD_Mail_Message : StructBase
{
    public new static int Size
    {
        get { return CMD.MAX_CHAT_LEN; }
    }
}

/// <summary>
/// Mail (101/114): a count, then room for MAX_MAIL_MSG records.
/// </summary>
public class CMD_Mail_MessageGroup : StructBase
{
    public byte num;                    //邮件数目
    public byte[] msg;                  //邮件

    public new static int Size
    {
        get { return 1 + CmdPlatform.MAX_MAIL_MSG * CMD_Mail_Message.Size; }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        num = ReadByte();
        msg = ReadBytes(CmdPlatform.MAX_MAIL_MSG * CMD_Mail_Message.Size);
    }
}

/// <summary>
/// Prop list; none of its fields is read.
/// </summary>
public class CMD_PROP_LIST : StructBase { }

/// <summary>
/// The user's props; none of its fields is read.
/// </summary>
public class CMD_USER_PROP_BOX : StructBase { }

/// <summary>
/// Gift notice; none of its fields is read.
/// </summary>
public class CMD_GF_GiftNotify : StructBase { }

/// <summary>
/// Bugle message; none of its fields is read.
/// </summary>
public class CMD_GF_BugleProperty : StructBase { }

/// <summary>
/// One game server of the server list (102/123); the list is a run of these records.
/// dwServerAddr holds the IPv4 address with its first part in the lowest byte (Utility.Int2IP).
/// </summary>
public class tagGameServer : StructBase
{
    public UInt16 wKindID;              //名称号码
    public UInt16 wServerID;            //房间号码
    public UInt16 wStationID;           //站点号码
    public UInt16 wServerPort;          //房间端口
    public UInt32 dwServerAddr;         //房间地址
    public byte[] szServerName;         //房间名称
    public UInt16 wServerType;          //房间类型
    public byte cbRoomLev;              //房间等级

    public new static int Size
    {
        get { return 2 * 4 + 4 + 32 + 2 + 1; }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        wKindID = ReadWord();
        wServerID = ReadWord();
        wStationID = ReadWord();
        wServerPort = ReadWord();
        dwServerAddr = ReadDWord();
        szServerName = ReadBytes(32);
        wServerType = ReadWord();
        cbRoomLev = ReadByte();
    }

    public override byte[] ToArray()
    {
        WriteWord(wKindID);
        WriteWord(wServerID);
        WriteWord(wStationID);
        WriteWord(wServerPort);
        WriteDWord(dwServerAddr);
        WriteBytes(szServerName, 32);
        WriteWord(wServerType);
        WriteByte(cbRoomLev);
        return base.ToArray();
    }
}

public partial class CmdBaofang
{
    /// <summary>
    /// Game-server logon (201/102), laid out as the lobby logon: the channel id follows in a
    /// DTP_CHANNEL_ID record.
    /// </summary>
    public class CMD_GR_LogonByUserID : StructBase
    {
        public UInt32 dwLabbyVersion;       //广场版本
        public UInt32 dwProcessVersion;     //进程版本
        public UInt32 dwUserID;             //用户 I D
        public string szPassWord;           //登录密码
        public UInt32 dwDeviceType;         //设备类型
        public string szComputerID;         //机器标识
        public byte cbChannelID;            //渠道号

        public new static int Size
        {
            get { return 4 + 4 + 4 + 33 + 4 + 33 + 4 + 1; }
        }

        public override void Init(byte[] data)
        {
            base.Init(data);
            dwLabbyVersion = ReadDWord();
            dwProcessVersion = ReadDWord();
            dwUserID = ReadDWord();
            szPassWord = ReadString(33);
            dwDeviceType = ReadDWord();
            szComputerID = ReadString(33);
            ReadBytes(tagDataDescribe.Size);
            cbChannelID = ReadByte();
        }

        public override byte[] ToArray()
        {
            WriteDWord(dwLabbyVersion);
            WriteDWord(dwProcessVersion);
            WriteDWord(dwUserID);
            WriteString(szPassWord, 33);
            WriteDWord(dwDeviceType);
            WriteString(szComputerID, 33);
            tagDataDescribe describe = new tagDataDescribe();
            describe.wDataSize = 1;
            describe.wDataDescribe = CmdPlatform.DTP_CHANNEL_ID;
            WriteBytes(describe.ToArray(), tagDataDescribe.Size);
            WriteByte(cbChannelID);
            return base.ToArray();
        }
    }
}
