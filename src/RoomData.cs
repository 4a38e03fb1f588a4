/*
 * Keeps the room's online players keyed by user ID in one dictionary with no locking, unlike
 * GameData.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 房间数据
/// </summary>
class RoomData
{
    /// 在线玩家
    private Dictionary<uint, GamePlayer> roomPlayers = new Dictionary<uint, GamePlayer>();

    /// 在线玩家
    public Dictionary<uint, GamePlayer> GetRoomPlayers()
    {
        // Returns the live dictionary, so changes made by callers alter the room data.
        return roomPlayers;
    }

    /// 添加玩家
    public void AddPlayer(GamePlayer user)
    {
        // Dictionary.Add throws ArgumentException if the user ID is already present.
        roomPlayers.Add(user.dwUserID, user);
    }

    /// 移除玩家
    public void RemovePlayer(uint userID)
    {
        roomPlayers.Remove(userID);
    }

    /// 获取玩家
    public GamePlayer GetPlayer(uint userID)
    {
        if (roomPlayers.ContainsKey(userID))
        {
            return roomPlayers[userID];
        }
        return null;
    }

    /// 存储玩家
    public void SetPlayer(uint userID, GamePlayer userInfo)
    {
        // Replaces only existing entries; an unknown user ID is ignored rather than added.
        if (roomPlayers.ContainsKey(userID))
        {
            roomPlayers[userID] = userInfo;
        }
    }

    /// 清除玩家
    public void ClearPlayer()
    {
        roomPlayers.Clear();
    }

    /// 获取用户数量
    public int GetPlayerCount()
    {
        return roomPlayers.Count;
    }

    void Show()
    {
        Log.Debug("-----RoomData-----" + roomPlayers.Count);
        // Keys are copied into a list before the loop that reads the entries.
        List<uint> keys = new List<uint>(roomPlayers.Keys);
        foreach (uint userID in keys)
        {
            Log.Debug("-----RoomData-----dwUserID:" + roomPlayers[userID].dwUserID);
            Log.Debug("-----RoomData-----cbUserStatus:" + roomPlayers[userID].cbUserStatus);
        }
    }
}
