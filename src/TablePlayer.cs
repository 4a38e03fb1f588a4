/// <summary>
/// One seated player, as the seat views pass it to the game views.
/// </summary>
public class TablePlayer
{
    public ushort ChairID;
    public string Nickname;
    public uint UserID;
    public string UserIP;
    public int cbGender;        //0 女, 1 男
    public string faceurl;
}
