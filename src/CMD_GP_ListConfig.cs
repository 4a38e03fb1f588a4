/*
 * Decodes the server-list display settings that OnMainServerList stores in
 * DataManager.Instance.ListConfig: display flags, colours, hot-player thresholds and a fixed table
 * of kind IDs.
 */
using System.Runtime.InteropServices;
using OGDF.NET;

public class CMD_GP_ListConfig : StructBase
{
    public bool bShowOnLineCount;
    public uint crSelectBk;
    public bool bActiveFlag;
    public byte cbActiveKindIDCount;
    public uint crActiveBk;
    public uint crActiveText;
    public bool bHotFlag;
    public uint dwHottestPlayerCount;
    public uint dwHotterPlayerCount;
    public uint crHottestText;
    public uint crHotterText;
    /// <summary>
    /// Always 255 slots; Init fills every slot whatever cbActiveKindIDCount holds.
    /// </summary>
    public ushort[] wActiveKindID = new ushort[255];
    public static int Size
    {
        get
        {
            // The 32 fixed bytes ahead of the array plus 255 two-byte IDs gives 32 + 510 = 542.
            return 32 + (Marshal.SizeOf(typeof(ushort)) * 255);
        }
    }
    public override void Init(byte[] data)
    {
        base.Init(data);
        this.bShowOnLineCount = this.ReadBoolean();
        this.crSelectBk = this.ReadCOLORREF();
        this.bActiveFlag = this.ReadBoolean();
        this.cbActiveKindIDCount = this.ReadByte();
        this.crActiveBk = this.ReadCOLORREF();
        this.crActiveText = this.ReadCOLORREF();
        this.bHotFlag = this.ReadBoolean();
        this.dwHottestPlayerCount = this.ReadDWord();
        this.dwHotterPlayerCount = this.ReadDWord();
        this.crHottestText = this.ReadCOLORREF();
        this.crHotterText = this.ReadCOLORREF();
        // The table is read last, so all scalar fields must keep their order above it.
        for (int i = 0; i < this.wActiveKindID.Length; i++)
        {
            this.wActiveKindID[i] = this.ReadWord();
        }
    }
}
