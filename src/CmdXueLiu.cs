/*
 * Defines the byte layouts of a mahjong game's network messages, along with integer message codes
 * and action-flag bytes. Incoming server structures (CMD_S_*) decode a received buffer in Init.
 * Each Init hands the buffer to StructBase.Init and then reads fields one after another, so the
 * order and width of those reads is the wire layout. Outgoing client structures (CMD_C_*) override
 * ToArray instead: they write their fields and then return the base result. Nested records such as
 * weave items and hu-card entries are decoded by slicing ReadBytes(Size) and passing each slice to
 * a fresh instance's Init. Per-seat arrays are four entries long throughout.
 */
using System;
using UnityEngine;
using OGDF.NET;


public class CmdXueLiu
{
    public const int START_N_PIAO = 0;
    public const int START_PIAO_1 = 1;
    public const int START_PIAO_2 = 2;
    public const int START_PIAO_3 = 3;

    public const int ROUND_3 = 3;
    public const int ROUND_6 = 6;
    public const int ROUND_4 = 4;
    public const int ROUND_8 = 8;

    /// <summary>
    /// Server message codes. They are not contiguous: 105 and 118 to 120 are not assigned in this
    /// list. A received code therefore has to be matched exactly; a range check cannot stand in for
    /// it.
    /// </summary>
    public const int SUB_S_GAME_START = 100;
    public const int SUB_S_OUT_CARD = 101;
    public const int SUB_S_SEND_CARD = 102;
    public const int SUB_S_OPERATE_NOTIFY = 103;
    public const int SUB_S_OPERATE_RESULT = 104;
    public const int SUB_S_GAME_END = 106;
    public const int SUB_S_NOTIFY_USER_HU = 107;
    public const int SUB_S_TRUSTEE = 108;
    public const int SUB_S_HUAN_SAN_ZHANG = 109;
    public const int SUB_S_HUAN_SAN_ZHANG_RESULT = 110;
    public const int SUB_S_QUE_DING_PAI_DUN = 111;
    public const int SUB_S_QUE_DING_HUAN_JIA = 112;
    public const int SUB_S_GAME_TYPE = 113;
    public const int SUB_S_DING_RULE = 114;
    public const int SUB_S_BANKER = 115;
    public const int SUB_S_CARD_EXCHANGER = 116;
    public const int SUB_S_CARD_EXCHANGE_RESULT = 117;
    public const int SUB_S_ALL_GAME_ROUNDS_END = 121;

    /// <summary>
    /// A request/acknowledge pair kept in its own band, 151 and 152, apart from the 100-series
    /// server codes.
    /// </summary>
    public const int SUB_GP_USER_OGGLINE_INFO_REQ = 151;
    public const int SUB_GP_USER_OGGLINE_INFO_ACK = 152;

    /// <summary>
    /// Client message codes are small values in a separate band from the 100-series server codes.
    /// </summary>
    public const int SUB_C_OUT_CARD = 1;
    public const int SUB_C_OPERATE_CARD = 2;
    public const int SUB_C_TRUSTEE = 4;
    public const int SUB_C_HUAN_SAN_ZHANG = 5;

    /// <summary>
    /// Each flag sets a single, distinct bit, so flags can be combined in one mask byte and tested
    /// with &amp;. For example, WIK_PENG | WIK_GANG = 0x08 | 0x20 = 0x28 carries both. WIK_NULL
    /// sets no bit at all.
    /// </summary>
    public const byte WIK_PENG = 0x08;          //碰牌
    public const byte WIK_GANG = 0x20;          //杠牌
    public const byte WIK_NULL = 0x00;          //没有限制
    public const byte WIK_CHI_HU = 0x40;        //吃胡类型

    /// <summary>
    /// HuCardOrder in CMD_S_StatusPlay is sized MAX_HU_CARD_COUNT * 4, which is 800 entries.
    /// Raising this value enlarges that array, and with it the number of bytes every status-play
    /// decode reads.
    /// </summary>
    public const int MAX_HU_CARD_COUNT = 200;

    /// <summary>
    /// A five-byte weave record. Size is static and declared with new, so it hides StructBase.Size
    /// rather than overriding it. It must be reached through the type name, as CMD_WeaveItem.Size,
    /// to get 5.
    /// </summary>
    public class CMD_WeaveItem : StructBase
    {
        public byte cbWeaveKind;                    //组合类型
        public byte cbCenterCard;                   //中心扑克
        public bool cbPublicCard;                   //公开标志
        public UInt16 wProvideUser;                  //供应用户
        public new static int Size
        {
            // Three one-byte fields (kind, center card, public flag) plus a two-byte provider word
            // gives 5.
            get { return 1 * 3 + 2; }
        }
        /// <summary>
        /// base.Init must run first so the following reads start at the beginning of data. Swapping
        /// any two reads would shift every later field by that field's width.
        /// </summary>
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.cbWeaveKind = ReadByte();
            this.cbCenterCard = ReadByte();
            this.cbPublicCard = ReadBoolean();
            this.wProvideUser = ReadWord();
        }
    }

    /// <summary>
    /// A three-byte entry: a two-byte provider word followed by the card byte. CMD_S_StatusPlay
    /// logs only entries whose cbChiHuCard is non-zero.
    /// </summary>
    public class CMD_HuCardOrderInfo : StructBase
    {
        public UInt16 wProvider;                  //供应用户
        public byte cbChiHuCard;                    //胡的那张牌
        public new static int Size
        {
            get { return 1 + 2; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wProvider = ReadWord();
            this.cbChiHuCard = ReadByte();
        }
    }

    /// <summary>
    /// Decodes 17 bytes: 8 cell score + 2 banker + 4 trustee + 1 hide flag + 2 server type.
    /// </summary>
    public class CMD_S_StatusFree : StructBase
    {
        //游戏属性
        public Int64 lCellScore;                    //基础积分

        //状态变量
        public UInt16 wBankerUser;                   //庄家用户
        //托管标记
        public byte[] bTrustee;                     //是否托管
        public byte cbHideUserInfo;

        public UInt16 wServerType;
        public new static int Size
        {
            get { return 8 + 2 + 4 * 1 + 1 + 2; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.lCellScore = ReadLongLong();
            this.wBankerUser = ReadWord();
            // Trustee flags are kept as raw bytes, one per seat. In C# a byte cannot be used as a
            // bool, so callers must compare each entry with zero.
            this.bTrustee = ReadBytes(4);
            this.cbHideUserInfo = ReadByte();
            this.wServerType = ReadWord();
        }
    }

    /// <summary>
    /// The largest snapshot in this file. It carries scores, turn state, discards, hand, weaves,
    /// gang and hu totals, the hu-order ledger and the exchanged cards, all read in one fixed
    /// sequence.
    /// </summary>
    public class CMD_S_StatusPlay : StructBase
    {
        //游戏变量
        public Int64 lCellScore;                    //单元积分
        public UInt16 wSiceCount;                   //骰子点数
        public UInt16 wBankerUser;                   //庄家用户
        public UInt16 wCurrentUser;                  //当前用户
        public byte cbActionCard;                   //动作扑克
        public byte cbActionMask;                   //动作掩码
        public byte cbLeftCardCount;                 //剩余数目
        public bool bHaveHu;                    //是否有人胡牌

        //状态变量
        public byte cbSendCardData;                 //发送扑克
        public UInt16 cbSendCardUser;               //发牌玩家
        public byte[] bTrustee;                     //是否托管
        public UInt16 wOutCardUser;                 //上次用户
        public byte cbOutCardData;                  //出牌扑克

        /// <summary>
        /// Both discard sets pair a four-entry count array with a flat 220-byte (55 × 4) card
        /// array. Init reads the displayed set before the plain set.
        /// </summary>
        public byte[] cbDisplayDiscardCount;                //出牌数目
        public byte[] cbDisplayDiscardCard;                //出牌记录
        public byte[] cbDiscardCount;                       //出牌数目
        public byte[] cbDiscardCard;                       //出牌记录

        //扑克数据
        public byte cbCardCount;                    //扑克数目
        /// <summary>
        /// Init always reads exactly 14 bytes here, whatever cbCardCount holds; the count is kept
        /// as a separate value.
        /// </summary>
        public byte[] cbCardData; //扑克列表

        //组合扑克
        public byte[] cbWeaveCount;     //组合数目
        //组合扑克
        public CMD_WeaveItem[] WeaveItemArray = new CMD_WeaveItem[16];

        //杠分数汇总
        public int[] wUserGandCountMing;         //杠分数汇总明
        /// <summary>
        /// These totals are read with ReadINTs, while CMD_S_NotifyUserHu carries similarly named
        /// per-seat values as UInt16. The widths differ between the two messages.
        /// </summary>
        public int[] wUserGandCountAn;           //杠分数汇总暗
        //胡的数目汇总
        public int[] wUserHuCount;               //可胡次数

        public byte cbHideUserInfo;
        public UInt16 wServerType;

        //扑克数据
        public CMD_HuCardOrderInfo[] HuCardOrder = new CMD_HuCardOrderInfo[MAX_HU_CARD_COUNT * 4];       //胡牌扑克顺序账
        //换牌数据
        public byte[] cbExchangeOutCard;
        public byte[] cbExchangeInCard;
        public new static int Size
        {
            get { return 269 + CMD_WeaveItem.Size * 16 + 4 * 4 + 4 * 4 + 4 * 4 + 1 + 2 + 3 + 3; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.lCellScore = ReadLongLong();
            this.wSiceCount = ReadWord();
            this.wBankerUser = ReadWord();
            this.wCurrentUser = ReadWord();
            this.cbActionCard = ReadByte();
            this.cbActionMask = ReadByte();
            this.cbLeftCardCount = ReadByte();
            this.bHaveHu = ReadBoolean();

            this.cbSendCardData = ReadByte();
            this.cbSendCardUser = ReadWord();
            this.bTrustee = ReadBytes(4);
            this.wOutCardUser = ReadWord();
            this.cbOutCardData = ReadByte();

            this.cbDisplayDiscardCount = ReadBytes(4);
            this.cbDisplayDiscardCard = ReadBytes(55 * 4);
            this.cbDiscardCount = ReadBytes(4);
            this.cbDiscardCard = ReadBytes(55 * 4);
            this.cbCardCount = ReadByte();
            this.cbCardData = ReadBytes(14);
            this.cbWeaveCount = ReadBytes(4);

            // The field initializer leaves the 16 slots null, so elements exist only after Init
            // runs. Each pass slices five bytes, for 80 bytes in all.
            for (int i = 0; i < WeaveItemArray.Length; i++)
            {
                WeaveItemArray[i] = new CmdXueLiu.CMD_WeaveItem();
                WeaveItemArray[i].Init(ReadBytes(CmdXueLiu.CMD_WeaveItem.Size));
            }
            // Three four-entry int arrays follow the weave items, in the order exposed-gang,
            // concealed-gang, then hu counts.
            this.wUserGandCountMing = ReadINTs(4);
            this.wUserGandCountAn = ReadINTs(4);
            this.wUserHuCount = ReadINTs(4);

            this.cbHideUserInfo = ReadByte();
            this.wServerType = ReadWord();

            // Logs all four hu counts after they are read. The logging has no effect on the parse
            // position.
            for (int i = 0; i < 4; i++)
            {
                Log.Debug(" *** wUserHuCount[" + i + "] = " + wUserHuCount[i]);
            }
            // Every one of the 800 entries is decoded from a three-byte slice, 2400 bytes in all,
            // even when most are empty. Only entries whose card byte is non-zero are logged.
            for (int i = 0; i < HuCardOrder.Length; i++)
            {
                HuCardOrder[i] = new CmdXueLiu.CMD_HuCardOrderInfo();
                HuCardOrder[i].Init(ReadBytes(CmdXueLiu.CMD_HuCardOrderInfo.Size));
                if (HuCardOrder[i].cbChiHuCard != 0)
                {
                    Log.Debug("i = " + i + "  card = " + HuCardOrder[i].cbChiHuCard + "  pro = " + HuCardOrder[i].wProvider);
                }
            }

            // The outgoing and incoming exchange cards, three bytes each, come after the whole
            // hu-order ledger, so they are read last.
            this.cbExchangeOutCard = ReadBytes(3);
            this.cbExchangeInCard = ReadBytes(3);
        }
    }

    /// <summary>
    /// Decodes 21 bytes: 4 trustee + 8 cell score + 1 timer + 2 × 4 words. It puts the trustee
    /// bytes first, whereas CMD_S_QueDingPaiDun carries the same kinds of fields with trustee last.
    /// The two layouts cannot share one read sequence.
    /// </summary>
    public class CMD_S_StatusQueDingPaiDun : StructBase
    {
        //游戏变量
        public byte[] bTrustee;                     //是否托管
        public Int64 lCellScore;                    //单元积分	
        public byte cbQueDingPaiDunTime;             //定缺时间
        public UInt16 wZhuangDongCount;              //砸东次数
        public UInt16 wSiceCount;                    //骰子点数
        public UInt16 wBankerUser;                   //庄家用户
        public UInt16 wCurrentUser;                  //当前用户
        public byte cbHideUserInfo;

        public new static int Size
        {
            get { return 4 * 1 + 8 + 1 + 2 * 4;}
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.bTrustee = ReadBytes(4);
            this.lCellScore = ReadLongLong();
            this.cbQueDingPaiDunTime = ReadByte();
            this.wZhuangDongCount = ReadWord();
            this.wSiceCount = ReadWord();
            this.wBankerUser = ReadWord();
            this.wCurrentUser = ReadWord();
        }
    }

    /// <summary>
    /// Decodes 43 bytes: 4 + 8 + 6 + 1 + 1 + 14 + 1 + 1 + 4 + 3. Four of those bytes are the
    /// exchange flags read through ReadBooleans.
    /// </summary>
    public class CMD_S_StatusXuanSanZhang : StructBase
    {
        //游戏变量
        public byte[] bTrustee;                     //是否托管
        public Int64 lCellScore;                    //单元积分
        public UInt16 wBankerUser;                   //庄家用户
        public UInt16 wCurrentUser;                  //当前用户
        public UInt16 wSiceCount;                    //骰子点数
        public byte cbLeftCardCount;                  //剩余数目

        public byte cbCardCount;                    //扑克数目
        public byte[] cbCardData;
        public byte cbSendCardData;
        public byte cbHideUserInfo;

        public bool[] bHaveExchangeCard;
        public byte[] cbExchangeOutCard;

        public new static int Size
        {
            get { return 4 * 1 + 8 + 2 * 3 + 1 + 1 + 14 + 1 + 1 + 4 + 3; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.bTrustee = ReadBytes(4);
            this.lCellScore = ReadLongLong();
            this.wBankerUser = ReadWord();
            this.wCurrentUser = ReadWord();
            this.wSiceCount = ReadWord();
            this.cbLeftCardCount = ReadByte();

            this.cbCardCount = ReadByte();
            this.cbCardData = ReadBytes(14);
            this.cbSendCardData = ReadByte();
            this.cbHideUserInfo = ReadByte();

            // The four per-seat exchange flags are bools here, and the three outgoing cards follow
            // them as raw bytes.
            this.bHaveExchangeCard = ReadBooleans(4);
            this.cbExchangeOutCard = ReadBytes(3);
        }
    }

    /// <summary>
    /// Decodes 44 bytes: 4 + 2 × 2 + 1 + 2 + 8 + 2 × 2 + 1 + 1 + 14 + 1 + 1 + 3. Unlike the other
    /// status structures, trustee flags are read here as bools rather than bytes.
    /// </summary>
    public class CMD_S_StatusQueDingHuanJia : StructBase
    {
        //游戏变量
        public bool[] bTrustee;                     //是否托管
        public UInt16 wSiceCount;                    //骰子点数
        /// <summary>
        /// A second dice word, read straight after wSiceCount and before the timer byte.
        /// </summary>
        public UInt16 wFirstSiceCount;               //第一次骰子点数
        public byte cbQueDingHuanJiaTime;            //定缺换牌时间
        public UInt16 wZhuangDongCount;              //砸东次数
        public Int64 lCellScore;                    //单元积分
        public UInt16 wBankerUser;                   //庄家用户
        public UInt16 wCurrentUser;                  //当前用户
        public byte cbLeftCardCount;                 //剩余数目

        public byte cbCardCount;                    //扑克数目
        public byte[] cbCardData;
        public byte cbSendCardData;
        public byte cbHideUserInfo;

        public byte[] cbExchangeOutCard;
        public new static int Size
        {
            get { return 4 * 1 + 2 * 2 + 1 + 2 + 8 + 2 * 2 + 1 + 1 + 14 + 1 + 1 + 3; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.bTrustee = ReadBooleans(4);
            this.wSiceCount = ReadWord();
            this.wFirstSiceCount = ReadWord();
            this.cbQueDingHuanJiaTime = ReadByte();
            this.wZhuangDongCount = ReadWord();
            this.lCellScore = ReadLongLong();
            this.wBankerUser = ReadWord();
            this.wCurrentUser = ReadWord();
            this.cbLeftCardCount = ReadByte();

            this.cbCardCount = ReadByte();
            this.cbCardData = ReadBytes(14);
            this.cbSendCardData = ReadByte();
            this.cbHideUserInfo = ReadByte();

            this.cbExchangeOutCard = ReadBytes(3);
        }
    }

    /// <summary>
    /// Eight bytes: the dice word, then three outgoing cards, then three incoming cards.
    /// </summary>
    public class CMD_S_ExchangeCardResult : StructBase
    {
        public UInt16 wSiceCount;
        public byte[] cbExchangeOutCard;
        public byte[] cbExchangeInCard;

        public new static int Size
        {
            get { return 2 + 3 + 3; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wSiceCount = ReadWord();
            this.cbExchangeOutCard = ReadBytes(3);
            this.cbExchangeInCard = ReadBytes(3);
        }
    }

    //游戏开始
    public class CMD_S_GameStart : StructBase
    {
        /// <summary>
        /// With 8 + 2 + 2 + 1 + 1 + 14 + 4, this message is 32 bytes, and the trustee bytes come
        /// after the 14-card hand.
        /// </summary>
        public Int64 lCellScore;                    //单元积分 
        public UInt16 wBankerUser;                   //庄家用户
        public UInt16 wCurrentUser;                  //当前用户
        public byte cbUserAction;                   //用户动作
        public byte cbActionCard;                   //动作扑克
        public byte[] cbCardData;      //麻将列表

        public byte[] bTrustee;                     //是否托管

        public new static int Size
        {
            get { return 8 + 2 + 2 + 1 + 1 + 1 * 14 + 4; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.lCellScore = ReadLongLong();
            this.wBankerUser = ReadWord();
            this.wCurrentUser = ReadWord();
            this.cbUserAction = ReadByte();
            this.cbActionCard = ReadByte();
            this.cbCardData = ReadBytes(14);
            this.bTrustee = ReadBytes(4);
        }
    }

    //出牌命令
    public class CMD_S_OutCard : StructBase
    {
        /// <summary>
        /// The two-byte seat word precedes the one-byte card, giving Size 3.
        /// </summary>
        public UInt16 wOutCardUser;					//出牌用户
        public byte cbOutCardData;					//出牌麻将
        public new static int Size
        {
            get { return 3; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wOutCardUser = ReadWord();
            this.cbOutCardData = ReadByte();
        }
    }

    //发送麻将
    public class CMD_S_SendCard : StructBase
    {
        /// <summary>
        /// Five bytes in the order card, mask, current seat word, then the gang flag.
        /// </summary>
        public byte cbCardData;						//麻将数据
        public byte cbActionMask;					//动作掩码
        public UInt16 wCurrentUser;					//当前用户
        public bool bIsGang;						//是否杠牌
        public new static int Size
        {
            get { return 5; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.cbCardData = ReadByte();
            this.cbActionMask = ReadByte();
            this.wCurrentUser = ReadWord();
            this.bIsGang = ReadBoolean();
        }
    }

    //操作提示
    public class CMD_S_OperateNotify : StructBase
    {
        /// <summary>
        /// Five bytes. The rob-gang flag is the final byte, after the action card and mask.
        /// </summary>
        public UInt16 wResumeUser;					//还原用户
        public byte cbActionCard;					//动作麻将
        public byte cbActionMask;					//动作掩码
        public bool bRobingGangHU;                   //抢杠胡时，禁止放弃

        public new static int Size
        {
            get { return 5; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wResumeUser = ReadWord();
            this.cbActionCard = ReadByte();
            this.cbActionMask = ReadByte();
            this.bRobingGangHU = ReadBoolean();
        }
    }

    //操作结果
    public class CMD_S_OperateResult : StructBase
    {
        /// <summary>
        /// Six bytes: the operating and providing seat words come before the code and card bytes.
        /// </summary>
        public UInt16 wOperateUser;					//操作用户
        public UInt16 wProvideUser;					//供应用户
        public byte cbOperateCode;					//操作代码
        public byte cbOperateCard;					//操作麻将
        public new static int Size
        {
            get { return 6; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wOperateUser = ReadWord();
            this.wProvideUser = ReadWord();
            this.cbOperateCode = ReadByte();
            this.cbOperateCard = ReadByte();
        }
    }

    //游戏结束
    public class CMD_S_GameEnd : StructBase
    {
        //结束信息
        public UInt16[] wProvideUser;                 //点炮用户
        /// <summary>
        /// Declared without a comment, but Init reads it as four words directly after the provider
        /// words. Moving it would shift every later field.
        /// </summary>
        public UInt16[] wUserChajiao;                
        public Int64[] lGameScore;                     //游戏积分
        public UInt16[] wChiHuKind;                       //胡牌类型
        //扑克信息
        public byte[] cbCardCount;                      //扑克排列
        public byte[] cbCardData;                                //扑克排列
        public byte[] strHuKind;                          //胡型字符串
        public Int64 lTax;                           //游戏税收 
        public bool bIsQuit;                    //是否退出
        public bool bLiuJu;                     //是否流局
        public byte[] cbCardDataSrc;
        public byte[] cbExchangeCard;

        public Int64[] lHuaZhuGameScore;                     //花猪游戏积分
        public Int64[] lDaJiaoGameScore;                     //大叫游戏积分

        public new static int Size
        {
            // The sum is 8 + 8 + 32 + 8 + 4 + 56 + 400 + 8 + 2 + 56 + 12 + 32 + 32 = 658 bytes,
            // and it matches Init read for read. Any field added to Init needs a matching term
            // here.
            get { return 2 * 4 + 2 * 4 + 8 * 4 + 2 * 4 + 1 * 4 + (20 * 2 + 8 * 2) + 4 * 5 * 5 * 4 + 8 + 1 * 2 + (20 * 2 + 8 * 2) + 3 * 4 + 4 * 8 + 4 * 8; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wProvideUser = ReadWords(4);                 //点炮用户
            this.wUserChajiao = ReadWords(4);                
            this.lGameScore = ReadLongLongs(4);                     //游戏积分
            this.wChiHuKind = ReadWords(4);                       //胡牌类型
            this.cbCardCount = ReadBytes(4);                      //扑克排列
            // 20 × 2 + 8 × 2 = 56 bytes of hand data, read as one flat array.
            this.cbCardData = ReadBytes(20 * 2 + 8 * 2);                                //扑克排列
            // 4 × 5 × 5 × 4 = 400 raw bytes. They are not decoded into text here, so turning them
            // into a string is left to whoever uses the field.
            this.strHuKind = ReadBytes(4 * 5 * 5 * 4);                          //胡型字符串
            this.lTax = ReadLongLong();                           //游戏税收 
            this.bIsQuit = ReadBoolean();                    //是否退出
            this.bLiuJu = ReadBoolean();                     //是否流局
            this.cbCardDataSrc = ReadBytes(20 * 2 + 8 * 2);
            // Twelve bytes, matching the 3 × 4 term in Size.
            this.cbExchangeCard = ReadBytes(12);

            // Two more four-entry 8-byte score arrays close the message, 64 bytes in total.
            this.lHuaZhuGameScore = ReadLongLongs(4);                     //游戏积分
            this.lDaJiaoGameScore = ReadLongLongs(4);                     //游戏积分
        }
    }

    //胡牌通知
    public class CMD_S_NotifyUserHu : StructBase
    {
        public byte cbChiHuCard;                    //吃牌扑克	
        /// <summary>
        /// Four per-seat win flags, read as one byte each according to Size.
        /// </summary>
        public bool[] bWinUser;                  //胡牌用户	
        public UInt16[] m_wUserGandCountMing;        //每个玩家的明杠得分
        public UInt16[] m_wUserGandCountAn;          //每个玩家的暗杠得分
        public Int64[] lHuScore;                    //胡牌得分 
        public UInt16 wProvideUser;                  //点炮用户
        public UInt16 wHuUser;                       //胡牌用户
        public byte[] strHuKind;                          //胡型字符串
        public UInt16[] wChiHuKind;              //胡牌类型
        public bool bRobingGangHU;                  //抢杠胡牌

        public new static int Size
        {
            // The terms are 1 card + 4 flags + 16 for the two four-word gang arrays + 32 for the
            // scores + 4 for the two single seat words + 400 + 8 + 1, giving 466 bytes.
            get { return 1 + 1 * 4 + 2 * 8 + 8 * 4 + 2 * 2 + 4 * 5 * 5 * 4 + 2 * 4 + 1; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.cbChiHuCard = ReadByte();                    //吃牌扑克	
            this.bWinUser = ReadBooleans(4);                  //胡牌用户	
            this.m_wUserGandCountMing = ReadWords(4);        //每个玩家的明杠得分
            this.m_wUserGandCountAn = ReadWords(4);          //每个玩家的暗杠得分
            this.lHuScore = ReadLongLongs(4);                    //胡牌得分 
            this.wProvideUser = ReadWord();                  //点炮用户
            this.wHuUser = ReadWord();                       //胡牌用户
            this.strHuKind = ReadBytes(4 * 5 * 5 * 4);                          //胡型字符串
            this.wChiHuKind = ReadWords(4);              //胡牌类型
            this.bRobingGangHU = ReadBoolean();
        }
    }
    //托管
    public class CMD_S_Trustee : StructBase
    {
        /// <summary>
        /// Three bytes: the flag is read before the two-byte chair word.
        /// </summary>
        public bool bTrustee;                       //是否托管
        public UInt16 wChairID;                      //用户ID
        public new static int Size
        {
            get { return 3; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.bTrustee = ReadBoolean();
            this.wChairID = ReadWord();
        }
    }

    //定缺命令
    public class CMD_S_QueDingPaiDun : StructBase
    {
        /// <summary>
        /// Twenty-one bytes: 8 + 3 × 2 + 1 + 2 + 4. Here the trustee bytes come last, the reverse
        /// of CMD_S_StatusQueDingPaiDun.
        /// </summary>
        public Int64 lCellScore;                    //单元积分	
        public UInt16 wBankerUser;                   //庄家用户
        public UInt16 wCurrentUser;                  //当前用户
        public UInt16 wSiceCount;                    //骰子点数
        public byte cbQueDingPaiDunTime;             //定缺时间
        public UInt16 wZhuangDongCount;              //庄砸东家
        public byte[] bTrustee;                     //是否托管

        public new static int Size
        {
            get { return 8 + 3 * 2 + 1 + 2 + 1 * 4; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.lCellScore = ReadLongLong();
            this.wBankerUser = ReadWord();
            this.wCurrentUser = ReadWord();
            this.wSiceCount = ReadWord();
            this.cbQueDingPaiDunTime = ReadByte();
            this.wZhuangDongCount = ReadWord();
            this.bTrustee = ReadBytes(4);
        }
    }

    //定庄
    public class CMD_S_Banker : StructBase
    {
        public UInt16 wBankerUser;                   //庄家用户

        public new static int Size
        {
            get { return 2; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wBankerUser = ReadWord();
        }
    }

    //确定换几 
    public class CMD_S_QueDingHuanJia : StructBase
    {
        /// <summary>
        /// Five bytes: word, byte, word.
        /// </summary>
        public UInt16 wSiceCount;                    //骰子点数
        public byte cbQueDingHuanJiaTime;            //定缺换牌时间
        public UInt16 wZhuangDongCount;              //砸东次数

        public new static int Size
        {
            get { return 5; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wSiceCount = ReadWord();
            this.cbQueDingHuanJiaTime = ReadByte();
            this.wZhuangDongCount = ReadWord();
        }
    }

    public class CMD_S_CardExchanger : StructBase
    {
        public UInt16 wChairID;
        public new static int Size
        {
            get { return 2; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.wChairID = ReadWord();
        }
    }

    //交互换三张
    public class CMD_S_HuanSanZhang : StructBase
    {
        /// <summary>
        /// Thirty-four bytes: 8 + 2 × 3 + 14 + 1 + 1 + 4. Here the 14 card bytes come before
        /// cbCardCount, while the status structures read the count first.
        /// </summary>
        public Int64 lCellScore;                    //单元积分 
        public UInt16 wSiceCount;                    //骰子数目

        //状态变量
        public UInt16 wBankerUser;                    //庄家用户
        public UInt16 wCurrentUser;                   //当前用户

        public byte[] cbCardData;
        public byte cbCardCount;                   //扑克数目

        public byte cbSendCardData;                 //发送扑克

        public byte[] bTrustee;                     //是否托管
        public new static int Size
        {
            get { return 8 + 2 * 3 + 1 * 14 + 1 + 1 + 1 * 4; }
        }
        public override void Init(byte[] data)
        {
            base.Init(data);
            this.lCellScore = ReadLongLong();
            this.wSiceCount = ReadWord();
            this.wBankerUser = ReadWord();
            this.wCurrentUser = ReadWord();
            this.cbCardData = ReadBytes(14);
            this.cbCardCount = ReadByte();
            this.cbSendCardData = ReadByte();
            this.bTrustee = ReadBytes(4);
        }
    }

    //换三张
    public class CMD_C_HuanSanZhang : StructBase
    {
        /// <summary>
        /// The array is allocated with three slots up front. ToArray writes exactly three bytes, so
        /// callers fill these slots rather than replace the array with one of another length.
        /// </summary>
        public byte[] cbCardData = new byte[3];    //扑克列表
        public new static int Size
        {
            get { return 1 * 3; }
        }
        /// <summary>
        /// The field has to be written before base.ToArray is called, because the returned array is
        /// taken from the base after the write.
        /// </summary>
        public override byte[] ToArray()
        {
            this.WriteBytes(this.cbCardData, 3);
            return base.ToArray();
        }
    }

    //出牌命令
    public class CMD_C_OutCard : StructBase
    {
        public byte cbCardData;					//扑克数据
        public new static int Size
        {
            get { return 1; }
        }
        public override byte[] ToArray()
        {
            // The single card byte is the whole payload, matching Size 1.
            this.WriteByte(this.cbCardData);
            return base.ToArray();
        }
    }

    //操作命令
    public class CMD_C_OperateCard : StructBase
    {
        public byte cbOperateCode;					//操作代码
        public byte cbOperateCard;					//操作扑克
        public new static int Size
        {
            get { return 2; }
        }
        public override byte[] ToArray()
        {
            // The code byte goes out before the card byte; the receiver depends on that order.
            this.WriteByte(this.cbOperateCode);
            this.WriteByte(this.cbOperateCard);
            return base.ToArray();
        }
    }

    //托管
    public class CMD_C_Trustee : StructBase
    {
        public bool bTrustee;						//是否托管
        public new static int Size
        {
            get { return 1; }
        }
        public override byte[] ToArray()
        {
            // The flag is the only payload, one byte according to Size.
            this.WriteBoolean(this.bTrustee);
            return base.ToArray();
        }
    }

}
