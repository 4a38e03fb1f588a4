/*
 * Decodes one 36-byte game-type record, two words and a 32-byte name, which OnMainServerList
 * stores keyed by wTypeID.
 */
using System.Runtime.InteropServices;
using OGDF.NET;

public class tagGameType : StructBase
{
    public ushort wSortID;
    public ushort wTypeID;
    public byte[] szTypeName;

    public static int Size
    {
        get
        {
            return 4 + (Marshal.SizeOf(typeof(byte)) * 32);
        }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        this.wSortID = this.ReadWord();
        this.wTypeID = this.ReadWord();
        this.szTypeName = this.ReadBytes(32);
    }
}
