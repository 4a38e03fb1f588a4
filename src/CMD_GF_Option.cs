/*
 * An inbound 5-byte game-option record: a 4-byte game status followed by a one-byte lookon flag
 * read as a bool.
 */
using UnityEngine;
using OGDF.NET;

public class CMD_GF_Option : StructBase
{
    public int bGameStatus;       //游戏状态
    public bool bAllowLookon;       //允许旁观

    public CMD_GF_Option()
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
        bGameStatus = ReadINT();    //游戏状态
        bAllowLookon = ReadBoolean();    //允许旁观
    }
}
