/*
 * Sub-command IDs and wire records for private-room play: table creation, game type and round
 * choice, share codes, dismissal votes, end-of-series totals, player IPs, scores, offline-login
 * lookups, player attributes and positions. Outbound records build their bytes in ToArray and
 * inbound ones parse a payload in Init. Each record writes or reads its fields in declaration
 * order, so the byte layout follows the field list. The server IDs are the values
 * CmdFrame.MDM_GF_GAME_Handler matches to raise its named events. Per-seat arrays are read with a
 * fixed length of four.
 */
using System;
using OGDF.NET;

public partial class CmdBaofang
{
    //单局及解散
    public const int SUB_GR_USER_HOST_SIT_REQ = 105;//创建桌子

    /// <summary>
    /// Sub-command IDs the client sends, numbered apart from the 121–130 block the server sends
    /// back.
    /// </summary>
    public const int SUB_C_GET_GAME_INFORMATION = 8;			//客户端消息获取游戏信息
    public const int SUB_C_GET_SHARE_SERVERID = 9;              //获取分享码
    public const int SUB_C_APPLY_DISMISSION_GAME = 12;		    //申请解散游戏
    public const int SUB_C_APPLY_DISMISSION_RESULT = 13;		//申请解散游戏结果
    public const int SUB_C_GAME_TYPE = 6;	//发送游戏类型
    public const int SUB_C_SEND_PLAYER_POSITION = 10;			//获取玩家的方向
    //服务器命令结构
    public const int SUB_S_ALL_GAME_ROUNDS_END = 121;			//游戏局数结束

    /// <summary>
    /// Server-sent sub-command IDs; CmdFrame.MDM_GF_GAME_Handler matches each one and forwards the
    /// raw bytes to an event named by string.
    /// </summary>
    public const int SUB_S_GAME_INFO = 122;					//获取游戏类型
    public const int SUB_S_SHARE_SERVER_ID = 123;			   //获取分享码
    public const int SUB_S_APPLY_DISMISSION = 125;			//接受解散游戏
    public const int SUB_S_APPLY_DISMISSION_REPLY = 126;		//回复解散游戏
    public const int SUB_S_APPLY_DISMISSION_RESULT = 127;	//解散游戏的结果
    public const int SUB_S_RESEND_USER_CARD = 128;			//重新发牌
    public const int SUB_S_SEND_USER_IPS = 129;				//提示相同IP用户
    public const int SUB_S_SEND_USER_SCORE = 130;			//发送分数
    /// <summary>
    /// Out of numeric order between 123 and 125; MDM_GF_GAME_Handler raises
    /// "Game_Event_Get_User_Location" for it instead of an MDM_GF_GAME_ name.
    /// </summary>
    public const int SUB_S_PLAYER_POSITION = 124;				//获取玩家的方向

    //线下代开登陆大厅
    public const int SUB_GP_USER_OGGLINE_INFO_REQ = 151;			//玩家线下代开登陆
    public const int SUB_GP_USER_OGGLINE_INFO_ACK = 152;			//玩家线下代开登陆

    public const int SUB_GR_USER_GET_PLAYER_ATTR_REQ = 106;     //获取玩家属性请求
    public const int SUB_GR_USER_GET_PLAYER_ATTR_ACK = 135;     //获取玩家属性回复
 
   
 

    //创建桌子（Game-Server）
    public class CMD_GR_TableHostSitReq : StructBase
    {
        public UInt16 wTableID;				//桌子桌子
        public UInt16 wChairID;				//椅子位置
        public byte cbPassLen;				//密码长度
        public byte cbRoundNumber;  //局数
        public byte cbPiao;			//玩家是否飘                  
        /// <summary>
        /// cbArrayLen is a 4-byte Int32 count, and it decides how many dwGameInfoArray entries
        /// ToArray writes.
        /// </summary>
        public Int32 cbArrayLen;			//数组个数
        public UInt32[] dwGameInfoArray;		//GameInfo

        public CMD_GR_TableHostSitReq()
            : base()
        {
        }

        static public new int Size
        {
            get
            {
                // The fixed fields; ToArray adds 4 bytes per dwGameInfoArray entry after them.
                return 2 + 2 + 1 + 1 + 1 + 4;
            }
        }

        //转换数据成其他格式
        public override byte[] ToArray()
        {
            WriteWord(wTableID);
            WriteWord(wChairID);
            WriteByte(cbPassLen);
            WriteByte(cbRoundNumber);
            WriteByte(cbPiao);
            WriteINT(cbArrayLen);

            // A zero or negative count writes only the 11 fixed bytes; with cbArrayLen 3 the
            // output grows to 11 + 3 × 4 = 23 bytes. dwGameInfoArray must hold at least cbArrayLen
            // entries, or the loop throws IndexOutOfRangeException, or NullReferenceException if
            // it is null.
            if (cbArrayLen > 0)
            {
                for (int i = 0; i < cbArrayLen; i++)
                    WriteDWord(dwGameInfoArray[i]);
            }

            return base.ToArray();
        }

    }



    //请求回复(Client)
    public class CMD_C_ApplyDissmissionReply : StructBase
    {
        public bool bAgree;				//同意解散


        public CMD_C_ApplyDissmissionReply()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                return 1;
            }
        }
        public override byte[] ToArray()
        {
            WriteBoolean(bAgree);
            return base.ToArray();
        }

    }
    
   
    public class CMD_C_GameType : StructBase
    {
        public int iStartType;				//游戏类型确定
        public byte cbRoundNumer;  //游戏局数
        public CMD_C_GameType()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // The 4-byte iStartType goes first, then the 1-byte round count, in that order in
                // ToArray.
                return 4 + 1;
            }
        }
        public override byte[] ToArray()
        {
            WriteINT(iStartType);
            WriteByte(cbRoundNumer);
            return base.ToArray();
        }

    }
    //游戏内容输出
    //游戏局数结束
    public class CMD_S_AllGameRoundsEnd : StructBase
    {

        public Int64[] lGameScore;	                        //总积分
        public UInt32[] dwHuCount;			                 //胡牌次数
        public UInt32[] dwFangPaoCount;		                     //放炮次数
        public UInt32[] dwMingGangCount;		                 //总杠数
		public UInt32[] dwAnGangCount;				             //暗杠次数
        public CMD_S_AllGameRoundsEnd()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // 96 = 4 scores × 8 bytes + 4 counter arrays × 4 seats × 4 bytes, that is 32 + 64.
                return 96;
            }
        }
        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            // The read order must match the sender's layout: lGameScore first, then dwHuCount,
            // dwFangPaoCount, dwMingGangCount and dwAnGangCount, four seats each.
            lGameScore = ReadLongLongs(4);
            dwHuCount = ReadDwords(4);
            dwFangPaoCount = ReadDwords(4);
            dwMingGangCount = ReadDwords(4);
            dwAnGangCount = ReadDwords(4);
        }
    }
    
    //游戏内容输出
    //游戏类型输出
    public class CMD_S_GameInfo : StructBase
    {
        public byte cbTotalRound;				//圈数
        public byte cbCurrentRound;			//游戏局数
        public byte[] cbWinRound;				//局数信息
        public byte cbPiaoCount;                //飘的数量
        public CMD_S_GameInfo()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // Two single-byte round fields, 4 bytes of cbWinRound and 1 byte of cbPiaoCount
                // give 7 bytes.
                return 2 + 4 + 1;
            }
        }
        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            cbTotalRound = ReadByte();
            cbCurrentRound = ReadByte();
            cbWinRound = ReadBytes(4);    //场中一定是4人开始
            cbPiaoCount = ReadByte();
        }
    }
    //分享码信息
    public class CMD_S_ShareServerID : StructBase
    {
        public UInt32 dwShareServerID;			//分享码
        public CMD_S_ShareServerID()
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
            dwShareServerID = ReadDWord();
        }
    }
    //解散申请
    public class CMD_S_ApplyDissmissionGameReq : StructBase
    {
        public UInt16 wChairID;                   //申请者的ID
        public UInt32 dwLeftTime;                 //剩余的时间
        public bool[] bAgreeDismission;			    //同意解散
        public CMD_S_ApplyDissmissionGameReq()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // The 2-byte chair, the 4-byte time left and four one-byte agree flags give 10
                // bytes.
                return 2 + 4 + 4;
            }
        }
        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            wChairID = ReadWord();
            dwLeftTime = ReadDWord();
            bAgreeDismission = ReadBooleans(4);
        }
    }
    //解散回复
    public class CMD_S_ApplyDissmissionGameReply : StructBase
    {
        public UInt16 wChairID;				//用户标识
        public bool bAgree;				//同意解散

        public CMD_S_ApplyDissmissionGameReply()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // A 2-byte chair ID plus a 1-byte agree flag.
                return 3;
            }
        }
        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            wChairID = ReadWord();
            bAgree = ReadBoolean();
        }
    }
    //解散结果
    public class CMD_S_ApplyDissmissionGameResult : StructBase
    {
        public bool bAgree;				//同意解散
        public CMD_S_ApplyDissmissionGameResult()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                return 1;
            }
        }
        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            bAgree = ReadBoolean();
        }
    }
    //玩家IP地址
    public class CMD_S_PLAYER_IP : StructBase
    {
        public UInt32[] dwIP;  //玩家IP

        public CMD_S_PLAYER_IP()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // Four 4-byte IP values, one per seat, 16 bytes in all.
                return 16;
            }
        }
        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            dwIP = ReadDwords(4);
        }
    }
    //玩家总的积分
    public class CMD_S_PlayerScore : StructBase
    {
        public Int64[] lTotalScore;				//总的积分
        public Int64[] lScore;					//每一局的积分
        public CMD_S_PlayerScore()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // 2 arrays × 4 seats × 8 bytes = 64; lTotalScore is read before lScore.
                return 64;
            }
        }
        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            lTotalScore = ReadLongLongs(4);
            lScore = ReadLongLongs(4);
        }
    }

    //线下代开房卡
    public class CMD_GP_OfflineUser : StructBase
    {
        public UInt32 dwUserID;			//用户ID

        public CMD_GP_OfflineUser()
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
        //转换数据成其他格式
        public override byte[] ToArray()
        {
            WriteDWord(dwUserID);
            return base.ToArray();
        }

    }

    //线下代开登录大厅
    public class CMD_GP_OfflineUser_Ack : StructBase
    {
       public bool bOffline;        //是否是线下
       public UInt32 dwShareServerID;  //分享码
        public CMD_GP_OfflineUser_Ack()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                // A 1-byte bool followed by the 4-byte share code.
                return 1 + 4;
            }
        }

        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            bOffline = ReadBoolean(); 
            dwShareServerID = ReadDWord();
        }
    }

    //获取玩家属性
    public class CMD_GR_GetUserAttr : StructBase
    {
        public UInt32 dwAttrID;        //属性ID

        public CMD_GR_GetUserAttr()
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
        //转换数据成其他格式
        public override byte[] ToArray()
        {
            WriteDWord(dwAttrID);
            return base.ToArray();
        }
    }

    //玩家属性的回应
    public class CMD_GR_PlayerAttribute : StructBase
    {
        public UInt32 dwAttrID;        //属性ID
        /// <summary>
        /// dwAttrValue is a signed 64-bit value: Init reads it with ReadLongLong and Size counts 8
        /// bytes for it, 4 + 8 = 12 bytes in all, while ToArray writes it with WriteScore.
        /// </summary>
        public Int64 dwAttrValue;           //属性值
        public CMD_GR_PlayerAttribute()
            : base()
        {
        }
        static public new int Size
        {
            get
            {
                return 4 + 8;
            }
        }

        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            dwAttrID = ReadDWord();
            dwAttrValue = ReadLongLong();
        }
        //转换数据成其他格式
        public override byte[] ToArray()
        {
            WriteDWord(dwAttrID);   
            WriteScore(dwAttrValue);

            return base.ToArray();
        }
    }

    /// <summary>
    /// An 8-byte position made of two floats; CMD_S_Position parses four of these back to back.
    /// </summary>
    public class CPosition : StructBase
    {
        public float fX;        //X方向的位置
        public float fY;        //Y方向的位置
        
        static public new int Size
        {
            get
            {
                // sizeof(float) is 4, so the record is 8 bytes.
                return sizeof(float) * 2;
            }
        }

        public CPosition()
            : base()
        {
        }

        //转换数据成其他格式
        public override byte[] ToArray()
        {
            WriteFloat(fX);
            WriteFloat(fY);
            return base.ToArray();
        }

        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            base.Init(data);
            fX=ReadFloat();
            fY = ReadFloat();
        }
    }

    /// <summary>
    /// The outbound counterpart, with the same 8-byte float-pair layout as CPosition, but it only
    /// serializes.
    /// </summary>
    public class CMD_C_Position : StructBase
    {
        public float fx;
        public float fy;
        static public new int Size
        {
            get
            {
                return sizeof(float) * 2;
            }
        }

        public CMD_C_Position()
            : base()
        {
        }

        //转换数据成其他格式
        public override byte[] ToArray()
        {
            WriteFloat(fx);
            WriteFloat(fy);
            return base.ToArray();
        }
    }

    /************************** Server 相关 ****/
    public class CMD_S_Position : StructBase
    {
        /// <summary>
        /// Fixed at four slots; each element stays null until Init fills it.
        /// </summary>
        public CPosition[] cpPosition = new CPosition[4];

        public CMD_S_Position()
            : base()
        {
        }

        static public new int Size
        {
            get
            {
                // 4 × 8 = 32 bytes.
                return 4 * CPosition.Size;
            }
        }

        //初始化从字节数组到结构(Server通知客户端状态场景)
        public override void Init(byte[] data)
        {
            // The loop reads through the base reader, so base.Init has to run on data first.
            base.Init(data);

            // Each pass takes the next CPosition.Size (8) bytes from this struct's reader and
            // parses them into a new CPosition, so slot i comes from the i-th 8-byte chunk.
            for (int i = 0; i < cpPosition.Length; ++i)
            {
                cpPosition[i] = new CPosition();
                cpPosition[i].Init(ReadBytes(CPosition.Size));
            }
        }
    }      
}
