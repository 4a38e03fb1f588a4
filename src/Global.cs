using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Client-wide settings and state. The game and user states (GS_MJ_*, US_*) are CmdGlobal's.
/// </summary>
class Global : CmdGlobal
{
    public const int GAME_PLAYER = 4;                   //游戏人数
    public const int MAX_WEAVE = 4;                     //每人组合数

    public static string Version = "1";                 //大厅版本, sent as a number
    public static string strVersion = "1.0.0";          //显示版本
    public static int ChannelID = (int)ChannelIDCode.CIC360;
    /// <summary>
    /// The review mode (account form, no diamonds or GPS) is on while the server's
    /// dwServerContral is below ClientContral and ChannelID is CIC360.
    /// </summary>
    public static int ClientContral = 1;
    public static int ServerContral;
    public static bool isActivityTime;
    public static bool isWeChatID = true;               //微信版
    public static bool isAiPayID = false;               //支付宝版
    public static float ConnectOutTime = 10f;           //连接超时(秒)

    public static string LoginIP;
    public static int LoginPort;
    public static string GameRoomIP;
    public static int GameRoomPort;
    public static int StationID;
    /// <summary>
    /// Game-server addresses that worked, by wServerID % 100.
    /// </summary>
    public static Dictionary<int, string> TryIP = new Dictionary<int, string>();

    public static bool IsChangeID;
    public static bool isShowSystemM;
    public static bool wechatLogin;
    public static string wechatHeadImgUrl;
    public static uint TarRoomid;
    public static int AllRound;
    public static bool IsTrustee;
    public static bool changeTableEanble;
    public static Vector3 TargetPosition;
    /// <summary>
    /// "No fix" (zeros) until the location service answers.
    /// </summary>
    public static LocationInfo UserLocationInfo = new LocationInfo();
}
