/*
 * Decodes one game-kind record from a SUB_GP_LIST_KIND payload; OnMainServerList reads these
 * records back to back and keys them by wKindID.
 */
using System.Runtime.InteropServices;
using OGDF.NET;

public class tagGameKind : StructBase
{
    public ushort wSortID;
    public ushort wTypeID;
    public ushort wKindID;
    public uint dwMaxVersion;
    public uint dwOnLineCount;
    public byte[] szKindName;
    public string szProcessName;       //关联ID
    public string strAndroidInfo;       //打开新Activity包名
    public uint dwSupportDevice = 0;        //设备支持

    public static int Size
    {
        get
        {
            // 14 bytes of IDs and counters, a 32-byte name, 32 and 128 bytes for the two strings,
            // and a final DWORD, 210 in all.
            return 14 + (Marshal.SizeOf(typeof(byte)) * 32) + 32 + 128 + 4;
        }
    }

    public override void Init(byte[] data)
    {
        base.Init(data);
        this.wSortID = this.ReadWord();
        this.wTypeID = this.ReadWord();
        this.wKindID = this.ReadWord();
        this.dwMaxVersion = this.ReadDWord();
        this.dwOnLineCount = this.ReadDWord();
        this.szKindName = this.ReadBytes(32);
        this.szProcessName = this.ReadString(32);
        this.strAndroidInfo = this.ReadString(128);
        this.dwSupportDevice = this.ReadDWord();
    }
}
