/*
 * Decodes one 40-byte station record, four words plus a 32-byte name; OnMainServerList stores
 * these keyed by wStationID, replacing an earlier entry with the same ID.
 */
using System.Runtime.InteropServices;
using OGDF.NET;

public class tagGameStation : StructBase
{
    public ushort wSortID;
    public ushort wKindID;
    public ushort wJoinID;
    public ushort wStationID;
    public byte[] szStationName;

    public static int Size
    {
        get
        {
            return 8 + (Marshal.SizeOf(typeof(byte)) * 32);
        }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        this.wSortID = this.ReadWord();
        this.wKindID = this.ReadWord();
        this.wJoinID = this.ReadWord();
        this.wStationID = this.ReadWord();
        this.szStationName = this.ReadBytes(32);
    }
}
