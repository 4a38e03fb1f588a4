/*
 * Drives the game table's information bar: room number, round counter, cards left, the
 * exchange-direction arrow, the clock, chat and emotion bubbles, and the panels for the three-card
 * exchange. It reacts only to named messages delivered through MessageEvent to Execute, and it
 * sends request messages of its own in Start. InfoArray holds the room ID and the current and
 * total rounds, taken from server packets and read back when the game starts or a location message
 * arrives. It reads game status and the seat table from GameManager.Instance, so that manager's
 * state decides whether the location panel is shown or removed. Bubbles, emotions and masks are
 * placed by matching a user ID against the seat array.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Implements DFICommand so MessageEvent can call Execute for each registered name. Instance is
/// assigned in Awake, so it returns null to any caller that runs before this object's Awake.
/// </summary>
public class GameInfoManager : MonoBehaviour, DFICommand
{
    /// <summary>
    /// 单例
    /// </summary>
    private static GameInfoManager _instance;
    /// <summary>
    /// 房间ID
    /// </summary>
    public UILabel UI_RoomID;
    /// <summary>
    /// 漂的个数
    /// </summary>
    public UILabel UI_PiaoCount;
    /// <summary>
    /// 换牌方向
    /// </summary>
    public GameObject UI_ChangeCard;
    /// <summary>
    /// 当前局数
    /// </summary>
    public UILabel UI_Round;
    /// <summary>
    /// 剩余牌数
    /// </summary>
    public UILabel UI_ResidueCard;
    /// <summary>
    /// 按钮组
    /// </summary>
    public GameObject btn_Group;
    /// <summary>
    /// 开始房间ID
    /// </summary>
    public UILabel lb_StartRoomID;
    /// <summary>
    /// 聊天按钮
    /// </summary>
    public GameObject btn_Chat;
    /// <summary>
    /// 换3张按钮
    /// </summary>
    public GameObject btn_Exchange3Card;
    /// <summary>
    /// 设置按钮
    /// </summary>
    public GameObject btn_DisGame;
    /// <summary>
    /// 时间
    /// </summary>
    public UILabel UI_Time;
    /// <summary>
    /// 版本号
    /// </summary>
    public UILabel UI_Version;
    /// <summary>
    /// 换牌面板
    /// </summary>
    public GameObject exchangeCardPanel;
    /// <summary>
    /// 换牌Data对象
    /// </summary>
    public GameObject CardDataObject;
    /// <summary>
    /// 收到牌面板
    /// </summary>
    public GameObject ExchangeInCardPanel;
    /// <summary>
    /// 监听事件
    /// </summary>
    private string[] m_Events = new string[] {
        "MDM_GF_GAME_SUB_S_SHARE_SERVER_ID",//房间号
        "Show_Left_Card_Count",  //剩余牌数
        "MDM_GF_GAME_SUB_S_GAME_INFO",//游戏局数
        "Show_Anima_QueDingHuanJia",//定换家
        "Game_Event_Get_Exchange_Card",//交换的牌
        "Game_Event_Show_UserChat",//玩家的聊天框
        "Game_Event_Show_UserEmotion",//玩家的表情
        "MDM_GF_GAME_SUB_S_GAME_START",//游戏开始
        "Game_Event_ClearScene",//设置界面
        "Game_Event_Send_Huan3",//3张牌
        "Show_Panel_GameEnd", //游戏结束
        "Show_PlayBack_Hide_GameUI",//隐藏界面旧
        "Game_Event_Show_Huan3Button",//换牌按钮
        "MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END",//所有游戏进程结束
        "Game_Event_ReConnect_Sice_Count",//刷新骰子
        "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN",//确定盾牌
        "MDM_GF_FRAME_SUB_GF_SCENE",
        "MDM_GF_GAME_SUB_S_CARD_EXCHANGE_RESULT", //交换的牌
        "Game_Event_ReConnect_Get_Huan_Card", //重连的3张换牌
        "Game_Event_ReConnect_Que_Ding_Huan_Jia",//重连的定换家
        "Game_Event_Get_User_Location"//定位信息
    };

    /// <summary>
    /// 服务器ID和游戏局数
    /// </summary>
    private int[] InfoArray;
    void Awake()
    {
        // OnDestroy removes the same m_Events array, so any name added to the list is both
        // registered and unregistered.
        MessageEvent.Instance.RegMultiCmd(this, m_Events);
        _instance = this;
    }
    /// <summary>
    /// 态属性方便访问
    /// </summary>
    public static GameInfoManager Instance
    {
        get { return _instance; }
    }

    void Start()
    {

        // Slot 0 is the room ID, slot 1 the current round and slot 2 the total rounds.
        // SHARE_SERVER_ID and GAME_INFO write them, and GAME_START, the location handler and
        // GetServerIDAndGameRound read them.
        InfoArray = new int[3];
        // Only the three buttons are null-checked. UI_Version, btn_Group and the other labels are
        // used without checks, so they must be assigned in the inspector.
        if(btn_Chat!=null)
        {
            UIEventListener.Get(btn_Chat).onClick = ChatEvent;
        }
        if(btn_DisGame!=null)
        {
            UIEventListener.Get(btn_DisGame).onClick = SettingEvent;
        }
        if(btn_Exchange3Card!=null)
        {
            UIEventListener.Get(btn_Exchange3Card).onClick = Exchange3CardEvent;
        }
        // InvokeRepeating finds the method by its string name, so renaming UpDataClock stops the
        // clock without a compile error. The first call runs at once and then repeats every
        // second.
        InvokeRepeating("UpDataClock", 0f, 1f);
        UI_Version.text = "V " + Global.strVersion;
        // The button group stays hidden until OnGameStart or ShowGameInfo turns it on.
        btn_Group.SetActive(false);
        // Handlers were registered in Awake, so replies to these three requests, such as the room
        // ID and round info, reach Execute.
        MessageEvent.Instance.SendMessage("Game_Event_Send_SitSuccess", null);
        MessageEvent.Instance.SendMessage("Game_Event_Send_GetRoomID", null);
        MessageEvent.Instance.SendMessage("Game_Event_Send_GetRound", null);
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Events);
    }
    /// <summary>
    /// 消息响应
    /// </summary>
    /// <param name="msg"></param>
    public void Execute(Message msg)
    {
        // The body type depends on the message name. MDM_ packets arrive as raw byte[] and are
        // decoded with Init. Game_ and Show_ events carry ready-made objects, ints or strings, and
        // a wrong type throws InvalidCastException at the cast.
        switch (msg.Name)
        {
            case "MDM_GF_GAME_SUB_S_SHARE_SERVER_ID":
            CmdBaofang.CMD_S_ShareServerID shareid = new CmdBaofang.CMD_S_ShareServerID();
                shareid.Init((byte[])msg.Body);
                InfoArray[0] = (int)shareid.dwShareServerID;
                // "D6" pads to six digits, so an ID of 1234 shows as "房间号:001234". The same padded
                // string goes to UI_RoomID and PlayerPrefs.
                lb_StartRoomID.text = "房间号:" + shareid.dwShareServerID.ToString("D6"); //房间号
                if (UI_RoomID != null)
                {
                    UI_RoomID.text = shareid.dwShareServerID.ToString("D6");
                }


                // The padded ID is stored under "RoomID" so other code can read it from
                // PlayerPrefs.
                PlayerPrefs.SetString("RoomID", shareid.dwShareServerID.ToString("D6"));
                break;
            case "Show_Left_Card_Count":
                int Cardcount = (int)msg.Body;  //剩余牌数
                // A body of 55 shows as "55张".
                UI_ResidueCard.text = Cardcount.ToString() + "张";
                break;
            case "MDM_GF_GAME_SUB_S_GAME_INFO":
                CmdBaofang.CMD_S_GameInfo gameinfo = new CmdBaofang.CMD_S_GameInfo();
                gameinfo.Init((byte[])msg.Body);
                InfoArray[1] = gameinfo.cbCurrentRound;  //游戏局数
                InfoArray[2] = gameinfo.cbTotalRound;
                // Shows current over total, e.g. round 2 of 8 as "2/8". Global.AllRound keeps the
                // total for other code.
                UI_Round.text = string.Format("{0}/{1}", gameinfo.cbCurrentRound.ToString(), gameinfo.cbTotalRound.ToString());

                Global.AllRound = gameinfo.cbTotalRound;
                //漂一
				if (gameinfo.cbPiaoCount == 1)
                {
					// When Global.isWeChatID is true the label shows the count. Otherwise the
					// label object is hidden. PiaoType is saved in either case and is later put
					// into GameManager's invite text. A count outside 1 to 3 leaves the label and
					// the saved PiaoType unchanged.
					if (Global.isWeChatID)
					{
						UI_PiaoCount.text = "漂1";
					}
					else 
					{
						UI_PiaoCount.gameObject.SetActive(false);
					}
                    PlayerPrefs.SetString("PiaoType", "漂1");
                }
                else if (gameinfo.cbPiaoCount == 2)
                {
					if (Global.isWeChatID)
					{
						UI_PiaoCount.text = "漂2";
					}
					else 
					{
						UI_PiaoCount.gameObject.SetActive(false);
					}  PlayerPrefs.SetString("PiaoType", "漂2");
                }
                else if (gameinfo.cbPiaoCount == 3)
                {
					if (Global.isWeChatID)
					{
						UI_PiaoCount.text = "漂3";
					}
					else 
					{
						UI_PiaoCount.gameObject.SetActive(false);
					}  
                    PlayerPrefs.SetString("PiaoType", "漂3");
                }

                // Location is not sent when the server control value is below the client's and
                // ChannelID is 1. Otherwise it is sent only in round 1.
                if (Global.ServerContral < Global.ClientContral && Global.ChannelID == (int)ChannelIDCode.CIC360)
                {
                }
                else
                {
                    //发送GPS
                    if(InfoArray[1] == 1)
                    {
                        // The location request is sent only while the round just stored in
                        // InfoArray[1] is 1.
                        MessageEvent.Instance.SendMessage("Game_Event_Send_User_Location", null);
                    }
                   
                }
               
                break;
            //骰子数
            case "Show_Anima_QueDingHuanJia":
                CmdXueLiu.CMD_S_QueDingHuanJia QueDingHuanJia = (CmdXueLiu.CMD_S_QueDingHuanJia)msg.Body;
                // Only the high byte of the 16-bit value is used. For example, 0x0305 gives 3, and
                // ShowVsRound then sets the "dir1" sprite.
                int SiceCount = (QueDingHuanJia.wSiceCount >> 8) & 0xFF;
                ShowVsRound(SiceCount);
                break;
            //交换的牌
            case "Game_Event_Get_Exchange_Card":
                // Element 0 holds the cards received and element 1 the cards given out, as
                // ReConnectStatusPlay reads them.
                System.Collections.ArrayList list = (System.Collections.ArrayList)msg.Body;
                ReConnectStatusPlay(list);
                break;
            //换三张
            case "Game_Event_ReConnect_Get_Huan_Card":
                System.Collections.ArrayList list2 = (System.Collections.ArrayList)msg.Body;
                    ReConnectStatusHuan3Zhang(list2);
                break;
            case "Game_Event_ReConnect_Que_Ding_Huan_Jia":
                ReConnectStatusQueDingHuanJia((CmdXueLiu.CMD_S_StatusQueDingHuanJia)msg.Body);
                break;
            //说话气泡
            case "Game_Event_Show_UserChat":
                ShowUserVoicePanel((string)msg.Body);
                break;
            case "Game_Event_Show_UserEmotion":
                ShowUserEmotion((CMD_GR_UserChat)msg.Body);
                break;
            case "MDM_GF_GAME_SUB_S_GAME_START":
                // These are the round values from the most recent GAME_INFO. They are still 0 if
                // none has arrived.
                PlayerPrefs.SetInt("Cur_Round", InfoArray[1]);
                PlayerPrefs.SetInt("All_Round", InfoArray[2]);

                // The location panel is removed at game start, and also on QUE_DING_PAI_DUN and on
                // a non-free scene.
                DestroyUserLocationPanel();
                OnGameStart();
                break;
            case "Game_Event_ClearScene":
                // After a scene clear, the round is requested again and the in-game buttons are
                // shown.
                MessageEvent.Instance.SendMessage("Game_Event_Send_GetRound", null);
                OnGameStart();
                break;
            case "Show_Panel_GameEnd":
                // Game end resets the exchange UI: the button and both card panels are hidden and
                // the arrow goes back to "dir4".
                btn_Exchange3Card.SetActive(false);
                exchangeCardPanel.SetActive(false);
                ExchangeInCardPanel.SetActive(false);
                UI_ChangeCard.GetComponent<UISprite>().spriteName = "dir4";
                break;
            case "Show_PlayBack_Hide_GameUI":
                hideGameInfo();
                break;
            case "Game_Event_ReConnect_Sice_Count":
                int sice = (int)msg.Body;
                ShowVsRound(sice);
                break;
            case "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN":
                DestroyUserLocationPanel();
                break;
            case "MDM_GF_FRAME_SUB_GF_SCENE":
                // This reads whatever status GameManager last stored, such as the one set by
                // GF_OPTION.
                if(GameManager.Instance.GetGameStatu() != Global.GS_MJ_FREE)
                {
                    DestroyUserLocationPanel();
                }              
                break;
            case "MDM_GF_GAME_SUB_S_CARD_EXCHANGE_RESULT":
                CmdXueLiu.CMD_S_ExchangeCardResult exchangeResult = new CmdXueLiu.CMD_S_ExchangeCardResult();
                exchangeResult.Init((byte[])msg.Body);
                ExchangeCardResult(exchangeResult);
                break;
            case "Game_Event_Get_User_Location":
                // The location panel opens only in round 1 while the game is free, and only when
                // none exists yet. The "(Clone)" suffix is the name Unity gives instantiated
                // prefabs.
                if(InfoArray[1] ==1 && GameManager.Instance.GetGameStatu() == Global.GS_MJ_FREE)
                {
                    if(GameObject.Find("UserLocationView(Clone)") == null)
                    {
                        GameObject GpsPanel = Resources.Load("Prefabs/UI/Game/UserLocationView") as GameObject;
                        // GamePanel(Clone) is looked up by name and becomes the parent of the new
                        // panel. The raw bytes are passed on to UserLocationView for parsing.
                        GpsPanel = NGUITools.AddChild(GameObject.Find("GamePanel(Clone)"), GpsPanel);
                        GpsPanel.GetComponent<UserLocationView>().GetUserPosition((byte[])msg.Body);
                    }
                }
                break;
            default:
                break;
        }
    }
    private void DestroyUserLocationPanel()
    {
        // When no object with that name exists, the method does nothing.
        if (GameObject.Find("UserLocationView(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("UserLocationView(Clone)"));
        }
    }
    /// <summary>
    /// 更新UI时间
    /// </summary>
    private void UpDataClock()
    {
        // A 24-hour format, so 2:05 PM shows as "14:05".
        UI_Time.text = DateTime.Now.ToString("HH:mm");
    }

    /// <summary>
    /// 换牌显示，视角朝向
    /// </summary>
    /// <param name="SiceCount"></param>
    public void ShowVsRound(int SiceCount)
    {
        // Dice values map in pairs: 1–2 give "dir3", 3–4 give "dir1" and 5–6 give "dir2". Any
        // other value leaves the current sprite as it is.
        switch (SiceCount)
        {
            case 1:
            case 2:
                //控制朝向向右
                UI_ChangeCard.GetComponent<UISprite>().spriteName = "dir3";
                break;
            case 3:
            case 4:
                //控制朝向向上
                UI_ChangeCard.GetComponent<UISprite>().spriteName = "dir1";
                break;
            case 5:
            case 6:
                //控制朝向向左
                UI_ChangeCard.GetComponent<UISprite>().spriteName = "dir2";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 聊天按钮
    /// </summary>
    private void ChatEvent(GameObject btn)
    {
        SoundManager.Instance.PlayButtonSound();
        // A new chat panel is added under "UI Root" on every click. It does not check for one that
        // is already open.
        GameObject chatPanel = Resources.Load("Prefabs/UI/GameChat/GameChatPanel") as GameObject;
        NGUITools.AddChild(GameObject.Find("UI Root"), chatPanel);
    }
    /// <summary>
    /// 设置按钮
    /// </summary>
    private void SettingEvent(GameObject btn)
    {
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.ShowPanel("Prefabs/UI/Setting/SettingPanel");
    }
    /// <summary>
    /// 换牌按钮
    /// </summary>
    private void Exchange3CardEvent(GameObject btn)
    {
       
        // Each panel flips its own active flag. If only one is visible, a click swaps which one
        // shows rather than opening both.
        ExchangeInCardPanel.SetActive(!ExchangeInCardPanel.activeSelf);
        exchangeCardPanel.SetActive(!exchangeCardPanel.activeSelf);
    }
    /// <summary>
    /// 交换牌结果的处理
    /// </summary>
    /// <param name="ExchangeResult"></param>
    private void ExchangeCardResult(CmdXueLiu.CMD_S_ExchangeCardResult ExchangeResult)
    {
        // Cards given out go to exchangeCardPanel, which is shown. Cards received go to
        // ExchangeInCardPanel, which stays as it is until the exchange button toggles it.
        btn_Exchange3Card.SetActive(true);
        exchangeCardPanel.SetActive(true);
        exchangeCardPanel.GetComponent<Exchange3CardManager>().SetInfo(ExchangeResult.cbExchangeOutCard);
        ExchangeInCardPanel.GetComponent<Exchange3CardManager>().SetInfo(ExchangeResult.cbExchangeInCard);
    }
    /// <summary>
    /// 开始游戏发送的消息
    /// </summary>
    private void OnGameStart()
    {
        btn_Group.SetActive(true);
        // Hides the pre-game room label once the in-game button group appears.
        lb_StartRoomID.gameObject.SetActive(false);
    }
    /// <summary>
    /// 换牌处理
    /// </summary>
    /// <param name="list"></param>
    private void ReConnectStatusPlay(System.Collections.ArrayList list)
    {
        // The arrays are placed in reverse order: Out fills exchangeCardPanel and In fills
        // ExchangeInCardPanel.
        byte[] In = (byte[])list[0];
        byte[] Out = (byte[])list[1];
        btn_Exchange3Card.SetActive(true);
        exchangeCardPanel.SetActive(true);

        exchangeCardPanel.GetComponent<Exchange3CardManager>().SetInfo(Out);
        ExchangeInCardPanel.GetComponent<Exchange3CardManager>().SetInfo(In);
    }
    /// <summary>
    /// 处理换3张牌在重连的处理
    /// </summary>
    /// <param name="list">状态重连的牌和先show的3张换牌</param>
    private void ReConnectStatusHuan3Zhang(System.Collections.ArrayList list)
    {
        // state is indexed by the chair that GameLogic.GetPlayerChair(0) returns. Only when that
        // entry is true are the three cards in huan3 shown.
        bool[] state = (bool[])list[0];
        byte[] huan3 = (byte[])list[1];

        if (state[GameLogic.GetPlayerChair(0)])//家
        {
            exchangeCardPanel.SetActive(true);
            exchangeCardPanel.GetComponent<Exchange3CardManager>().SetInfo(huan3);
        }
    }
    /// <summary>
    /// 重连状态下的定换家的处理
    /// </summary>
    /// <param name="HuanJia"></param>
    private void ReConnectStatusQueDingHuanJia(CmdXueLiu.CMD_S_StatusQueDingHuanJia HuanJia)
    {
        // The panel is filled only when all three out-card slots are nonzero. A zero in any slot
        // leaves it hidden.
        if (HuanJia.cbExchangeOutCard[0] != 0 && HuanJia.cbExchangeOutCard[1] != 0 && HuanJia.cbExchangeOutCard[2] != 0)
        {
            exchangeCardPanel.SetActive(true);
            exchangeCardPanel.GetComponent<Exchange3CardManager>().SetInfo(HuanJia.cbExchangeOutCard);
        }
    }
    /// <summary>
    /// 处理聊天内容
    /// </summary>
    private void ShowUserVoicePanel(string UserID)
    {
        // UserID is a numeric string compared against each seat. Every matching seat gets a bubble
        // with fixed text, because the loop does not stop at the first match.
        TablePlayer[] mplayer = GameManager.Instance.GetTableUser();
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            // Convert.ToUInt32 is called on every loop pass and throws on non-numeric text. The
            // loop skips an empty seat.
            if (mplayer[i] != null && mplayer[i].UserID == Convert.ToUInt32(UserID))
            {
                GameObject parentBubble = GameUIManager.Instance.getParentPoc((ushort)i);

                if (parentBubble == null)
                {
                    // A missing bubble parent ends the whole method, so later seats are not
                    // checked.
                    return;
                }
                GameObject cb = Resources.Load("Prefabs/UI/GameChat/ChatBubble") as GameObject;
                NGUITools.AddChild(parentBubble, cb);
                // The bubble is added first, then its text is set through
                // ChatBubbleManager.Instance.
                ChatBubbleManager.Instance.SetInfo("。。。");
            }
        }
    }
    /// <summary>
    /// 聊天和表情
    /// </summary>
    private void ShowUserEmotion(CMD_GR_UserChat chat)
    {
        // The message bytes are turned into a string before any matching is done.
        string str = Utility.GetPlatfromEncodingString(chat.szChatMessage);

        //查找系统里面的表情
        int number = -1;
        string[] EC = GameChatPanelManager.easychat_male;
        string strto = str;
        // A message of the exact form "{i}", with i inside easychat_male, is replaced by that
        // phrase, and its index is broadcast as Game_Chat_Number. Any other text is left
        // unchanged.
        for (int i = 0; i < EC.Length; i++)
        {
            if (strto == "{" + i.ToString() + "}")
            {
                strto = EC[i];
                number = i;
                MessageEvent.Instance.SendMessage("Game_Chat_Number", number);
                // Indices 8 and 9 do not show a bubble. They only set or clear the sender's head
                // mask and then return.
                if (i == 8)
                {
                    ShowHeadMask(chat.dwSendUserID);
                    return;
                }
                else if (i == 9)
                {
                    HideHeadMask(chat.dwSendUserID);
                    return;
                }
                Debug.Log("聊天内容：" + strto + ",number:" + number);
                break;
            }
            else
            {
                // Each non-matching pass resets strto to the raw text, so only an exact match
                // replaces it.
                strto = str;
            }
        }
        //播放表情
        string strss = str;
        // "{10}" through "{29}" play an animated emotion instead of a bubble. This check uses the
        // raw text, so it runs even if the first loop matched.
        for (int j = 10; j < 30; j++)
        {
            if (strss == "{" + j.ToString() + "}")
            {
                PlayUserEmotion(chat.dwSendUserID, j);
                return;
            }
        }

        // Plain text, or the phrase found above, is shown in a bubble above each seat whose user
        // ID matches the sender.
        TablePlayer[] mplayer = GameManager.Instance.GetTableUser();
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (mplayer[i] != null && mplayer[i].UserID == chat.dwSendUserID)
            {
                GameObject parentBubble = GameUIManager.Instance.getParentPoc((ushort)i);
                if (parentBubble == null)
                {
                    return;
                }
                GameObject cb = Resources.Load("Prefabs/UI/GameChat/ChatBubble") as GameObject;

                NGUITools.AddChild(parentBubble, cb);
                ChatBubbleManager.Instance.SetInfo(strto);
            }
        }


    }
    /// <summary>
    /// 播放表情 
    /// </summary>
    private void PlayUserEmotion(uint userid, int num)
    {
        // The prefab index is the code minus 10, so "{12}" loads Emotion2. It is loaded once and
        // added at each matching seat.
        GameObject emotion = Resources.Load("Prefabs/UI/Anima/Emotion/Emotion" + (num - 10).ToString()) as GameObject;
        TablePlayer[] mplayer = GameManager.Instance.GetTableUser();
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (mplayer[i] != null && mplayer[i].UserID == userid)
            {
                GameObject parentBubble = GameUIManager.Instance.getParentPoc((ushort)i);

                if (parentBubble == null)
                {
                    return;
                }
                NGUITools.AddChild(parentBubble, emotion);
            }
        }
    }
    /// <summary>
    /// 显示本地蒙黑
    /// </summary>
    private void ShowHeadMask(uint UserID)
    {
        TablePlayer[] mplayer = GameManager.Instance.GetTableUser();
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (mplayer[i] != null && mplayer[i].UserID == UserID)
            {
                // The seat index i is sent, not the user ID.
                MessageEvent.Instance.SendMessage("Show_User_Left_Mask", i);
            }
        }
    }
    /// <summary>
    /// 隐藏本地蒙黑
    /// </summary>
    private void HideHeadMask(uint UserID)
    {
        TablePlayer[] mplayer = GameManager.Instance.GetTableUser();
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (mplayer[i] != null && mplayer[i].UserID == UserID)
            {
                MessageEvent.Instance.SendMessage("Show_User_Back_Mask", i);
            }
        }
    }

    /// <summary>
    /// 获取服务房间ID和游戏局数
    /// </summary>
    /// <returns>服务器id</returns>
    public int[] GetServerIDAndGameRound()
    {
        // Returns the live array itself, so a caller sees later updates and any change it makes to
        // the array.
        return InfoArray;
    }
    /// <summary>
    /// 设置房间号和游戏局数
    /// </summary>
    /// <param name="roomid">房间号</param>
    /// <param name="round">局数</param>
    public void SetGameInfo(string roomid, string round)
    {
        // The labels are set straight away. ShowGameInfo runs from the coroutine given 1.0f, which
        // hides the exchange button and shows the button group.
        StartCoroutine(Utility.Wait(1.0f, ShowGameInfo));
        UI_RoomID.text = roomid;
        UI_Round.text = "第" + round + "局";
    }
    /// <summary>
    /// 显示游戏数据
    /// </summary>
    private void ShowGameInfo()
    {
        btn_Exchange3Card.SetActive(false);
        btn_Group.SetActive(true);
        lb_StartRoomID.gameObject.SetActive(false);
    }



    /// <summary>
    /// 回放功能隐藏界面
    /// </summary>
    private void hideGameInfo()
    {
        // Only the clock label is hidden. The repeating UpDataClock call keeps writing to it.
        UI_Time.gameObject.SetActive(false);
        btn_Chat.SetActive(false);
        btn_DisGame.SetActive(false);
    }
}
