/*
 * A fixed 67-byte game-info record made of one lookon flag and then two 33-byte string fields,
 * read and written in the same order.
 */
using UnityEngine;
using OGDF.NET;

public class CMD_GF_Info : StructBase
{
    public byte bAllowLookon;          //允许旁观
    public string szComputerID;     //机器标识以及，密码
    public string szPass;

    public CMD_GF_Info()
        : base()
    {
        //none
    }

    static public new int Size
    {
        get
        {
            // 1 byte for bAllowLookon plus two 33-byte string slots, matching the reads in Init.
            return 1 + 33 + 33;
        }
    }

    //初始化从字节数组到结构
    public override void Init(byte[] data)
    {
        base.Init(data);
        bAllowLookon = ReadByte();                       //允许旁观
        szComputerID = ReadString(33); //设备信息
        szPass = ReadString(33);       //机器密码
    }

    //转换数据成其他格式
    public override byte[] ToArray()
    {
        WriteByte(bAllowLookon);                      //允许旁观
        WriteString(szComputerID, 33); //设备信息
        WriteString(szPass, 33);       //机器密码
        return base.ToArray();
    }
}
