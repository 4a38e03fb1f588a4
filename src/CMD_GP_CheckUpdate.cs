/*
 * Builds the update-check request that SendCheckUpdate sends: version, channel byte, game kind,
 * device type and a 33-byte computer ID, 44 bytes in all (4+1+2+4+33).
 */
using OGDF.NET;

public class CMD_GP_CheckUpdate : StructBase
{
    public uint dwLabbyVersion;    
    public byte cbChannelID;    
    public ushort wGameKind;    
    public uint dwDeviceType;    
    public string strComputerID;
    public static int Size
    {
        get
        {
            return 44;
        }
    }
    public override byte[] ToArray()
    {
        WriteDWord(dwLabbyVersion);
        WriteByte(cbChannelID);
        WriteWord(wGameKind);
        WriteDWord(dwDeviceType);
        WriteString(strComputerID, 33);
        return base.ToArray(); 
    }
}
