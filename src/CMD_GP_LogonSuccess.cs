/*
 * Decodes the fixed part of a successful logon reply. OnMainLogon pads the payload, runs Init,
 * copies most fields into UserData, and then parses the tagged records that follow these 119
 * bytes.
 */
using OGDF.NET;

public class CMD_GP_LogonSuccess : StructBase
{

  public ushort wFaceID;  
  public byte cbGender;

  public byte cbAccountType;
  public byte cbMember;

  public uint dwUserID;

  public uint dwGameID;

  public uint dwExperience;

  public int lLoveliness;

  public int lUserMedal;

  public uint dwCustomFaceVer;

  public byte cbMoorMachine;

  public byte cbProLocker;

  public int nHammerCount;

  public int nTicketCount;   //奖券个数

  public int nPlayTimeCount;	////总在线时间

  public int cUserClassLevel; //财富等级

  public byte cGetDaliyAwardFlag;	////	是否领取每日在线奖励 0 - 领取过 1 - 没领

  public byte cGoldFlag;			////是否领取银行金币赠与,通过它判断是否能领取，一天仅有一次

  public int iDaliyLoseCount;		////	当日输的局数
  public int iDaliyWinCount;		////	当日赢的局数
  public long lGameScore;		////用户积分

  public uint lWinCount;		////胜利盘数

  public uint lLostCount;		////失败盘数

  public uint lDrawCount;		////和局盘数

  public uint lFleeCount;		////断线数目

  public uint lGamePoint;		////游戏点值

  public byte cbCertiStatus;	////实名验证状态
  /// <summary>
  /// 33 raw bytes; OnMainLogon turns each byte into one char of UserData.token.
  /// </summary>
  public byte[] szToken;

  public long IDiamond;



  public static int Size
  {
    get
    {
        // The sum of what Init reads: 5 bytes of face, gender, type and member, 24 bytes of DWORD
        // and INT fields, 2 bytes of flags, and so on up to the 33 token bytes, giving 119.
        return 119;
    }
  }

  /// <summary>
  /// Reads strictly in declaration order with mixed widths, so moving or resizing any read shifts
  /// every later field.
  /// </summary>
  public override void Init(byte[] data)
  {
    base.Init(data);
    this.wFaceID = this.ReadWord();
    this.cbGender = this.ReadByte();
    this.cbAccountType = this.ReadByte();
    this.cbMember = this.ReadByte();
    this.dwUserID = this.ReadDWord();
    this.dwGameID = this.ReadDWord();
    this.dwExperience = this.ReadDWord();
    this.lLoveliness = this.ReadINT();
    this.lUserMedal = this.ReadINT();
    this.dwCustomFaceVer = this.ReadDWord();
    this.cbMoorMachine = this.ReadByte();
    this.cbProLocker = this.ReadByte();
    this.nHammerCount = this.ReadINT();
    this.nTicketCount = this.ReadINT();
    this.nPlayTimeCount = this.ReadINT();
    this.cUserClassLevel = this.ReadINT();
    this.cGetDaliyAwardFlag = this.ReadByte();
    this.cGoldFlag = this.ReadByte();
    this.iDaliyLoseCount = this.ReadINT();
    this.iDaliyWinCount = this.ReadINT();
    // The only 8-byte field, sitting between 4-byte values; changing it to a 4-byte read would
    // misplace the five counters and the token after it.
    this.lGameScore = this.ReadINT64();
    this.lWinCount = this.ReadDWord();
    this.lLostCount = this.ReadDWord();
    this.lDrawCount = this.ReadDWord();
    this.lFleeCount = this.ReadDWord();
    this.lGamePoint = this.ReadDWord();
    this.cbCertiStatus = this.ReadByte();
    this.szToken = this.ReadBytes(33);
  }
}
