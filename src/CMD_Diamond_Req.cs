/*
 * Serializes a diamond request as a 2-byte game kind, a 4-byte user ID and 33 password bytes.
 */
using OGDF.NET;

public class CMD_Diamond_Req : StructBase
{

  public ushort wGameKind;	

  public uint dwUserID;	

  public byte[] szLoginPsw;	


  public static int Size
  {
    get
    {
        return 38;
    }
  }
  public override byte[] ToArray()
  {
      WriteWord(wGameKind);
      WriteDWord(dwUserID);
      WriteBytes(szLoginPsw, 33);
      return base.ToArray(); 
  }
}
