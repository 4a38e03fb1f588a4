/*
 * Tracks the players in the current game room and passes their status changes to the game scene.
 * Player records live in a dictionary keyed by user id. Status updates that concern the local
 * user's table are buffered in a queue, and both collections are used only under their own lock
 * objects. Execute sends arrivals to AddPlayer and statuses to OnUserStatus, and a logon success
 * empties both collections. FixedUpdate sends one buffered status per step as "Game_User_Status",
 * and only while the "Game" scene is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static CmdBaofang;

public class RoomManager : MonoBehaviour, DFICommand
{
    /// <summary>
    /// Overwritten by every Awake, so the last RoomManager created is the one Instance returns.
    /// </summary>
    private static RoomManager m_Instance;
    /// <summary>
    /// Every read and write of this dictionary in the class goes through m_RoomPlayersLocker.
    /// </summary>
    private Dictionary<uint, GamePlayer> m_RoomPlayers = new Dictionary<uint, GamePlayer>();
    private readonly object m_RoomPlayersLocker = new object();
    /// <summary>
    /// Holds only the statuses that EnqueueUserStatusQueue accepts for the local user's table, in
    /// arrival order.
    /// </summary>
    private Queue<CMD_GR_UserStatus> m_GameUserStatus = new Queue<CMD_GR_UserStatus>();
    private readonly object m_GameUserStatusLocker = new object();
    private UserData m_UserData;
    private GameData m_GameData;

    public int serverType;

    private string[] m_Messages = {"MDM_GR_USER_SUB_GR_USER_COME", "MDM_GR_LOGON_SUB_GR_LOGON_SUCCESS", "MDM_GR_USER_SUB_GR_USER_STATUS",
                                  "MDM_GR_STATUS_SUB_GR_TABLE_INFO", "MDM_GR_LOGON_SUB_GR_LOGON_FINISH", "MDM_GR_USER_SUB_GR_USER_SCORE"};

    public static RoomManager Instance
    {
        get { return m_Instance; }
    }

    void Awake()
    {
        m_Instance = this;
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    void Start()
    {
        // Status handling reads m_GameData, so it depends on Start having run first.
        m_UserData = DataManager.Instance.UserData;
        m_GameData = DataManager.Instance.GameData;
    }
	void Update()
    {
      
    }
	void FixedUpdate()
    {
        // At most one status is delivered per fixed step, so a burst of updates is spread over
        // several steps without changing their order.
        QueueUserStatusHandler();
    }

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case "MDM_GR_USER_SUB_GR_USER_COME":
                OnUserCome((GamePlayer)(message.Body));
                break;
            case "MDM_GR_LOGON_SUB_GR_LOGON_SUCCESS":
                OnLogonSuccess();
                break;
            case "MDM_GR_USER_SUB_GR_USER_STATUS":
                OnUserStatus((CMD_GR_UserStatus)(message.Body));
                break;
            case "MDM_GR_STATUS_SUB_GR_TABLE_INFO":
                OnTableInfo((CMD_GR_TableInfo)(message.Body));
                break;
            case "MDM_GR_LOGON_SUB_GR_LOGON_FINISH":
                OnLogonFinish();
                break;
            case "MDM_GR_USER_SUB_GR_USER_SCORE":
                break;
        }
    }


    void OnLogonFinish()
    {
    }

    void OnUserScore(byte[] data)
    {

    }

    //刷新玩家状态
    private void OnUserCome(GamePlayer player)
    {
        AddPlayer(player);
    }
    private void OnLogonSuccess()
    {
        lock (m_RoomPlayersLocker)
        {
            // A new logon drops the previous player table and any pending statuses, so nothing
            // from the earlier session reaches the game scene.
            m_RoomPlayers.Clear();
        }

        ClearUserStatusQueue();
    }
    private void OnTableInfo(CMD_GR_TableInfo tableInfo)
    {
      
    }
    private void OnUserStatus(CMD_GR_UserStatus status)
    {
        // Every status is enqueued before its state-specific handling, while a leaving player is
        // still tracked.
        EnqueueUserStatusQueue(status);
        switch (status.cbUserStatus)
        {
            case (byte)(emUserStatus.USER_STATUS_NULL):
                UserStatusByNull(status);
                break;
            case (byte)(emUserStatus.USER_STATUS_FREE):
                UserStatusByFree(status);
                break;
            case (byte)(emUserStatus.USER_STATUS_PLAYING):
                UserStatusByPlay(status);
                break;
            case (byte)(emUserStatus.USER_STATUS_READY):
                UserStatusByReady(status);
                break;
            case (byte)(emUserStatus.USER_STATUS_SIT):
                UserStatusBySit(status);
                break;
            case (byte)(emUserStatus.USER_STATUS_OFFLINE):
                UserStatusByOffline(status);
                break;
            default:
                break;
        }
    }
    private void UserStatusByNull(CMD_GR_UserStatus status)
    {
        RemovePlayer(status.dwUserID);
    }
    private void UserStatusByFree(CMD_GR_UserStatus status)
    {
        LeaveFromTable(status.dwUserID);
    }
    private void UserStatusByPlay(CMD_GR_UserStatus status)
    {
    }
    private void UserStatusByReady(CMD_GR_UserStatus status)
    {
    }

    private void UserStatusBySit(CMD_GR_UserStatus status)
    {
        // Only the local user's sit status records meChairID and meTableID. The queue filter
        // compares table ids against these values.
        if (status.dwUserID == DataManager.Instance.UserData.userID)
        {
            m_GameData.meChairID = status.wChairID;
            m_GameData.meTableID = status.wTableID;
        }
    }
    private void UserStatusByOffline(CMD_GR_UserStatus status)
    {

    }

    private void ChangePlayerStatus(CMD_GR_UserStatus status)
    {
        lock (m_RoomPlayersLocker)
        {
            if (m_RoomPlayers.ContainsKey(status.dwUserID))
            {
                GamePlayer player = m_RoomPlayers[status.dwUserID];
                player.cbUserStatus = status.cbUserStatus;
                player.wChairID = status.wChairID;
                player.wTableID = status.wTableID;
            }
        }
    }

    public GamePlayer GetPlayer(uint userID)
    {
        lock (m_RoomPlayersLocker)
        {
            if (m_RoomPlayers.ContainsKey(userID))
            {
                return m_RoomPlayers[userID];
            }
            else
            {
                return null;
            }
        }
    }


    private void AddPlayer(GamePlayer player)
    {
        lock (m_RoomPlayersLocker)
        {
            // A duplicate user id replaces the stored player instead of throwing, as Add would.
            if (m_RoomPlayers.ContainsKey(player.dwUserID))
            {
                m_RoomPlayers[player.dwUserID] = player;
            }
            else
            {
                m_RoomPlayers.Add(player.dwUserID, player);
            }
        }
    }

    private void RemovePlayer(uint userID)
    {
        lock (m_RoomPlayersLocker)
        {
            // Removing an id that is not tracked does nothing.
            if (!m_RoomPlayers.ContainsKey(userID))
            {
                return;
            }

            m_RoomPlayers.Remove(userID);
        }
    }

    private void LeaveFromTable(uint userID)
    {
       
    }

    private void ClearUserStatusQueue()
    {
        lock (m_GameUserStatusLocker)
        {
            m_GameUserStatus.Clear();
        }
    }
    private void EnqueueUserStatusQueue(CMD_GR_UserStatus status)
    {
        GamePlayer player = GetPlayer(status.dwUserID);
        // A status is queued for one of three reasons: it is the local user's own, it names the
        // local table, or its player is still stored at the local table. The third case catches a
        // player leaving: on local table 5, a player whose stored table is 5 and whose new status
        // carries another table still matches, because ChangePlayerStatus runs after this check.
        if (status.dwUserID == DataManager.Instance.UserData.userID || status.wTableID == m_GameData.meTableID ||
            (player != null && player.wTableID == m_GameData.meTableID))
        {
            lock (m_GameUserStatusLocker)
            {
                m_GameUserStatus.Enqueue(status);
            }
        }
        // Every tracked player follows its status, wherever its table is.
        ChangePlayerStatus(status);
    }
    private CMD_GR_UserStatus DequeueUserStatusQueue()
    {
        lock (m_GameUserStatusLocker)
        {
            // Outside the "Game" scene nothing is taken out. Statuses wait in the queue until that
            // scene is loaded or a logon clears them.
            if (Application.loadedLevelName != "Game")
            {
                return null;
            }

            if (m_GameUserStatus.Count > 0)
            {
                return m_GameUserStatus.Dequeue();
            }
            else
            {
                return null;
            }
        }
    }
    private void QueueUserStatusHandler()
    {
        CMD_GR_UserStatus status = DequeueUserStatusQueue();
       
        if (status != null)
        {
            MessageEvent.Instance.SendMessage("Game_User_Status", status);
        }
    }
    public bool IsOnSameTable(string userid)
    {
        Log.Debug("发送语音的玩家id" + userid);
        GamePlayer mePlayer = Instance.GetPlayer(DataManager.Instance.UserData.userID);
        // The id text is parsed with Convert.ToInt32 and then cast to uint. Non-numeric text
        // throws a FormatException.
        GamePlayer otherPlayer = Instance.GetPlayer((uint)System.Convert.ToInt32(userid));
        if (mePlayer == null || otherPlayer == null)
        {
            return false;
        }
        // A local player without a table returns false here. Without this check, two players who
        // both hold INVALID_TABLE would match below.
        if (mePlayer.wTableID == (ushort)TableChair.INVALID_TABLE)
        {
            return false;
        }

        if (mePlayer.wTableID == otherPlayer.wTableID)
        {
            return true;
        }
       

        return false;
    }  
}
