/*
 * Decodes the update-check answer that OnCheckUpdate forwards as an event: two flags, a URL
 * length, a control word, a notice length and two fixed 1024-byte text buffers.
 */
using OGDF.NET;

public class CMD_GP_Version : StructBase
{
    public bool bNewVersion;
    public byte cbAllowConnect;
    public ushort wUrlLength;
    public uint dwServerContral;
    public byte[] szUrlContent;
    public ushort wNoticeLength;
    public byte[] szNoticeContent;

    public static int Size
    {
        get
        {
            // 1+1+2+4+1024+2+1024 = 2058.
            return 2058;
        }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        this.bNewVersion = this.ReadBoolean();
        this.cbAllowConnect = this.ReadByte();
        // The length fields are read as values only; each text buffer is still read as a full 1024
        // bytes.
        this.wUrlLength = this.ReadWord();
        this.dwServerContral = this.ReadDWord();
        this.szUrlContent = this.ReadBytes(1024);
        this.wNoticeLength = this.ReadWord();
        this.szNoticeContent = this.ReadBytes(1024);
    }
}
