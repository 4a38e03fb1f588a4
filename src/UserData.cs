using System;
using LitJson;

/// <summary>
/// 用户数据
/// </summary>
class UserData
{
    /// <summary>
    /// 玩家账户
    /// </summary>
    public string username;
    /// <summary>
    /// 玩家密码
    /// </summary>
    public string password;
    /// <summary>
    /// 玩家头像ID
    /// </summary>
    public int faceID;
    /// <summary>
    /// 玩家性别
    /// </summary>
    public GameGender gender;
    /// <summary>
    /// 玩家会员等级
    /// </summary>
    public int member;
    /// <summary>
    /// 玩家ID
    /// </summary>
    public uint userID;
    /// <summary>
    /// 玩家钻石
    /// </summary>
    public int Diamond;
    /// <summary>
    /// 游戏ID
    /// </summary>
    public uint gameID;
    /// <summary>
    /// 经验值
    /// </summary>
    public long experience;
    /// <summary>
    /// 魅力值
    /// </summary>
    public int loveliness;
    /// <summary>
    /// 头像信息版本
    /// </summary>
    public int customFaceVer;

    /*******玩法相关************/

    public bool moorMachine;            //托管标志
    public bool proLocker;              //道具锁标志


    public int hammerCount;             //锤子数量
    public int ticketCount;             //奖券数量

    //玩家机制
    public int playTimeCount;            //游戏时间
    public int userClassLevel;           //当前玩家游戏等级【3000】开宝箱、【1000】使用表情；前提是“getDaliyAwardFlag=false”
    public bool getDaliyAwardFlag;       //在线奖励标记
    public bool goldFlag;                //当前游戏币破产
    public int daliyLoseCount;            //当日输得局数【连输3局开宝箱】
    public int daliyWinCount;             //当日赢得局数【连赢3局有概率开宝箱（概率为5%）】

    public long gameScore;                   //游戏分数
    public uint gameGold;                 //游戏币【往【O】数据库充的金币】
    public uint winCount;                 //赢
    public uint lostCount;                //输
    public uint drawcount;                //和
    public uint fleeCount;                //逃跑数

    public string FaceUrl;                  //图像地址
    public int tourist;                     //游客试玩标记（普通玩家：0，试玩玩家：1）
    public int realname;                    //实名验证（是：2，一人一次：1，否：0）

    public string QunZhuLeve = "-1";

    /// <summary>
    /// Static, so it is shared by every UserData instance and survives replacing the user data.
    /// </summary>
    public static uint chairID;                 //椅子号
    public string token;
    public string dtp_user_accounts;            
    public string dtp_user_pass;
    public string dtp_insure_pass;                  //银行密码
    public string dtp_under_write;
    public string dtp_user_group_name;
    public string dtp_user_tel = string.Empty;
    public string dtp_station_page;
    public string dtp_regist_acounts;
    public int year;
    public int Mouth;
    public int day;
    public int UserRight;
    public string ip = string.Empty;
    public CMD_GP_NewSignStatus loginNewRewards;                //登录奖励
    public CMD_PROP_LIST PropList;                              //道具列表
    public CMD_USER_PROP_BOX UserPropBox;                       //玩家道具列表
    public CMD_GF_GiftNotify GiftNotify;                        //赠送后同步数据
    /// <summary>
    /// 255 means the prop cannot be collected.
    /// </summary>
    public byte isPropGet = 255;                                //是否可以领取道具，默认不可领取：255；【暗宝箱，1000，领取1次】，【明宝箱，免费，每日1次】
    public long BankGold;                                       //银行存储金币
    public int memberOverData;           //会员时间
    public bool ShowSafeBox;            //显示保险箱
    public void SetIP(string content)
    {
        Log.Debug("ip:" + content);
        try
        {
            JsonData data = JsonMapper.ToObject(content);
            ip = (string)data["msg"];
            Log.Debug("ip:" + ip);
            if (string.IsNullOrEmpty(ip) || ip == string.Empty || ip.Length < 7)
            {
                ip = "0.0.0.0";
            }
        }
        catch (Exception)
        {
            ip = "0.0.0.0";
        }
    }
}
