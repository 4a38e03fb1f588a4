/*
 * Reads and writes a 4-byte record header, payload size and then a DTP tag, that frames variable
 * data in logon packets.
 */
using OGDF.NET;

public class tagDataDescribe : StructBase
{
    public ushort wDataSize;
    public ushort wDataDescribe;

    public static int Size
    {
        get
        {
            return 4;
        }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        this.wDataSize = this.ReadWord();
        this.wDataDescribe = this.ReadWord();
    }

    public override byte[] ToArray()
    {
        WriteWord(this.wDataSize);
        WriteWord(this.wDataDescribe);
        return base.ToArray();
    }
}
