/*
 * Tracks the players at the current table in two dictionaries, one keyed by chair and one by user
 * ID, each guarded by its own lock, plus this client's own table and chair. The add and remove
 * methods take the two locks one after the other, never nested. Reset clears both maps and puts
 * the seat back to the invalid values.
 */
using System.Collections.Generic;

/// <summary>
/// 这个类存放以前的变量信息，方便退出换桌时清除
/// </summary>
public class GameData
{
    public Dictionary<int, GamePlayer> playersByChairID = new Dictionary<int, GamePlayer>();     //游戏玩家  key=chairID
    public readonly object playersByChairIDLocker = new object();                               //加锁，防止游戏玩家切换房间导致添加和移除玩家被锁定
    public Dictionary<uint, GamePlayer> playersByUserID = new Dictionary<uint, GamePlayer>();    //游戏玩家  key=dwUserID
    public readonly object playersByUserIDLocker = new object();                                //加锁，防止游戏玩家切换房间导致添加和移除玩家被锁定
    /// <summary>
    /// No chair or table until seated; Reset restores that.
    /// </summary>
    public int meChairID = CMD.INVALID_CHAIR;        //我的椅子位置
    public int meTableID = CMD.INVALID_TABLE;        //我的桌子号

    /*
        根据userID获取玩家 
    */
    public GamePlayer GetPlayer(uint userID)
    {
        lock (playersByUserIDLocker)
        {
            if (playersByUserID.ContainsKey(userID))
            {
                return playersByUserID[userID];
            }
            return null;
        }
    }

    /*
        添加玩家
    */
    public void AddPlayer(GamePlayer player)
    {
        lock (playersByChairIDLocker)
        {
            // Each map is checked on its own: a second player with chair 2 but a new user ID is
            // skipped here, yet is still added to the user map below.
            if (!playersByChairID.ContainsKey(player.wChairID))
            {
                playersByChairID.Add(player.wChairID, player);
            }
        }
        lock (playersByUserIDLocker)
        {
            if (!playersByUserID.ContainsKey(player.dwUserID))
            {
                playersByUserID.Add(player.dwUserID, player);
            }
        }
    }

    /*
        移除游戏玩家
    */
    public void RemovePlayer(GamePlayer player)
    {
        lock (playersByUserIDLocker)
        {
            // ContainsValue scans every entry, so the key is removed only when this same player
            // object is stored in the map.
            if (playersByUserID.ContainsValue(player))
            {
                playersByUserID.Remove(player.dwUserID);
            }
        }
        lock (playersByChairIDLocker)
        {
            if (playersByChairID.ContainsValue(player))
            {
                playersByChairID.Remove(player.wChairID);
            }
        }
    }

    /*
        移除游戏玩家
    */
    public void RemovePlayer(uint userID)
    {
        // Looked up before removal, because the chair entry can only be found through the stored
        // player.
        GamePlayer playerInfo = GetPlayer(userID);
        lock (playersByUserIDLocker)
        {
            if (playersByUserID.ContainsKey(userID))
            {
                playersByUserID.Remove(userID);
            }
        }
        // An unknown user ID leaves the chair map untouched.
        if (playerInfo == null)
        {
            return;
        }
        lock (playersByChairIDLocker)
        {
            // Removes whichever player currently sits on that chair.
            if (playersByChairID.ContainsKey(playerInfo.wChairID))
            {
                playersByChairID.Remove(playerInfo.wChairID);
            }
        }
    }

    /*清空玩家集合*/
    public void ClearPlayer()
    {
        lock (playersByChairIDLocker)
        {
            playersByChairID.Clear();
        }
        lock (playersByUserIDLocker)
        {
            playersByUserID.Clear();
        }
    }

    //重置
    public void Reset()
    {
        ClearPlayer();
        meTableID = CMD.INVALID_TABLE;
        meChairID = CMD.INVALID_CHAIR;
    }

    void Show()
    {
        Log.Debug("playersByChairID.Count:" + playersByChairID.Count);
        Log.Debug("playersByUserID.Count:" + playersByUserID.Count);
    }
}
