/*
 * Tracks the table state for a room: the local user's status, the game phase, the current and
 * total rounds, the room ID text and the seat array. Server packets and UI click events reach
 * Execute by name. Most handlers decode the packet, update state and forward a new event for the
 * UI. Other components read the phase and seats through GetGameStatu and GetTableUser, and the
 * invite and dismiss buttons pick their action from the round and phase stored here.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

/// <summary>
/// The singleton is assigned in Awake. Other components, such as GameInfoManager, rely on Instance
/// being set before they handle messages.
/// </summary>
public class GameManager : MonoBehaviour, DFICommand
{
    /// <summary>
    /// 单例
    /// </summary>
    private static GameManager _instance;
    /// <summary>
    /// 当前局数
    /// </summary>
    private int m_CurRound;
    /// <summary>
    /// 房间名
    /// </summary>
    private uint m_Roomid;

    /// <summary>
    /// 自己的状态
    /// </summary>
    private int m_UserStatu;
    /// <summary>
    /// 游戏状态
    /// </summary>
    private int m_GameStatu;
    /// <summary>
    /// Until a GAME_INFO packet arrives, the invite text uses this default of 3 rounds.
    /// </summary>
    private int m_AllRound = 3;
    /// <summary>
    /// 消息名声
    /// </summary>
    private string[] m_Messages = new string[] {
        "MDM_GR_USER_SUB_GR_USER_COME",
        "MDM_GR_USER_SUB_GR_USER_STATUS",
        "Game_Event_OnClick_Dissmission",
        "Game_Event_OnClick_Ready",
        "Game_Event_OnClick_Invite",
        "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG",
        "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN",
        "MDM_GF_GAME_SUB_S_GAME_START",
        "MDM_GF_GAME_SUB_S_QUE_DING_HUAN_JIA",
        "MDM_GF_GAME_SUB_S_CARD_EXCHANGER",
        "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG_RESULT",
        "MDM_GF_GAME_SUB_S_GAME_END",
        "MDM_GF_GAME_SUB_S_NOTIFY_USER_HU",
        "MDM_GF_FRAME_SUB_GF_OPTION",
        "MDM_GF_FRAME_SUB_GF_SCENE",
        "MDM_GF_GAME_SUB_S_SHARE_SERVER_ID",
        "Game_Event_Table_User",
        "MDM_GF_GAME_SUB_S_CARD_EXCHANGE_RESULT",
        "MDM_GF_GAME_SUB_S_GAME_INFO",
    };
    /// <summary>
    /// 单例析构属性
    /// </summary>
    public static GameManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        // The table array is created with the registration, so a Game_Event_Table_User message
        // arriving before Start finds it.
        m_player = new TablePlayer[Global.GAME_PLAYER];
        // Registers for every name in m_Messages. OnDestroy removes the same list.
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    void Start()
    {
        MessageEvent.Instance.SendMessage("Game_Event_Set_Timer_Active", false);
        // Room join and create panels are found by their clone names and destroyed once the game
        // scene starts.
        if (GameObject.Find("JoinRoomPanel(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("JoinRoomPanel(Clone)"));
        }
        if (GameObject.Find("CreateRoomPanel(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("CreateRoomPanel(Clone)"));
        }
    }
    //私有化控制度
    private TablePlayer[] m_player;
    private string roomIdText = string.Empty;
    void OnDestroy()
    {
        // Resets the round so that 0 means no round info has been received.
        m_CurRound = 0;
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }
    void OnGUI()
    {

    }
    private void Send()
    {
        MessageEvent.Instance.SendMessage("Send_Game_Chat", "aaaa");
    }
    /// <summary>
    /// 分析游戏引擎发过来的数据
    /// </summary>
    public void Execute(Message message)
    {
        // Several names here are also handled by GameInfoManager. Each registered component gets
        // its own Execute call.
        Log.Debug("GameMgr:" + message.ToString());
        switch (message.Name)
        {
            case "MDM_GR_USER_SUB_GR_USER_COME":
                break;
            case "MDM_GR_USER_SUB_GR_USER_STATUS"://用户状态改变通知
                OnUserStatus((CMD_GR_UserStatus)message.Body);
                break;
            case "Game_Event_OnClick_Dissmission":
                OnDissmisionClick();
                break;
            case "Game_Event_OnClick_Ready":
                OnReadyClick();
                break;
            case "Game_Event_OnClick_Invite":
                OnInviteClick();
                break;
            case "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG"://换3张牌
                CmdXueLiu.CMD_S_HuanSanZhang hsz = new CmdXueLiu.CMD_S_HuanSanZhang();
                hsz.Init((byte[])message.Body);
                OnHuanSanZhang(hsz);
                break;
            case "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN"://定盾牌
                CmdXueLiu.CMD_S_QueDingPaiDun qdpd = new CmdXueLiu.CMD_S_QueDingPaiDun();
                qdpd.Init((byte[])message.Body);
                OnQueDingPaiDun(qdpd);
                break;
            case "MDM_GF_GAME_SUB_S_GAME_START":
                CmdXueLiu.CMD_S_GameStart start = new CmdXueLiu.CMD_S_GameStart();
                start.Init((byte[])message.Body);
                OnGameStart(start);
                break;
            case "MDM_GF_GAME_SUB_S_QUE_DING_HUAN_JIA":
                CmdXueLiu.CMD_S_QueDingHuanJia qdhj = new CmdXueLiu.CMD_S_QueDingHuanJia();
                qdhj.Init((byte[])message.Body);
                OnQueDingHuanJia(qdhj);
                break;
            case "MDM_GF_GAME_SUB_S_CARD_EXCHANGER":
                CmdXueLiu.CMD_S_CardExchanger ce = new CmdXueLiu.CMD_S_CardExchanger();
                ce.Init((byte[])message.Body);
                OnCardExchanger(ce);
                break;
            case "MDM_GF_GAME_SUB_S_NOTIFY_USER_HU"://通知胡牌
                CmdXueLiu.CMD_S_NotifyUserHu uhi = new CmdXueLiu.CMD_S_NotifyUserHu();
                uhi.Init((byte[])message.Body);
                OnUserHu(uhi);
                break;
            case "MDM_GF_GAME_SUB_S_GAME_END"://游戏结束
                // The diamond count is requested before the end packet is decoded and forwarded.
                MessageEvent.Instance.SendMessage("Game_Event_Send_GetDiamond_Count", null);
                CmdXueLiu.CMD_S_GameEnd gend = new CmdXueLiu.CMD_S_GameEnd();
                gend.Init((byte[])message.Body);
                OnGameEnd(gend);
                break;
            case "MDM_GF_GAME_SUB_S_SHARE_SERVER_ID":
                //房间号
                CmdBaofang.CMD_S_ShareServerID shareid = new CmdBaofang.CMD_S_ShareServerID();
                shareid.Init((byte[])message.Body);
                Log.Debug("房间号：" + shareid.dwShareServerID);
                // The padded room ID is kept only for the invite share text.
                roomIdText = shareid.dwShareServerID.ToString("D6");
                break;
            case "MDM_GF_FRAME_SUB_GF_OPTION":
                CMD_GF_Option option = new CMD_GF_Option();
                option.Init((byte[])message.Body);
                OnGameOption(option);
                break;
            case "Game_Event_Table_User":
                OnTableUser((TablePlayer)message.Body);
                break;
            case "MDM_GF_GAME_SUB_S_CARD_EXCHANGE_RESULT":
                OnExchangeResult();
                break;
            case "MDM_GF_GAME_SUB_S_GAME_INFO": // 游戏信息
                CmdBaofang.CMD_S_GameInfo gameinfo = new CmdBaofang.CMD_S_GameInfo();
                gameinfo.Init((byte[])message.Body);
                // These values drive the round-1 checks for leaving and dismissing, and the invite
                // text.
                m_CurRound = gameinfo.cbCurrentRound;
                m_AllRound = gameinfo.cbTotalRound;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 玩家状态改变
    /// </summary>
    private void OnUserStatus(CMD_GR_UserStatus status)
    {
        if (status.dwUserID == DataManager.Instance.UserData.userID)
        {
            // Status is stored only for the local user. Leaving happens when that user is null or
            // free in round 1 while the game is free.
            m_UserStatu = status.cbUserStatus;
            if (status.cbUserStatus == Global.US_NULL || status.cbUserStatus == Global.US_FREE)
            {
                if (m_CurRound == 1 && m_GameStatu == Global.GS_MJ_FREE)
                {
                    LeftGameScene();
                }
            }
        }
    }
    /// <summary>
    /// 离开游戏场景
    /// </summary>
    private void LeftGameScene()
    {
        // The game socket is closed and the login server reconnected before the main panel is
        // shown. A main panel that already exists is not created twice.
        SocketManage.Instance.CloseSoket(SocketCode.GameServer);
        SocketManage.Instance.ConnectLoginServer();
        if (GameObject.Find("MainPanel(Clone)") == null)
        {
            UIManage.Instance.ShowPrefabs("Prefabs/UI/Main/MainPanel", "MainPanel", null);
        }
        UIManage.Instance.HidePrefabs(gameObject);
    }

    private void OnTableUser(TablePlayer player)
    {
        // Each seat gets a fresh copy of the player's fields. ChairID must be below
        // Global.GAME_PLAYER, or the array index throws. A repeated chair replaces the earlier
        // entry.
        m_player[player.ChairID] = new TablePlayer();
        m_player[player.ChairID].ChairID = player.ChairID;
        m_player[player.ChairID].Nickname = player.Nickname;
        m_player[player.ChairID].UserID = player.UserID;
        m_player[player.ChairID].UserIP = player.UserIP;
        m_player[player.ChairID].cbGender = player.cbGender;
        m_player[player.ChairID].faceurl = player.faceurl;

        Debug.Log("name:" + player.Nickname + ",自己的URL：" + player.faceurl);
        // The whole seat array is broadcast, including empty null seats.
        MessageEvent.Instance.SendMessage("Game_Event_Set_TableUser", m_player);
    }
    /// <summary>
    /// 定盾牌
    /// </summary>
    /// <param name="data"></param>
    private void OnQueDingPaiDun(CmdXueLiu.CMD_S_QueDingPaiDun data)
    {
        //定换家表现
        MessageEvent.Instance.SendMessage("Show_Anima_Head", null);

        //设置计时器
        MessageEvent.Instance.SendMessage("Game_Event_Set_Timer_Active", true);
        //骰子显示
        MessageEvent.Instance.SendMessage("Show_Anima_Sice", null);
    }
    /// <summary>
    /// 换3张牌
    /// </summary>
    private void OnHuanSanZhang(CmdXueLiu.CMD_S_HuanSanZhang data)
    {
        // The phase moves to choosing three cards, and the dice value is forwarded to the UI.
        OperateManager.Instance.SetIsMyTurn(true);
        m_GameStatu = Global.GS_MJ_XUAN_SAN_ZHANG;
        // 骰子数
        MessageEvent.Instance.SendMessage("Show_Anima_SiceCount", data.wSiceCount);
    }
    /// <summary>
    /// 换3张牌的时候的交换的牌的总数据
    /// </summary>
    private void OnCardExchanger(CmdXueLiu.CMD_S_CardExchanger data)
    {
        // The phase moves to deciding the exchange partner only when GameLogic.GetPlayerNum
        // returns 0 for the chair. The animation event is sent for every chair.
        int num = GameLogic.GetPlayerNum(data.wChairID);

        if (num == 0)
        {
            m_GameStatu = Global.GS_MJ_QUE_DING_HUAN_JIA;
        }
        MessageEvent.Instance.SendMessage("Show_Anima_Huan3", data);

    }
    //换家表现
    private void OnQueDingHuanJia(CmdXueLiu.CMD_S_QueDingHuanJia data)
    {
        // The decoded struct is forwarded unchanged. GameInfoManager reads its wSiceCount to set
        // the direction arrow.
        MessageEvent.Instance.SendMessage("Show_Anima_QueDingHuanJia", data);
    }
    /// <summary>
    /// 交换牌的结果
    /// </summary>
    private void OnExchangeResult()
    {
        MessageEvent.Instance.SendMessage("Show_Anima_Huan3Result", null);
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="start"></param>
    private void OnGameStart(CmdXueLiu.CMD_S_GameStart start)
    {
        // The phase becomes play, and the banker chair is sent for the dealer marker.
        m_GameStatu = Global.GS_MJ_PLAY;
        //庄家标识显示
        MessageEvent.Instance.SendMessage("Game_Event_Set_Zhuang_User", start.wBankerUser);
    }
    /// <summary>
    /// 通知玩家胡牌
    /// </summary>
    /// <param name="userhu"></param>
    private void OnUserHu(CmdXueLiu.CMD_S_NotifyUserHu userhu)
    {
        // The phase changes to already-won only when the chair from GetPlayerChair(0) is among the
        // winners.
        if (userhu.bWinUser[GameLogic.GetPlayerChair(0)])
        {
            m_GameStatu = Global.GS_AREADY_HU;
        }
    }
    /// <summary>
    /// 本局游戏结束
    /// </summary>
    /// <param name="end"></param>
    private void OnGameEnd(CmdXueLiu.CMD_S_GameEnd end)
    {
        //重连刷新游戏当前局数
        MessageEvent.Instance.SendMessage("Game_Event_Send_GetRound", null);

        // Receivers expect element 0 to be the end packet and element 1 the seat array.
        ArrayList list = new ArrayList();
        list.Add(end);
        list.Add(m_player);
        MessageEvent.Instance.SendMessage("Show_Panel_GameEnd", list);
    }
    /// <summary>
    /// 配置状态游戏规则
    /// </summary>
    /// <param name="option"></param>
    private void OnGameOption(CMD_GF_Option option)
    {
        // The phase is taken from the server option. The turn timer is on in every phase except
        // free.
        m_GameStatu = option.bGameStatus;
        if (option.bGameStatus == Global.GS_MJ_FREE)//空闲状态
        {
            MessageEvent.Instance.SendMessage("Game_Event_Set_Timer_Active", false);
        }
        else//游戏状态
        {
            MessageEvent.Instance.SendMessage("Game_Event_Set_Timer_Active", true);
        }
        Log.Debug("配置信息 m_GameStatu = " + m_GameStatu);
    }

    /// <summary>
    /// 点击准备的按钮
    /// </summary>
    private void OnReadyClick()
    {
        MessageEvent.Instance.SendMessage("Game_Event_Send_UserReady", null);
    }
    /// <summary>
    /// 游戏邀请
    /// </summary>
    private void OnInviteClick()
    {
        Log.Debug("当前的局数：" + m_CurRound);

        if(Global.isAiPayID == false)
        {
            // With no round info yet (round 0), the text share is skipped.
            if (m_CurRound == 0)
                return;
            Debug.LogWarning("邀请好友:" + roomIdText);
            string url = "http://www.game.example/e/index.html";
            Debug.LogWarning("url:" + url);
            string shareTitle = "来这玩血流 房号" + roomIdText;
            // The text uses the room ID, the total rounds and the PiaoType that GameInfoManager
            // saved in PlayerPrefs.
            string shareIntroduction = "血流换3张，" + m_AllRound + "局，" + PlayerPrefs.GetString("PiaoType") + ",速度来战!";
            Wechat.Share(url, shareTitle, shareIntroduction, roomIdText);  
        }
        else
        {
            // Old Screenshot.png and Screen.png files are removed from persistentDataPath before a
            // new capture is taken.
            DeleteCatchPicture();
            Application.CaptureScreenshot("Screen.png", 0);
            StartCoroutine(SharePictureToFriend());
        }
    }
    private void DeleteCatchPicture()
    {
		string screenshotFilename = Application.persistentDataPath;
		
        screenshotFilename += "/Screenshot.png";
		
        if (System.IO.File.Exists(screenshotFilename))
        {
			
            // if so, delete it.
            System.IO.File.Delete(screenshotFilename);
        }
		
        screenshotFilename = Application.persistentDataPath;
        screenshotFilename += "/Screen.png";
        if (System.IO.File.Exists(screenshotFilename))
        {
			
            // if so, delete it.
            System.IO.File.Delete(screenshotFilename);
        }
    }
	
    IEnumerator SharePictureToFriend()
    {
        // Application.CaptureScreenshot writes the file later, not during the call, so the share
        // waits 1.4 seconds before reading it.
        yield return new WaitForSeconds(1.4f);
        if (Global.isAiPayID)
        {
            Wechat.ShareAiPayPicture("Screen.png");
        }
        else
        {
            Wechat.SharePicture("Screen.png");
        }
    }
    /// <summary>
    /// 解散游戏
    /// </summary>
    private void OnDissmisionClick()
    {
        Log.Debug("解散房间");
        // In round 1 while the game is free, the player exits locally. Otherwise a dismiss request
        // goes to the server.
        if (m_CurRound == 1 && m_GameStatu == Global.GS_MJ_FREE)
        {
            MessageEvent.Instance.SendMessage("Common_Event_ExitGame", null);
        }
        else
        {
            MessageEvent.Instance.SendMessage("Game_Event_Send_Dismission", null);
        }
    }
    /// <summary>
    /// 获取玩家状态
    /// </summary>
    public int GetUserStatu()
    {
        return m_UserStatu;
    }

    /// <summary>
    /// 获取游戏状态
    /// </summary>
    public int GetGameStatu()
    {
        // Returns the phase set by the server handlers or by SetGameStatu, whichever wrote last.
        return m_GameStatu;
    }
    /// <summary>
    /// 设置游戏状态
    /// </summary>
    public void SetGameStatu(int statu)
    {
        // Overwrites the phase directly. A later server packet can replace it again.
        m_GameStatu = statu;
    }
    /// <summary>
    /// 和第座位参数
    /// </summary>
    /// <returns></returns>
    public TablePlayer[] GetTableUser()
    {

        // Returns the live seat array. Empty seats are null, so callers check each entry, as
        // GameInfoManager does.
        return m_player;
    }


}
