/*
 * Shared protocol constants for the client: packet limits, 0xffff sentinel IDs, gender codes,
 * game-genre bit flags, terminal and connection types, and numbered prop kinds. It also holds a
 * list of every prop kind and that list's length.
 */
using System;

class CMD
{
    public const int PACKET_MAX_SIZE = 8192;     //协议包最大尺寸值

    public const int VER_SOCKET = 65;                   //socket 版本号
    /// <summary>
    /// 0xffff is 65535, the largest value a 16-bit word, chair or table field can hold.
    /// </summary>
    public const int INVALID_WORD = 0xffff;    //无效word类型值
    public const int INVALID_CHAIR = 0xffff;   //无效椅子号
    public const int INVALID_TABLE = 0xffff;    //无效桌子号

    public const int SOUND_LEN = 32;                    //表情长度
    /// <summary>
    /// Two other fields are sized from this value: the chat struct's message buffer is 128 bytes,
    /// and the system message's content is 128 × 8 = 1024 bytes.
    /// </summary>
    public const int MAX_CHAT_LEN = 128;             //最大聊天长度
    
    public const int GENDER_NULL = 0;            //保密用户
    public const int GENDER_BOY = 1;              //男性用户
    public const int GENDER_GIRL = 2;              //女性用户

    /// <summary>
    /// Each genre value is a single bit, so genres can be combined with | and tested with &amp;.
    /// </summary>
    public const int GAME_GENRE_SCORE = 0x0001;		//点值类型
    public const int GAME_GENRE_GOLD = 0x0002;		//金币类型
    public const int GAME_GENRE_MATCH = 0x0004;		//比赛类型
    public const int GAME_GENRE_EDUCATE = 0x0008;		//训练类型
    public const int GAME_GENRE_MATCH_T = 0x0010;		//定时赛
    public const int GAME_GENRE_PRIVATE_ROOM = 0x0040;		//私人房

    /**************************************************************/
    public const int GP_CT_PC = 0;			//终端标识-计算机
    public const int GP_CT_MOBILE = 1;			//终端标识-移动

    //连接类型.(如无特殊说明，用户登录允许这些类型)
    public const int GP_CST_PC_WINDOWS = 0;			//计算机-Windows平台
    public const int GP_CST_MOBILE_NOKIA = 1;			//移动-诺基亚手机
    public const int GP_CST_MOBILE_SE = 2;			//移动-索爱手机
    public const int GP_CST_MOBILE_MOTOLOLA = 3;			//移动-摩托罗拉手机  //暂不支持(SDK未内置到游戏大厅)

    /// <summary>
    /// Prop kinds run from 0 to 14 with no gaps, so each value is also its position in
    /// g_PropTypeList.
    /// </summary>
    public const int PROP_DOUBLE = 0;    //双倍积分卡
    public const int PROP_FOURDOLD = 1;    //四倍积分卡
    public const int PROP_NEGAGIVE = 2;    //负积分免除卡
    public const int PROP_FLEE = 3;    //逃跑卡
    public const int PROP_BUGLE = 4;    //小喇叭道具
    public const int PROP_KICK = 5;    //踢人道具
    public const int PROP_SHIELD = 6;    //防踢道具
    public const int PROP_MEMBER_1 = 7;    //会员道具1天
    public const int PROP_MEMBER_2 = 8;    //会员道具1月
    public const int PROP_MEMBER_3 = 9;    //会员道具1年
    public const int PROP_MEMBER_4 = 10;    //会员道具1天
    public const int PROP_MEMBER_5 = 11;    //会员道具1月
    public const int PROP_MEMBER_6 = 12;    //会员道具1年
    public const int PROP_MEMBER_7 = 13;    //会员道具1年
    public const int PROP_MEMBER_8 = 14;    //会员道具1年

    //宏定义
    public const int MAX_CHAIR			= 300						;					//最大椅子数
    public const int MAX_CHAIR_NORMAL   = 8;

    //每项数量
    public static Int32[] g_PropTypeList = { 
       
        PROP_DOUBLE, PROP_FOURDOLD, PROP_NEGAGIVE, PROP_FLEE, PROP_BUGLE,
        PROP_KICK, PROP_SHIELD, PROP_MEMBER_1, PROP_MEMBER_2, PROP_MEMBER_3,
        PROP_MEMBER_4, PROP_MEMBER_5, PROP_MEMBER_6, PROP_MEMBER_7, PROP_MEMBER_8
    };
    /// <summary>
    /// Static initializers run in textual order, so g_PropTypeList is already filled here and the
    /// count is 15. Both fields are mutable statics, so replacing the list later does not update
    /// this count.
    /// </summary>
    public static Int32 PROPERTY_COUNT = g_PropTypeList.Length;
}
