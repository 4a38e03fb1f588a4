/*
 * Decodes eight consecutive 16-bit words as a date and time, 16 bytes in all.
 */
using OGDF.NET;

public class SYSTEMTIME : StructBase
{
    public ushort wYear;
    public ushort wMonth;
    public ushort wDayOfWeek;
    public ushort wDay;
    public ushort wHour;
    public ushort wMinute;
    public ushort wSecond;
    public ushort wMilliseconds;

    public static int Size
    {
        get
        {
            return 16;
        }
    }

    /// <summary>
    /// The read order follows the Win32 SYSTEMTIME layout, where the day of week sits between month
    /// and day.
    /// </summary>
    public override void Init(byte[] data)
    {
        base.Init(data);
        this.wYear = this.ReadWord();
        this.wMonth = this.ReadWord();
        this.wDayOfWeek = this.ReadWord();
        this.wDay = this.ReadWord();
        this.wHour = this.ReadWord();
        this.wMinute = this.ReadWord();
        this.wSecond = this.ReadWord();
        this.wMilliseconds = this.ReadWord();
    }
}
