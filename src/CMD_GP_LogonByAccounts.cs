/*
 * Serializes an account logon request field by field, then appends the channel ID as a
 * tagDataDescribe-framed record after the fixed part.
 */
using OGDF.NET;

public class CMD_GP_LogonByAccounts : StructBase
{

  public uint dwLabbyVersion;	

  public string szAccounts;	

  public string szPassWord;	
  public uint[] dwGameVersion;	

  public string szUserEntryPoint;	

  public uint dwDeviceType;	

  public string strComputerID;	

  public byte cbChannelID;	
  private tagDataDescribe tagDescribe = new tagDataDescribe();	

  public static int Size
  {
    get
    {
        return 158;
    }
  }

  public override byte[] ToArray()
  {
    WriteDWord(dwLabbyVersion);
    WriteString(szAccounts, 32);
    WriteString(szPassWord, 33);
    // Writes one DWORD per element, so the array length sets this part of the packet; SendLoginCmd
    // supplies nine zeros, 36 bytes.
    foreach (uint value in dwGameVersion)
    {
        WriteDWord(value);
    }
    WriteString(szUserEntryPoint, 16);
    WriteDWord(dwDeviceType);
    WriteString(strComputerID, 33);
    // A record header (size 1, tag DTP_CHANNEL_ID) framing the one-byte channel ID written next.
    tagDescribe.wDataSize = 1;
    tagDescribe.wDataDescribe = CmdPlatform.DTP_CHANNEL_ID;
    WriteBytes(tagDescribe.ToArray(), tagDataDescribe.Size);
    WriteByte(cbChannelID);
    return base.ToArray(); 
  }
}
