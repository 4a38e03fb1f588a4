/// <summary>
/// 房间提示
/// </summary>
public class RoomVO
{
    /// <summary>
    /// Plain data holder with public fields only, and no code that fills or checks them.
    /// </summary>
    public string label;
    public int labelWidth;
    public int labelHeight;
    public string bg;
    public int bgWidth;
    public int bgHeight;
    public string title;
    public int kindID;
    public bool tailor;
    public bool match;
    public int order;
}
