/*
 * Runs the room-level flow of a multi-round game table: it listens for round counts, the room ID,
 * dismissal votes, shared-IP warnings, seat lists, diamond counts and the final all-rounds result.
 * MessageEvent delivers each event to Execute, which decodes the body and passes it to a handler.
 * Round counters and the room ID are static fields, so they are shared across instances. The seat
 * list must arrive through Game_Event_Set_TableUser before the dismissal and end panels use it.
 * Overlay panels are found by their "(Clone)" names, which keeps at most one copy of each open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static CmdBaofang;

/// <summary>
/// Implements DFICommand so MessageEvent can call Execute for every key listed in m_Events.
/// </summary>
public class BaoFangManager : MonoBehaviour, DFICommand {
    

    /// <summary>
    /// Filled only by Game_Event_Set_TableUser and null until that event arrives; panels get the
    /// reference as it stands when they are built.
    /// </summary>
    private TablePlayer[] m_Players;
    public static Dictionary<UInt32, long> playerAttr = new Dictionary<uint, long>();
    /// <summary>
    /// Static, so every instance and the end panel see the same round pair; OnAllGameRoundsEnd puts
    /// them back to 0 and 3.
    /// </summary>
    public static int m_CurRound = 0;
    public static int m_AllRound = 3;
    /// <summary>
    /// Parsed from the server's share ID; the same value is also saved to PlayerPrefs.
    /// </summary>
    public static int m_RoomID;
    void Awake()
    {
        // Registration is paired with RemoveMultiCmd in OnDestroy, so a destroyed manager is not
        // left subscribed.
        MessageEvent.Instance.RegMultiCmd(this, m_Events);
    }

    // Use this for initialization
    void Start()
    {
       

    }
    /// <summary>
    /// An instance field initializer runs before Awake, so this list is already filled when it is
    /// registered.
    /// </summary>
    private string[] m_Events = {NotiConst.MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END, NotiConst.MDM_GF_GAME_SUB_S_GAME_INFO, NotiConst.MDM_GF_GAME_SUB_S_SHARE_SERVER_ID,
                                 NotiConst.MDM_GF_GAME_SUB_S_APPLY_DISMISSION, NotiConst.MDM_GF_GAME_SUB_S_APPLY_DISMISSION_REPLY, NotiConst.MDM_GF_GAME_SUB_S_APPLY_DISMISSION_RESULT, NotiConst.MDM_GF_GAME_SUB_S_SEND_USER_IPS,NotiConst.MDM_GF_GAME_SUB_S_SEND_USER_SCORE,NotiConst.Game_Event_Set_TableUser,
                                 NotiConst.Game_Event_Send_Diamond_Count};



    static Dictionary<string, int> cm;
    // Update is called once per frame
    void Update()
    {

    }
    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Events);
    }

    /// <summary>
    /// Server events carry a byte[] that each CMD_S type parses with Init. The two Game_Event keys
    /// carry objects that are already built, so a body of the wrong type throws
    /// InvalidCastException at the cast.
    /// </summary>
    public void Execute(Message msg)
    {
        switch (msg.Name)
        {
            case NotiConst.MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END:
                // Shuts the IP, alert and chat overlays before the result panel is shown.
                ClearPrefabs();
                CMD_S_AllGameRoundsEnd allGameRoundEnd = new CMD_S_AllGameRoundsEnd();
                allGameRoundEnd.Init((byte[])msg.Body);
                OnAllGameRoundsEnd(allGameRoundEnd);
                break;

            case NotiConst.MDM_GF_GAME_SUB_S_GAME_INFO:
                CMD_S_GameInfo roomInfo = new CMD_S_GameInfo();
                byte[] roomInfoData = (byte[])msg.Body;
                Debug.Log("局数包长：" + roomInfoData.Length);
                roomInfo.Init(roomInfoData);
                m_CurRound = roomInfo.cbCurrentRound;
                m_AllRound = roomInfo.cbTotalRound;
                Debug.Log("*** gameinfo . piao = " + roomInfo.cbPiaoCount);
                break;

            case NotiConst.MDM_GF_GAME_SUB_S_SHARE_SERVER_ID:
                CMD_S_ShareServerID shareServerID = new CMD_S_ShareServerID();
                shareServerID.Init((byte[])msg.Body);
                m_RoomID = (int)shareServerID.dwShareServerID;
                // D6 pads to six digits, so a room ID of 1234 is stored as "001234".
                PlayerPrefs.SetString("RoomID", m_RoomID.ToString("D6"));
                break;

            case NotiConst.MDM_GF_GAME_SUB_S_APPLY_DISMISSION:
                CMD_S_ApplyDissmissionGameReq mapplyDissmissionreq = new CMD_S_ApplyDissmissionGameReq();
                mapplyDissmissionreq.Init((byte[])msg.Body);
                OnApplyDismission(mapplyDissmissionreq);
                break;

            case NotiConst.MDM_GF_GAME_SUB_S_APPLY_DISMISSION_REPLY:
                CMD_S_ApplyDissmissionGameReply mapplyDissmissionreplay = new CMD_S_ApplyDissmissionGameReply();
                mapplyDissmissionreplay.Init((byte[])msg.Body);
                OnApplyDismissionReply(mapplyDissmissionreplay);
                break;

            case NotiConst.MDM_GF_GAME_SUB_S_APPLY_DISMISSION_RESULT:
                CMD_S_ApplyDissmissionGameResult mapplyDissmissionresult = new CMD_S_ApplyDissmissionGameResult();
                mapplyDissmissionresult.Init((byte[])msg.Body);
                OnApplyDismissionResult(mapplyDissmissionresult);
                break;

            case NotiConst.MDM_GF_GAME_SUB_S_SEND_USER_IPS:
                OnSendUserIPS((byte[])msg.Body);
                break;
            // Registered, but the payload is dropped here without being parsed.
            case NotiConst.MDM_GF_GAME_SUB_S_SEND_USER_SCORE:
                break;
            case NotiConst.Game_Event_Set_TableUser:
                m_Players = (TablePlayer[])msg.Body;
                break;
            case NotiConst.Game_Event_Send_Diamond_Count:
                getDiaCount((CMD_GR_PlayerAttribute)msg.Body);
                break;
        }
    }

    private void getDiaCount(CMD_GR_PlayerAttribute diaCount)
    {
        // The attribute value is narrowed to int by an unchecked cast.
        DataManager.Instance.UserData.Diamond = (int)diaCount.dwAttrValue;

        Debug.LogWarning("钻石的数量是：" + DataManager.Instance.UserData.Diamond);
    }
    /// <summary>
    /// If the current round equals the total, the last round was played out and the panel waits 5
    /// seconds; otherwise, say 2 of 3, it opens at once. Either way the counters reset right away,
    /// before the delayed coroutine runs.
    /// </summary>
    private void OnAllGameRoundsEnd(CMD_S_AllGameRoundsEnd cmd)
    {
        if (m_CurRound == m_AllRound)
        {
            StartCoroutine(IEShowAllEndPanel(cmd));
        }
        else {
            ShowAllEndPanel(cmd);
        }
       
        m_CurRound = 0;
        m_AllRound = 3;
         
    }
    /// <summary>
    /// m_Players and m_RoomID are read only after the wait, so updates made during those 5 seconds
    /// are used.
    /// </summary>
    IEnumerator IEShowAllEndPanel(CMD_S_AllGameRoundsEnd cmd)
    {
        yield return new WaitForSeconds(5);

        GameObject panel = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/AllGameRoundEndPrefabs", "AllGameRoundEndPrefabs", null);
        // SetInfo runs as a coroutine hosted on this component, so it stops if this GameObject is
        // destroyed or deactivated.
        StartCoroutine(panel.GetComponent<allGameEndManager>().SetInfo(cmd, m_Players, m_RoomID));

    }
    private void ShowAllEndPanel(CMD_S_AllGameRoundsEnd cmd)
    {

        GameObject panel = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/AllGameRoundEndPrefabs", "AllGameRoundEndPrefabs", null);
        StartCoroutine(panel.GetComponent<allGameEndManager>().SetInfo(cmd, m_Players, m_RoomID));
       
    }
    private void OnRoundData(CMD_S_GameInfo cmd)
    {

    }

    private void OnShareServerID(CMD_S_ShareServerID cmd)
    {

    }

    /// <summary>
    /// Closes any open IP warning so it does not overlap the vote. A second request is ignored
    /// while a DismissionGame instance exists, because Unity adds "(Clone)" to the names of
    /// instantiated copies.
    /// </summary>
    private void OnApplyDismission(CMD_S_ApplyDissmissionGameReq cmd)
    {
        if (GameObject.Find("ShowUserIP(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("ShowUserIP(Clone)"));
        }
        if (GameObject.Find("DismissionGame(Clone)") != null)
        {
            return;
        }
        else
        {
            GameObject p = Resources.Load("Prefabs/UI/Game/DismissionGame") as GameObject;
            // AddChild instantiates the loaded prefab under the NGUI "UI Root" object.
            p = NGUITools.AddChild(GameObject.Find("UI Root"), p);
            p.GetComponent<DismissionGameView>().SetInfo(cmd, m_Players);
        }
    }

    private void OnApplyDismissionReply(CMD_S_ApplyDissmissionGameReply cmd)
    {
        // A reply that arrives with no vote panel open is dropped.
        if (DismissionGameView.Instance == null)
        {
            return;
        }
        DismissionGameView.Instance.setUserStatus(cmd.wChairID, m_Players);
    }

    private void OnApplyDismissionResult(CMD_S_ApplyDissmissionGameResult cmd)
    {
        if (GameObject.Find("DismissionGame(Clone)") != null)
        {

        }
        if (cmd.bAgree)
        {

        }
    }

    /// <summary>
    /// Compares the IPs of the seats at relative positions 1 to 3. The three-way case is tested
    /// first, and at most one branch fires, because equality is transitive. For example, if seats 1
    /// and 3 share an IP but seat 2 does not, only the third pair message is built.
    /// </summary>
    private void OnSendUserIPS(byte[] data)
    {
        CMD_S_PLAYER_IP cmd = new CMD_S_PLAYER_IP();
        cmd.Init(data);
        int createID = GameLogic.GetPlayerChair(0);
        int back1 = GameLogic.GetPlayerChair(1);
        int back2 = GameLogic.GetPlayerChair(2);
        int back3 = GameLogic.GetPlayerChair(3);
        TablePlayer[] datas = GameManager.Instance.GetTableUser();
        string ipWarning = string.Empty;
        if (cmd.dwIP[back1] == cmd.dwIP[back2] && cmd.dwIP[back2] == cmd.dwIP[back3])
        {
            ipWarning = "玩家[" + datas[back1].Nickname + "]、[" + datas[back2].Nickname + "]、[" + datas[back3].Nickname + "]在同一IP下，是否继续游戏？";
        }
        else if (cmd.dwIP[back1] == cmd.dwIP[back2])
        {
            ipWarning = "玩家[" + datas[back1].Nickname + "]、[" + datas[back2].Nickname + "]在同一IP下，是否继续游戏？";
        }
        else if (cmd.dwIP[back1] == cmd.dwIP[back3])
        {
            ipWarning = "玩家[" + datas[back1].Nickname + "]、[" + datas[back3].Nickname + "]在同一IP下，是否继续游戏？";
        }
        else if (cmd.dwIP[back2] == cmd.dwIP[back3])
        {
            ipWarning = "玩家[" + datas[back2].Nickname + "]、[" + datas[back3].Nickname + "]在同一IP下，是否继续游戏？";
        }
        // When no IPs match, the string stays empty and no panel appears.
        if (!ipWarning.Equals(string.Empty))
        {
            if (GameObject.Find("ShowUserIP(Clone)") != null)
            {
                return;
            }
            else
            {
                // Parented under the game panel instead of the UI root.
                GameObject ui = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/ShowUserIP", "ShowUserIP", GameObject.Find("GamePanel(Clone)"));
                ui.GetComponent<ShowUserIPView>().SetContent(ipWarning);
            }
        }
    }

    private void OnSendUserScore(CMD_S_PlayerScore cmd)
    {

    }

    /// <summary>
    /// Compares two lists as multisets, so [3,1] and [1,3] match. Both lists are sorted in place,
    /// which changes the caller's order. A null list throws.
    /// </summary>
    private bool ListEquals(List<int> data1, List<int> data2)
    {
        if (data1.Count != data2.Count)
        {
            return false;
        }
        data1.Sort();
        data2.Sort();
        for (int i = 0; i < data1.Count; i++)
        {
            if (data1[i] != data2[i])
            {
                return false;
            }
        }
        return true;

    }

    /// <summary>
    /// Each overlay is looked up by its instantiated clone name, and the lookup is repeated for the
    /// destroy call.
    /// </summary>
    private void ClearPrefabs()
    {
        if (GameObject.Find("ShowUserIP(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("ShowUserIP(Clone)"));
        }
        if (GameObject.Find("AlertPrefab(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("AlertPrefab(Clone)"));
        }
        if (GameObject.Find("GameChatPanel(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("GameChatPanel(Clone)"));
        }
    }
}
