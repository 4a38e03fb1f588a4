/*
 * Names the numeric codes 0 to 10 that tag each recorded step of a playback, from pile setup and
 * card exchange through dealing, discards, operations, hu and game end.
 */
using UnityEngine;


/// <summary>
/// 回放Code
/// </summary>
public class PlayBackCode
{
    public const int QueDingPaiDun          = 0;
    public const int Exchange3              = 1;
    public const int Exchanger              = 2;
    public const int GameStart              = 3;
    public const int OutCard                = 4;
    public const int SendCard               = 5;
    public const int OperateCard            = 6;
    public const int GameEnd                = 7;
    public const int UserHu                 = 8;

    /// <summary>
    /// Hand contents and card changes take the two codes after the round events.
    /// </summary>
    public const int HandCard               = 9;
    public const int ChangeCard             = 10;
}
