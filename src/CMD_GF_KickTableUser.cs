/*
 * Fixed-layout game-frame records: a kick request carrying one user ID, a chat record with a
 * 128-byte message buffer, and an inbound-only system message whose content is a fixed 1024-byte
 * block.
 */
using System;
using OGDF.NET;

public class CMD_GF_KickTableUser : StructBase
{
    public UInt32 dwUserID;        //用户标识

    public CMD_GF_KickTableUser()
        : base()
    {
    }

    static public new int Size
    {
        get
        {
            return 4;
        }
    }

    //初始化从字节数组到结构(Server通知客户端状态场景)
    public override void Init(byte[] data)
    {
        base.Init(data);
        dwUserID = ReadDWord();
    }

    //转换数据成其他格式
    public override byte[] ToArray()
    {
        WriteDWord(dwUserID);
        return base.ToArray();
    }

}

public class CMD_GF_UserChat : StructBase
{
    public UInt16 wChatLength;      //信息长度
    public UInt32 crFontColor;      //信息颜色
    public UInt32 dwSendUserID;     //发送用户
    public UInt32 dwTargetUserID;   //目标用户
    public byte[] szChatMessage;    //聊天信息

    public CMD_GF_UserChat()
        : base()
    {
    }
    static public new int Size
    {
        get
        {
            // 2 + 4 + 4 + 4 + 128 = 142 bytes; the message buffer always takes the full
            // MAX_CHAT_LEN, whatever wChatLength says.
            return 2 + 4 + 4 + 4 + CMD.MAX_CHAT_LEN;
        }
    }

    //初始化从字节数组到结构(Server通知客户端状态场景)
    public override void Init(byte[] data)
    {
        base.Init(data);
        wChatLength = ReadWord();
        crFontColor = ReadCOLORREF();
        dwSendUserID = ReadDWord();
        dwTargetUserID = ReadDWord();
        // Always reads 128 bytes; wChatLength is stored but does not limit this read.
        szChatMessage = ReadBytes(CMD.MAX_CHAT_LEN);   //获取聊天信息
    }
   

    //转换数据成其他格式
    public override byte[] ToArray()
    {
        WriteWord(wChatLength);
        WriteCOLORREF(crFontColor);
        WriteDWord(dwSendUserID);
        WriteDWord(dwTargetUserID);
        WriteBytes(szChatMessage, CMD.MAX_CHAT_LEN);       
       
        return base.ToArray();
    }

}



public class CMD_GF_Message : StructBase
{
    public UInt16 wMessageType;       //消息类型
    public UInt16 wMessageLength;   //消息长度
    public byte[] szContent;        //消息内容

    public CMD_GF_Message()
        : base()
    {
        //none
    }

    static public new int Size
    {
        get
        {
            // 2 + 2 + 1024 = 1028 bytes; the 1024 equals the CMD.MAX_CHAT_LEN * 8 that Init reads.
            return 2 + 2 + 1024;
        }
    }

    //初始化从字节数组到结构
    public override void Init(byte[] data)
    {
        // CmdFrame.On_SUB_GF_MESSAGE pads the payload to Size before calling this, so the fixed
        // 1024-byte content read has enough input even when the sender trimmed it.
        base.Init(data);
        wMessageType = ReadWord();        //消息类型
        wMessageLength = ReadWord();      //消息长度
        szContent = ReadBytes(CMD.MAX_CHAT_LEN * 8);  //消息内容
    }
}
