using System;
using UnityEngine;
using OGDF.NET;

public class CMD_GF_LookonControl : StructBase
{
    public UInt32 dwUserID;        //用户标识
    public byte bAllowLookon;       //允许旁观

    public CMD_GF_LookonControl()
        : base()
    {
        //none
    }

    static public new int Size
    {
        get
        {
            // Size counts 4 bytes for the user ID, but Init reads only a 2-byte word into it. The
            // flag is therefore read from offset 2, not offset 4.
            return 4 + 1;
        }
    }

    //初始化从字节数组到结构
    public override void Init(byte[] data)
    {
        base.Init(data);
        dwUserID = ReadWord();    //用户标识
        bAllowLookon = ReadByte();    //允许旁观
    }
}
