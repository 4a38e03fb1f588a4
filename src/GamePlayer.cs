/*
 * Holds one player's profile, record and seat, filled either field by field or from a user-status
 * message. Clone makes a shallow copy, and ToString gives a one-line debug summary with the name
 * bytes decoded.
 */
using System;

/// <summary>
/// 游戏玩家
/// </summary>
public class GamePlayer : ICloneable
{
    public ushort wFaceID;					//头像索引
    public uint dwUserID;					//用户 I D
    public uint dwUserRight;				//用户权限
    public int lLoveliness;					//用户魅力
    public byte[] szName;                   //用户名字
    public int cbGender;					//用户性别
    public int cbMemberOrder = 0;			//会员等级
    public long lScore;						//用户分数
    public int lWinCount;					//胜利盘数
    public int lLostCount;					//失败盘数
    public int lDrawCount;					//和局盘数
    public int lFleeCount;					//断线数目
    /// <summary>
    /// Every player, including one built from a status message, starts with a zeroed array of 100
    /// entries.
    /// </summary>
    public uint[] dwPropResidualTime = new uint[100]; //道具时间  服务器端为UInt32 
    public ushort wTableID;                 //桌子号码
    public ushort wChairID;                 //椅子号码
    public byte cbUserStatus;               //用户状态
    public int cUserClassLevel;            //玩家等级
    public uint UserIP;
    public long Diamond;                    //玩家钻石个数
    public string FaceUrl;                  //玩家头像


    public GamePlayer(){}

    /// <summary>
    /// Copies only the user ID, status, chair and table, so every other field keeps its default
    /// value.
    /// </summary>
    public GamePlayer(CMD_GR_UserStatus cmd_GR_UserStatus)
    {
        this.dwUserID = cmd_GR_UserStatus.dwUserID;
        this.cbUserStatus = cmd_GR_UserStatus.cbUserStatus;
        this.wChairID = cmd_GR_UserStatus.wChairID;
        this.wTableID = cmd_GR_UserStatus.wTableID;
    }

    #region ICloneable 成员

    object ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// MemberwiseClone copies fields shallowly, so the clone and the original share the same szName
    /// and dwPropResidualTime arrays; writing into one array's elements changes both players.
    /// </summary>
    public GamePlayer Clone()
    {
        return (GamePlayer)this.MemberwiseClone();
    }

    #endregion

    public string ToString()
    {
        return string.Format("GamePlayer:userid={0},name={1},chair={2},status={3},gender={4}",
            dwUserID, Utility.GetPlatfromEncodingString(szName), wChairID, cbUserStatus, cbGender);
    }
}
