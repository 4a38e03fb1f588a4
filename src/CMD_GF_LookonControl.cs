/*
 * An inbound 5-byte lookon-control record: a 4-byte user ID followed by a 1-byte allow flag, which
 * Init parses in that order.
 */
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
            return 4 + 1;
        }
    }

    //初始化从字节数组到结构
    public override void Init(byte[] data)
    {
        base.Init(data);
        dwUserID = ReadDWord();    //用户标识
        bAllowLookon = ReadByte();    //允许旁观
    }
}
