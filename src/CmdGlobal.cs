/// <summary>
/// User-state codes, mahjong game-phase codes, game genre flags and gender codes shared across the
/// client.
/// </summary>
class CmdGlobal
{
    //用户状态
    public const int US_NULL = 0x00;				//没有状态
    /// <summary>
    /// User states are consecutive values 0–6, not bit flags, so a state field holds exactly one of
    /// them.
    /// </summary>
    public const int US_FREE = 0x01;				//站立状态
    public const int US_SIT = 0x02;				//坐下状态
    public const int US_READY = 0x03;				//同意状态
    public const int US_LOOKON = 0x04;				//旁观状态
    public const int US_PLAY = 0x05;				//游戏状态
    public const int US_OFFLINE = 0x06;				//断线状态

    //游戏状态(和AppDef定义的同步)
    public const int GS_MJ_FREE = 0;                             //空闲状态
    public const int GS_MJ_PLAY = 101;                           //游戏状态


    /// <summary>
    /// Phases 102–104 and 108 follow GS_MJ_PLAY at 101; CmdFrame.GS_PLAYING uses 100 for its
    /// playing state.
    /// </summary>
    public const int GS_MJ_QUE_DING_PAI_DUN = 102;              //缺定排墩阶
    public const int GS_MJ_XUAN_SAN_ZHANG = 103;                     //玩家选三张
    public const int GS_MJ_QUE_DING_HUAN_JIA = 104;             //缺定换家阶段
    public const int GS_AREADY_HU = 108;						    //已经胡牌

    //游戏类型定义
    public const int GAME_GENRE_INVALID = 0x0000;			//无效类型
    /// <summary>
    /// The same bit values as CMD's GAME_GENRE constants, plus 0 for an invalid genre; CMD also
    /// defines 0x0040 for private rooms.
    /// </summary>
    public const int GAME_GENRE_SCORE = 0x0001;			//点值类型
    public const int GAME_GENRE_GOLD = 0x0002;			//金币类型
    public const int GAME_GENRE_MATCH = 0x0004;			//比赛类型
    public const int GAME_GENRE_EDUCATE = 0x0008;			//训练类型
    public const int GAME_GENRE_MATCH_T = 0x0010;			//定时赛

    /***********************************************************************************************************/
    public const int GENDER_NULL = 0;              //保密用户
    public const int GENDER_BOY = 0;              //男性用户
    public const int GENDER_GIRL = 1;              //女性用户
}
