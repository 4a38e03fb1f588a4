/*
 * Decodes a logon-failure reply: a 4-byte error code followed by 128 bytes of description text,
 * 132 in all.
 */
using OGDF.NET;

public class CMD_GP_LogonError : StructBase
{

   public int lErrorCode;	


   public byte[] szErrorDescribe;	


   public static int Size
   {
     get
     {
         return 132;
     }
   }

  public override void Init(byte[] data)
  {
    base.Init(data);
    this.lErrorCode = this.ReadLong();
    this.szErrorDescribe = this.ReadBytes(128);
  }
}
