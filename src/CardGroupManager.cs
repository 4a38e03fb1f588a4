/*
 * Keeps the local player's mahjong hand and turns server game messages and client UI events into
 * hand edits and further events for the card views. Execute receives each name in m_Messages from
 * MessageEvent, parses the byte body into a CmdXueLiu structure and passes it to one On* handler.
 * The handlers rewrite HandCardData, start Timer countdowns and post events such as
 * Game_Event_Card_Update_HandCard, mostly with ArrayList payloads. GameLogic.GetPlayerNum maps
 * chairs to seats, and seat 0 is the local player, whose card objects sit under HandCardGroup[0].
 * After the hand changes, FindTingGroup and StartAnalyse work out which discard leaves which
 * waiting cards, sharing the counters JiangNumber and JiangCount. OnGameScene rebuilds the table
 * from a status snapshot when the client reconnects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Receives its messages through the DFICommand interface: MessageEvent calls Execute for each
/// registered name, and other components reach it through the static Instance.
/// </summary>
public class CardGroupManager : MonoBehaviour, DFICommand
{
    /// <summary>
    /// Set in Awake, so Instance stays null until this component has awoken, and it points at the
    /// last instance to awake.
    /// </summary>
    private static CardGroupManager _instance;
    int HandWidth;				//手牌与底边间距
    int HandHeight;             //手牌与底部间距

    /// <summary>
    /// The local hand as card bytes. Most handlers replace it with a new array from GameLogic
    /// rather than editing it in place, so a reference taken earlier through GetHandCardData can go
    /// stale.
    /// </summary>
    byte[] HandCardData;			//数据：手牌

    public GameObject GameBG;			//游戏背景
    public GameObject[] HandCardGroup;	//物体：我的手牌
    public GameObject[] OperateCardGrid;//物体：操作中的牌
    public GameObject SendCard0;		//物体：我的发的牌
    /// <summary>
    /// Discarded card values. The round-start handlers clear it, OnStatusPlay refills it from every
    /// seat's discards on reconnect, and other code changes it through the public list methods near
    /// the end of the class.
    /// </summary>
    List<byte> OutCardData = new List<byte>();
    /// <summary>
    /// Maps a card the player could discard to the cards that would then complete the hand.
    /// FindTingGroup rebuilds it, and GetTingList and GetTingGroup read it.
    /// </summary>
    private Dictionary<byte, List<byte>> TingGroup = new Dictionary<byte, List<byte>>();

    public static CardGroupManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Names registered in Awake and removed in OnDestroy. A name reaches a handler only if Execute
    /// has a case with exactly the same string.
    /// </summary>
    string[] m_Messages = new string[]		//消息列表
    {
        //------------服务器消息------------
        "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG", 
        "MDM_GF_GAME_SUB_S_GAME_START", 
        "MDM_GF_GAME_SUB_S_CARD_EXCHANGER",
        "MDM_GF_GAME_SUB_S_OUT_CARD",
        "MDM_GF_GAME_SUB_S_SEND_CARD",
        "MDM_GF_GAME_SUB_S_GAME_END",
        "MDM_GF_GAME_SUB_S_OPERATE_RESULT",
        "MDM_GF_GAME_SUB_S_NOTIFY_USER_HU",
        "MDM_GF_FRAME_SUB_GF_SCENE",

        //------------客户端消息------------            
        "Game_Event_Send_UserReady",
        "Game_Event_OnClick_Huan3OK",
        "Game_Event_OnClick_Huan3ReChoose",
        "Game_Event_Card_On_SendCard",
        "Game_Event_Card_On_UpdateHandCard",
        "Game_Event_Operate_OnClick",
        "Game_Event_OutCard_OnClick",
        "Game_Event_Show_Operate_Move",
        "Game_Event_Clear_CurOutCard",
    };

    /// <summary>
    /// Reads and writes the game status kept by GameManager. The getter returns 0 when
    /// GameManager.Instance is null, but the setter calls it without checking.
    /// </summary>
    private int m_GameStatu
    {
        get
        {
            if (GameManager.Instance != null)
            {
                return GameManager.Instance.GetGameStatu();
            }
            else
            {
                return 0;
            }
			
        }

        set
        {
            GameManager.Instance.SetGameStatu(value);
        }
    }

    void Awake()
    {
        _instance = this;
        // Registration happens in Awake, so messages posted before this object awakes are not
        // delivered to it.
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    void OnDestroy()
    {
        // Unregisters the same array used in Awake, so no message is routed to a destroyed
        // component.
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    //执行
    public void Execute(Message message)
    {
        // Server cases build a CmdXueLiu structure, call Init with the raw body bytes and pass it
        // on. Client cases read Body directly as the type the sender used, so a body of another
        // type makes the cast throw.
        switch (message.Name)
        {
            case "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG":            //交换三张
                CmdXueLiu.CMD_S_HuanSanZhang HuanS = new CmdXueLiu.CMD_S_HuanSanZhang();
                HuanS.Init((byte[])message.Body);
                OnHuanSanZhang(HuanS);
                break;

            case "MDM_GF_GAME_SUB_S_GAME_START":                //游戏开始
                CmdXueLiu.CMD_S_GameStart start = new CmdXueLiu.CMD_S_GameStart();
                start.Init((byte[])message.Body);
                OnGameStart(start);
                break;

            case "MDM_GF_GAME_SUB_S_CARD_EXCHANGER":            //服交换卡牌返回
                CmdXueLiu.CMD_S_CardExchanger exchanger = new CmdXueLiu.CMD_S_CardExchanger();
                exchanger.Init((byte[])message.Body);
                OnCardExchanger(exchanger);
                break;

            case "MDM_GF_GAME_SUB_S_OUT_CARD":                   //玩家出牌
                // Before a discard, an operation result or a win is applied, every script under
                // the local hand object is asked to run UpsetSelf.
                HandCardGroup[0].BroadcastMessage("UpsetSelf");
                CmdXueLiu.CMD_S_OutCard outcard = new CmdXueLiu.CMD_S_OutCard();
                outcard.Init((byte[])message.Body);
                OnOutCard(outcard);
                break;

            case "MDM_GF_GAME_SUB_S_SEND_CARD":                 //发牌
                CmdXueLiu.CMD_S_SendCard sendcard = new CmdXueLiu.CMD_S_SendCard();
                sendcard.Init((byte[])message.Body);
                OnSendCard(sendcard);
                break;

            case "MDM_GF_GAME_SUB_S_OPERATE_RESULT":            //操作结果
                HandCardGroup[0].BroadcastMessage("UpsetSelf");
                CmdXueLiu.CMD_S_OperateResult result = new CmdXueLiu.CMD_S_OperateResult();
                result.Init((byte[])message.Body);
                OnOperateResult(result);
                break;

            case "MDM_GF_GAME_SUB_S_NOTIFY_USER_HU":        //玩家游戏结束
                HandCardGroup[0].BroadcastMessage("UpsetSelf");
                CmdXueLiu.CMD_S_NotifyUserHu userhu = new CmdXueLiu.CMD_S_NotifyUserHu();
                userhu.Init((byte[])message.Body);
                OnUserHu(userhu);
                break;

            case "MDM_GF_FRAME_SUB_GF_SCENE":
                OnGameScene((byte[])message.Body);
                break;

            case "Game_Event_OnClick_Huan3OK":              //客户端 点击确认换3张
                OnHuan3OK();
                break;

            case "Game_Event_OnClick_Huan3ReChoose":        //客户端 点击重选换3张
                OnHuan3ReChoose();
                break;

            case "Game_Event_Card_On_SendCard":             //卡牌动画，自己发牌动画完成
                // The local draw animation has finished, so the ting search runs on the hand that
                // now includes the drawn card added in OnSendCard.
                FindTingGroup();
                break;
            case "Game_Event_Card_On_UpdateHandCard":       //卡牌动画，刷新手牌完成
                // After a hand refresh, the ting search runs only during normal play, so refreshes
                // during the exchange phase do not mark cards.
                if (m_GameStatu == Global.GS_MJ_PLAY)
                {
                    FindTingGroup();
                }
                break;

            case "Game_Event_OutCard_OnClick":              //客户端 点击出牌
                // The body must be a boxed byte. TimeOut_OutCard also posts this event, so
                // auto-discards come through the same path.
                OnOutCard0((byte)message.Body);
                break;
            case "Game_Event_Show_Operate_Move":     //显示自己的操作提示
                HandCardGroup[0].BroadcastMessage("OperateMove", (byte)message.Body);
                break;

        }
    }

    void OnGUI()
    {

    }

    //换3张交换完成开始换
    private void OnHuanSanZhang(CmdXueLiu.CMD_S_HuanSanZhang data)
    {
        // A new deal starts an empty discard list.
        OutCardData.Clear();

        Debug.Log("分发手牌");
        // Seats start at 1 because seat 0 is the local hand, which gets real card data below. The
        // seat matching wCurrentUser shows 14 backs and the others 13.
        for (int i = 1; i < Global.GAME_PLAYER; i++)
        {
            ArrayList list = new ArrayList();
            list.Add(i);
            if (i == GameLogic.GetPlayerNum(data.wCurrentUser))
            {
                list.Add(14);
            }
            else
            {
                list.Add(13);
            }
            // The payload is [seat, card count].
            MessageEvent.Instance.SendMessage("Game_Event_Card_HandCard", list);
        }

        // Only the first cbCardCount bytes of cbCardData are taken, then sorted before display.
        HandCardData = new byte[data.cbCardCount];
        Array.Copy(data.cbCardData, HandCardData, data.cbCardCount);
        HandCardData = GameLogic.SortCard(HandCardData);
        MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);

        

        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "请选择三张相同花色牌换出");
        // Starts the local exchange countdown. If it runs out, TimeOut_Huan3Z chooses three cards
        // for the player.
        Timer.Instance.StartTimer(0, GameLogic.OutTime_Huan3Z, TimeOut_Huan3Z);
        Debug.LogWarning("加载自己的手牌");
    }

    //服换3张交换某人的卡完成
    private void OnCardExchanger(CmdXueLiu.CMD_S_CardExchanger data)
    {
        OutCardData.Clear();
        // The server reports one chair as having finished its exchange.
        int playeruser = GameLogic.GetPlayerNum(data.wChairID);
        // When the local player finished, the prompt is cleared and the countdown stops, because
        // OnHuan3OK or TimeOut_Huan3Z has already removed the three cards from HandCardData.
        if (playeruser == 0)
        {
             
            MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);
            Timer.Instance.StopTimer();
        }
        else
        {
            ArrayList list = new ArrayList();
            list.Add(playeruser);
            // Another seat now shows 10 backs: 13 minus the three cards it gave away.
            list.Add(10);
            MessageEvent.Instance.SendMessage("Game_Event_Card_HandCard", list);
        }
    }

    //游戏开始
    private void OnGameStart(CmdXueLiu.CMD_S_GameStart start)
    {
        OutCardData.Clear();

        for (int i = 1; i < Global.GAME_PLAYER; i++)
        {
            ArrayList list = new ArrayList();
            list.Add(i);
            if (i == GameLogic.GetPlayerNum(start.wBankerUser))
            {
                list.Add(14);
            }
            else
            {
                list.Add(13);
            }
            MessageEvent.Instance.SendMessage("Game_Event_Card_HandCard", list);
        }

        // The banker starts with 14 cards, so a local banker copies 14 bytes from cbCardData and
        // anyone else copies 13.
        int handCount = GameLogic.GetPlayerNum(start.wBankerUser) == 0 ? 14 : 13;
        HandCardData = new byte[handCount];
        Array.Copy(start.cbCardData, HandCardData, handCount);
        HandCardData = GameLogic.SortCard(HandCardData);
        MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
        

        // The countdown runs for whoever acts first. Only the local player gets the discard prompt
        // and an immediate ting search, because the 14-card hand is already complete.
        int playerNum = GameLogic.GetPlayerNum(start.wCurrentUser);
        Timer.Instance.StartTimer(playerNum, GameLogic.OutTime_OutCard);
        if (playerNum == 0)
        {
            MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "请出牌");
            FindTingGroup();
        }
    }

    //玩家出牌
    private void OnOutCard(CmdXueLiu.CMD_S_OutCard outcard)
    {
        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);
        // Seat of the player who discarded, as reported by the server.
        int outuser = GameLogic.GetPlayerNum(outcard.wOutCardUser);
        if (outuser == 0)
        {
            // For the local seat, the hand is changed here only when the status is GS_AREADY_HU
            // and trustee mode is off.
            if (m_GameStatu == Global.GS_AREADY_HU && !Global.IsTrustee)
            {
                if (RemoveHandCard(outcard.cbOutCardData, 1))
                {
                    this.HandCardData = GameLogic.SortCard(this.HandCardData);
                    List<byte> tingList = StartAnalyse(HandCardData);
                    MessageEvent.Instance.SendMessage("Game_Event_Show_TingList0", tingList);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
                }
                else
                {
                    Debug.LogError("删除牌失败");
                }
            }
            else
            {
                // In every other local case the method returns before drawing anything. OnOutCard0
                // already removed the card and posted Game_Event_Card_OutCard when the discard was
                // clicked, so this avoids doing it twice.
                return;
            }
        }

        // Payload [seat, card] asks the table view to place the discard for that seat.
        ArrayList list = new ArrayList();
        list.Add(outuser);
        list.Add(outcard.cbOutCardData);
        MessageEvent.Instance.SendMessage("Game_Event_Card_OutCard", list);
    }

    //客户端出牌
    private void OnOutCard0(byte card)
    {
        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);
        // Removes the clicked card, re-sorts the hand, and then checks that the length is still
        // one GameLogic.IsLegleCount accepts.
        if (RemoveHandCard(card, 1))
        {
            this.HandCardData = GameLogic.SortCard(this.HandCardData);
            if (!GameLogic.IsLegleCount(this.HandCardData.Length))
            {
                // When the length is not accepted, the player sees an alert with the length and
                // the game socket is closed. The rest of the method still runs.
                UIManage.Instance.ShowAlert(string.Empty, "数据错误" + this.HandCardData.Length, true, "确定", null);
                Debug.Log("数据错误");
                SocketManage.Instance.CloseSoket(SocketCode.GameServer);
            }

            // After the discard, the remaining hand gets its IsHuaZhu result and its list of
            // waiting cards. StartAnalyse returns an empty list when IsHuaZhu is true.
            MessageEvent.Instance.SendMessage("Show_Anima_HuaZhu", IsHuaZhu());
            List<byte> tingList = StartAnalyse(this.HandCardData);
            MessageEvent.Instance.SendMessage("Game_Event_Show_TingList0", tingList);
            MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
        }
        else
        {
            Debug.LogError("删除牌失败");
        }

        // The discard is always posted for seat 0, whether or not the removal branch ran.
        ArrayList list = new ArrayList();
        list.Add(0);
        list.Add(card);
        MessageEvent.Instance.SendMessage("Game_Event_Card_OutCard", list);
    }

    //发牌
    private void OnSendCard(CmdXueLiu.CMD_S_SendCard sendcard)
    {
        // Every seat's draw is animated, and the turn timer moves to that seat.
        int player = GameLogic.GetPlayerNum(sendcard.wCurrentUser);
        ArrayList list = new ArrayList();
        list.Add(player);
        list.Add(sendcard.cbCardData);
        MessageEvent.Instance.SendMessage("Game_Event_Card_SendCard", list);
        Timer.Instance.StartTimer(player, GameLogic.OutTime_OutCard);
        if (player == 0)
        {
            // The drawn card is added only to the local data. The ting search waits until the view
            // reports that the draw animation has finished.
            HandCardData = GameLogic.AddItem(sendcard.cbCardData, HandCardData);
            MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "请出牌");
        }
    }

    //操作结果服务端
    private void OnOperateResult(CmdXueLiu.CMD_S_OperateResult result)
    {
        // Seats for the player making the meld and the player who gave the card.
        int operateUserNum = GameLogic.GetPlayerNum(result.wOperateUser);
        int provideUserNum = GameLogic.GetPlayerNum(result.wProvideUser);
        MessageEvent.Instance.SendMessage("Show_Anima_Operate", result);
        Timer.Instance.StartTimer(operateUserNum, GameLogic.OutTime_OutCard);

        if (operateUserNum == 0)
        {
            // For a peng, two copies of the card leave the hand and the player must then discard.
            // Any other code removes four copies by calling GameLogic.DeleteItem four times, and
            // no discard prompt is shown.
            if (result.cbOperateCode == GameLogic.WIK_PENG)
            {
                MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "请出牌");
                if (RemoveHandCard(result.cbOperateCard, 2))
                {
                    this.HandCardData = GameLogic.SortCard(this.HandCardData);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
                }
                else
                {
                    Debug.LogError("删除牌失败");
                }
            }
            else
            {
                if (RemoveHandCard(result.cbOperateCard, 4))
                {
                    this.HandCardData = GameLogic.SortCard(this.HandCardData);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
                }
                else
                {
                    Debug.LogError("删除牌失败");
                }
            }
        }
        // Payload [operator seat, provider seat, card, code, false]. OnStatusPlay sends the same
        // event with true and an extra cbPublicCard entry when it replays existing melds.
        ArrayList list = new ArrayList();
        list.Add(operateUserNum);
        list.Add(provideUserNum);
        list.Add(result.cbOperateCard);
        list.Add(result.cbOperateCode);
        list.Add(false);
        MessageEvent.Instance.SendMessage("Game_Event_Card_Operate", list);
    }

    //胡
    private void OnUserHu(CmdXueLiu.CMD_S_NotifyUserHu userhu)
    {
        int huUser = GameLogic.GetPlayerNum(userhu.wHuUser);
        int provideUser = GameLogic.GetPlayerNum(userhu.wProvideUser);
        // bWinUser is indexed by chair, so each local seat is turned back into a chair with
        // GetPlayerChair. More than one seat can be marked as a winner in one message.
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (userhu.bWinUser[GameLogic.GetPlayerChair(i)])
            {
                ArrayList listed = new ArrayList();
                listed.Add(i);
                listed.Add(userhu.cbChiHuCard);
                listed.Add(provideUser);
                // The fourth entry is true when the winner also provided the card, which is a
                // self-drawn win. The last entry is false here and true when OnStatusPlay replays
                // wins.
                listed.Add(huUser == provideUser);
                listed.Add(false);
                MessageEvent.Instance.SendMessage("Game_Event_Card_HuCard", listed);
            }
        }

        MessageEvent.Instance.SendMessage("Show_Anima_Hu", userhu);

        // The local hand is masked when the local seat is among the winners.
        if (userhu.bWinUser[GameLogic.GetPlayerChair(0)])
        {
           HandCardGroup[0].BroadcastMessage("ShowMask");

            // On a local self-drawn win, the winning card is still in HandCardData from the draw,
            // so it is removed.
            if (huUser == 0 && huUser == provideUser)
            {
                if (RemoveHandCard(userhu.cbChiHuCard, 1))
                {
                    this.HandCardData = GameLogic.SortCard(this.HandCardData);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
                }
                else
                {
                    Debug.LogError("删除牌失败");
                }
            }
        }
        // When the card came from someone else, it leaves the provider's area.
        if (huUser != provideUser)
        {
            // On a robbing-gang win against the local player, the card is taken out of the local
            // hand. In all other cases it is taken out of the provider's displayed discards, with
            // payload [seat, card].
            if (userhu.bRobingGangHU && provideUser == 0)
            {
                if (RemoveHandCard(userhu.cbChiHuCard, 1))
                {
                    this.HandCardData = GameLogic.SortCard(this.HandCardData);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
                }
                else
                {
                    Debug.LogError("删除牌失败");
                }
            }
            else
            {
                ArrayList listed = new ArrayList();
                listed.Add(provideUser);
                listed.Add(userhu.cbChiHuCard);
                MessageEvent.Instance.SendMessage("Game_Event_Card_Remove_OutCard", listed);
            }
        }
    }

    //客户端点击换3张
    private void OnHuan3OK()
    {
        // Counts raised card objects, meaning localPosition.y above 0. Only the first three are
        // recorded, but the count keeps going so that four raised cards fail the test below.
        int count = 0;
        byte[] cbRemoveCard = new byte[3];
        for (int i = 0; i < HandCardGroup[0].transform.childCount; i++)
        {
            if (HandCardGroup[0].transform.GetChild(i).transform.localPosition.y > 0)
            {
                if (count < 3)
                {
                    cbRemoveCard[count] = HandCardGroup[0].transform.GetChild(i).GetComponent<CardManager>().CardData;
                }
                count++;
            }
        }
        // Exactly three raised cards of the same suit, as judged by GameLogic.IsSameColorCard, are
        // sent to the server. Any other selection shows the same alert.
        if (count == 3)
        {
            if (GameLogic.IsSameColorCard(cbRemoveCard))
            {
                MessageEvent.Instance.SendMessage("Game_Event_Send_Huan3", cbRemoveCard);
                // The three cards are removed locally right away, which is why OnCardExchanger
                // only clears the prompt for the local chair.
                for (int i = 0; i < 3; i++)
                {
                    RemoveHandCard(cbRemoveCard[i], 1);
                }
                HandCardData = GameLogic.SortCard(HandCardData);

                MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
            }
            else
            {
                UIManage.Instance.ShowAlert(string.Empty, "请选择3张一样花色的牌", true, "确定", null);
            }
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, "请选择3张一样花色的牌", true, "确定", null);
        }
    }

    //客户端换3张重选
    private void OnHuan3ReChoose()
    {
        if (HandCardGroup != null)
        {
            HandCardGroup[0].BroadcastMessage("UpsetSelf");
        }
    }

    #region 公用接口
    //前端移除卡牌num=移除个数
    public bool RemoveHandCard(byte card, int count)
    {
        // Calls GameLogic.DeleteItem count times, then returns true in every case.
        for (int i = 0; i < count; i++)
        {
            HandCardData = GameLogic.DeleteItem(card, HandCardData);
        }
        return true;
    }
    //前端获得卡牌个数
    private int GetCardCount(byte card)
    {
        // Counts exact byte matches of card in HandCardData. Example: hand 0x01,0x01,0x02 with
        // card 0x01 gives 2.
        int total = HandCardData.Length;
        int count = 0;
        for (int i = 0; i < total; i++)
        {
            if (HandCardData[i] == card)
            {
                count++;
            }
        }
        return count;
    }

    //获得全部能杠的牌
    public List<byte> GetAllGangCard()
    {
        Log.Debug("HandCardData.len = " + HandCardData.Length);
        List<byte> listangang = new List<byte>();
        byte[] cardlist = new byte[HandCardData.Length];
        Array.Copy(HandCardData, cardlist, HandCardData.Length);
        for (int i = 0; i < HandCardData.Length; i++)
        {
            // A card qualifies when the hand holds four copies, or when any card object under
            // OperateCardGrid[0] carries that value. The list keeps each value once, in the order
            // it is first met in the hand.
            if (GetCardCount(cardlist[i]) == 4 || IsInOperate(cardlist[i]))
            {
                if (!listangang.Contains(cardlist[i]))
                {
                    listangang.Add(cardlist[i]);
                }
            }
        }
        return listangang;
    }



    //获得指定的牌在操作中吗？
    public bool IsInOperate(byte carddata)
    {
        // Walks the local operate-area objects and returns true on the first CardManager whose
        // CardData matches.
        for (int i = 0; i < OperateCardGrid[0].transform.childCount; i++)
        {
            if (OperateCardGrid[0].transform.GetChild(i).GetComponent<CardManager>().CardData == carddata)
                return true;
        }

        return false;
    }

    //获得听牌组
    public List<byte> GetTingList(byte key)
    {
        // Returns null, never an empty list, for an empty map, a missing key or a key with no
        // waiting cards, so callers only need a null check.
        if (TingGroup == null || TingGroup.Count == 0)
        {
            return null;
        }
        else
        {

            if (TingGroup.ContainsKey(key))
            {
                if(TingGroup[key].Count > 0)
                {
                    return TingGroup[key];
                }
                else
                {
                    return null;
                }
                
            }
            else
            {
                return null;
            }
        }
    }


    /// <summary>
    /// Returns the dictionary object itself. FindTingGroup replaces it on each run, so a reference
    /// held from an earlier call keeps the older results.
    /// </summary>
    public Dictionary<byte,List<byte>> GetTingGroup()
    {
        return TingGroup;
    }

    //寻找听牌组
    public bool FindTingGroup()
    {
        // A new dictionary is made before any early return, so a skipped search leaves an empty
        // map and not stale entries.
        TingGroup = new Dictionary<byte, List<byte>>();
        // IsHuaZhu is true when all three suits are present, and then nothing is marked.
        if (IsHuaZhu())
        {
            return false;
        }

        int count = HandCardData.Length;
        // The search needs a hand one card over a waiting hand. Lengths where count % 3 == 1 (1,
        // 4, 7, 10, 13) are already waiting, so they return false.
        if (count == 1 || count == 4 || count == 7 || count == 10 || count == 13)
        {
            return false;
        }

        // Works on a copy so that HandCardData itself is never changed by the trial removals.
        byte[] cbcard = new byte[count];
        Array.Copy(HandCardData, cbcard, count);


        cbcard = GameLogic.SortCard1(cbcard);
        for (int i = 0; i < count; i++)
        {
            byte keycard = cbcard[i];

            // Tries discarding the card at position i. The card is added back and the array
            // re-sorted afterwards, so index i+1 points at the same sorted slot on the next pass.
            cbcard = GameLogic.DeleteItem(keycard, cbcard);

            // Repeated copies of a card give the same result, so only the first copy is analysed.
            // Example: in a 14-card hand with 0x05 twice, 0x05 is tested once with the remaining
            // 13 cards.
            if (!TingGroup.ContainsKey(keycard))
            {
                List<byte> tinggroup = StartAnalyse(cbcard);
                if (tinggroup.Count > 0)
                {
                    TingGroup.Add(keycard, tinggroup);
                }
            }
            cbcard = GameLogic.AddItem(keycard, cbcard);
            cbcard = GameLogic.SortCard1(cbcard);
        }

        // When any discard leads to a waiting hand, the drawn card under SendCard0 (if there is
        // one) and all local hand cards are told to ShowTing.
        if (TingGroup.Count > 0)
        {
            if (SendCard0.transform.childCount > 0)
            {
                SendCard0.BroadcastMessage("ShowTing");
            }
            HandCardGroup[0].BroadcastMessage("ShowTing");
            return true;
        }
        return false;
    }

    /// <summary>
    /// JiangNumber is how many distinct pairs FindJiangCard found. JiangCount is how many of those
    /// pairs TingCard has tried so far. Both are fields shared between these methods, so
    /// StartAnalyse resets them before each TingCard call.
    /// </summary>
    int JiangNumber = 0;                //一对的个数
    int JiangCount = 0;
    //计算听牌
    private List<byte> StartAnalyse(byte[] cards)
    {
        List<byte> listting = new List<byte>();
        // This checks HandCardData, not the cards argument, so the result depends on the current
        // hand as well as on the array passed in.
        if (IsHuaZhu())
        {
            return listting;
        }

        cards = GameLogic.SortCard1(cards);
        // Each candidate in GameLogic.CardIndex is added to the cards as if it had been drawn. The
        // candidate counts as waited on if the new set splits into one pair plus triplets and
        // runs.
        for (int i = 0; i < GameLogic.CardIndex.Length; i++)
        {
            byte tingcard = GameLogic.CardIndex[i];

            byte[] templist = GameLogic.AddItem(tingcard, cards);
            templist = GameLogic.SortCard1(templist);

            // Counters must be zero before FindJiangCard sets JiangNumber. Otherwise TingCard
            // would skip pairs tried on the previous candidate.
            JiangCount = 0;
            JiangNumber = 0;
            // Type 0 removes triplets before runs.
            if (TingCard(FindJiangCard(templist), templist, 0))
            {
                //能听的牌添加到临时表里
                int getflag = 0;
                for (int j = 0; j < listting.Count; j++)
                {
                    if (tingcard == listting[j])
                    {
                        getflag++;
                    }
                }
                if (getflag == 0)
                {
                    listting.Add(tingcard);
                }
            }

            // When the set holds a triplet, the opposite order is also tried, because taking
            // triplets greedily can spoil runs and the other way round. Example: 1,1,1,2,3,4
            // clears with triplets first (1,1,1 then 2,3,4), while runs first takes 1,2,3 and
            // leaves 1,1,4.
            if (IsHaveThree(templist))
            {
                JiangCount = 0;
                JiangNumber = 0;
                if (TingCard(FindJiangCard(templist), templist, 1))
                {
                    //能听的牌添加到临时表里
                    int getflag = 0;
                    for (int j = 0; j < listting.Count; j++)
                    {
                        if (tingcard == listting[j])
                        {
                            getflag++;
                        }
                    }
                    if (getflag == 0)
                    {
                        listting.Add(tingcard);
                    }
                }
            }
        }

        return listting;
    }

    bool TingCard(byte[] JiangArray, byte[] Cards, int type)
    {
        // Each pair attempt starts again from the full Cards array, not from what the last attempt
        // left.
        byte[] DeleteTempCard = Cards;

        // Tries each pair from JiangArray in turn, starting at JiangCount, until one leaves
        // nothing over or every pair has been tried.
        while (this.JiangCount < this.JiangNumber)
        {
            byte[] DeleteArray = new byte[2];
            DeleteArray[0] = JiangArray[this.JiangCount];
            DeleteArray[1] = JiangArray[this.JiangCount];
            this.JiangCount += 1;
            // Removes two copies of the chosen pair. A null result from GameLogic.DeleteArr is
            // treated as success, the same as an empty remainder.
            DeleteTempCard = GameLogic.DeleteArr(DeleteArray, Cards);
            if (DeleteTempCard == null)
            {
                return true;
            }
            DeleteTempCard = GameLogic.SortCard1(DeleteTempCard);

            // type selects which greedy order is used to strip the melds.
            if (type == 0)
            {
                DeleteTempCard = DeleteAllThree(DeleteTempCard);
                DeleteTempCard = DeleteAllLine(DeleteTempCard);
            }
            else
            {
                DeleteTempCard = DeleteAllLine(DeleteTempCard);
                DeleteTempCard = DeleteAllThree(DeleteTempCard);
            }

            // Success when nothing is left that GameLogic.IsValueInMap accepts.
            if (this.IsNilGrop(DeleteTempCard))
            {
                return true;
            }
        }
        return false;
    }

    //清除牌组中所有的三张
    byte[] DeleteAllThree(byte[] cards)
    {
        // Works on sorted input: three equal neighbours form a triplet.
        byte[] cardarray = cards;
        byte[] DeleteThreeCard = new byte[3];
        if (cardarray == null)
        {
            return null;
        }
        // Length minus 2 keeps i+2 inside the array. After a triplet is removed, the recursive
        // call clears the rest, and the loop then carries on over the shorter array.
        for (int i = 0; i < cardarray.Length - 2; i++)
        {
            if (cardarray[i] == cardarray[i + 1] && cardarray[i] == cardarray[i + 2])
            {
                DeleteThreeCard[0] = cardarray[i];
                DeleteThreeCard[1] = cardarray[i + 1];
                DeleteThreeCard[2] = cardarray[i + 2];
                cardarray = GameLogic.DeleteArr(DeleteThreeCard, cardarray);
                if (cardarray == null)
                {
                    return null;
                }
                cardarray = GameLogic.SortCard1(cardarray);
                // A null from DeleteArr or from the recursion is passed straight up, and IsNilGrop
                // reads it as empty.
                cardarray = DeleteAllThree(cardarray);
                if (cardarray == null)
                {
                    return null;
                }
            }
        }
        return cardarray;
    }

    //清除牌组中所有顺子
    byte[] DeleteAllLine(byte[] cards)
    {
        // deletelinecard collects a run of three ascending values and deletecount is how many have
        // been found so far.
        byte[] deletelinecard = new byte[3];
        byte[] cardarray = cards;
        int deletecount = 0;
        if (cardarray == null)
        {
            return null;
        }
        // Runs through sorted neighbours. Each step up by one extends the run, and when the run
        // reaches three the cards are removed and the rest is handled by recursion.
        for (int i = 0; i < cardarray.Length - 1; i++)
        {
            // Example: 1,2,2,3 sets entry 0 to 1, skips the equal 2,2, sets entry 1 to 2 and then
            // adds 3. The cards 1,2,3 are removed and 2 is left.
            if (cardarray[i] == cardarray[i + 1] - 1)
            {
                deletelinecard[deletecount] = cardarray[i];
                deletecount += 1;
                if (deletecount == 2)
                {
                    deletelinecard[deletecount] = cardarray[i + 1];
                    cardarray = GameLogic.DeleteArr(deletelinecard, cardarray);
                    if (cardarray == null)
                    {
                        return null;
                    }
                    cardarray = GameLogic.SortCard1(cardarray);
                    cardarray = DeleteAllLine(cardarray);
                    return cardarray;
                }
            }
            else if (cardarray[i] == cardarray[i + 1])
            {
                // Equal neighbours neither extend nor break the run, so a duplicate inside a run
                // is skipped over.
                continue;
            }
            else
            {
                // Any gap larger than one starts a new run.
                deletelinecard = new byte[3];
                deletecount = 0;
            }
        }
        return cardarray;
    }

    //查找手牌中的的对子数目
    byte[] FindJiangCard(byte[] CardArray)
    {
        // Sorted so that a pair appears as two equal neighbours.
        CardArray = GameLogic.SortCard1(CardArray);
        JiangNumber = 0;
        // Holds up to seven distinct pair values. The unfilled slots stay 0, which is why a value
        // of 0 is never recorded and why the IsNumberInNumbers check prevents duplicates.
        byte[] JiangArray = new byte[7];
        for (int i = 0; i < CardArray.Length - 1; i++)
        {
            // A value seen three or four times still goes in once. Example: 2,2,2,5,5 gives the
            // array 2,5 and JiangNumber 2.
            if (CardArray[i] == CardArray[i + 1] && CardArray[i] != 0 && !GameLogic.IsNumberInNumbers(CardArray[i], JiangArray))
            {
                JiangArray[JiangNumber] = CardArray[i];
                JiangNumber++;
            }
        }
        return JiangArray;
    }

    //判断是否有三张
    bool IsHaveThree(byte[] cardgroup)
    {
        // Checks for three equal neighbours, so the input must already be sorted. StartAnalyse
        // sorts before calling it.
        for (int i = 0; i < cardgroup.Length - 2; i++)
        {
            if (cardgroup[i] == cardgroup[i + 1] && cardgroup[i] == cardgroup[i + 2])
            {
                return true;
            }
        }
        return false;
    }

    bool IsNilGrop(byte[] cardgroup)
    {
        if (cardgroup == null || cardgroup.Length == 0)
        {
            return true;
        }
        for (int i = 0; i < cardgroup.Length; i++)
        {
            
            // Any value that GameLogic.IsValueInMap accepts means cards are left over. Values it
            // rejects are ignored, as if the group were empty.
            if (GameLogic.IsValueInMap(cardgroup[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Looks through the hand and the cards under OperateCardGrid[0] for values in each of the
    /// three ranges 0x01–0x09, 0x11–0x19 and 0x21–0x29.
    /// </summary>
    private bool IsHuaZhu()
    {
        bool bHaveWan = false;
        bool bHaveTiao = false;
        bool bHaveTong = false;

        for (Int32 i = 0; i < HandCardData.Length; ++i)
        {
            if (HandCardData[i] >= 0x01 && HandCardData[i] <= 0x09)
            {
                bHaveWan = true;
            }
            if (HandCardData[i] >= 0x11 && HandCardData[i] <= 0x19)
            {
                bHaveTiao = true;
            }
            if (HandCardData[i] >= 0x21 && HandCardData[i] <= 0x29)
            {
                bHaveTong = true;
            }
        }

        for (int i = 0; i < OperateCardGrid[0].transform.childCount; ++i)
        {
            byte card = OperateCardGrid[0].transform.GetChild(i).GetComponent<CardManager>().CardData;
            if (card >= 0x01 && card <= 0x09)
            {
                bHaveWan = true;
            }
            if (card >= 0x11 && card <= 0x19)
            {
                bHaveTiao = true;
            }
            if (card >= 0x21 && card <= 0x29)
            {
                bHaveTong = true;
            }
        }

        // True only when all three ranges occur at least once.
        return bHaveWan && bHaveTiao && bHaveTong;
    }
    #endregion

    private void OnGameScene(byte[] data)
    {
        // The body's layout depends on the current status, so GameManager's status must already be
        // set when the scene message arrives. Statuses with no case are ignored.
        switch (m_GameStatu)
        {
            case Global.GS_MJ_FREE:
                {
                    Log.Debug("GS_MJ_FREE");
                    break;
                }
            case Global.GS_MJ_QUE_DING_PAI_DUN:
                {
                    Log.Debug("GS_MJ_QUE_DING_PAI_DUN");
                    break;
                }
            case Global.GS_MJ_XUAN_SAN_ZHANG:
                {
                    Log.Debug("GS_MJ_XUAN_SAN_ZHANG");
                    CmdXueLiu.CMD_S_StatusXuanSanZhang StatusXuan = new CmdXueLiu.CMD_S_StatusXuanSanZhang();
                    StatusXuan.Init(data);
                    OnStatusXuan3Zhang(StatusXuan);
                    break;
                }
            case Global.GS_MJ_QUE_DING_HUAN_JIA:
                {
                    CmdXueLiu.CMD_S_StatusQueDingHuanJia statushuanjia = new CmdXueLiu.CMD_S_StatusQueDingHuanJia();
                    statushuanjia.Init(data);
                    MessageEvent.Instance.SendMessage("Game_Event_ReConnect_Sice_Count", (int)statushuanjia.wSiceCount);
                    MessageEvent.Instance.SendMessage("Game_Event_ReConnect_Que_Ding_Huan_Jia", statushuanjia);

                    Log.Debug("GS_MJ_QUE_DING_HUAN_JIA");
                    break;
                }
            case Global.GS_MJ_PLAY:
                {
                    Log.Debug("GS_MJ_PLAY");
                    CmdXueLiu.CMD_S_StatusPlay statu = new CmdXueLiu.CMD_S_StatusPlay();
                    statu.Init(data);
                    OnStatusPlay(statu);
                    break;
                }
        }
    }

    private void OnStatusPlay(CmdXueLiu.CMD_S_StatusPlay statu)
    {
        // A snapshot showing that the player has already won moves the local status to
        // GS_AREADY_HU. That status changes how OnOutCard and the trustee timeouts behave.
        if (statu.bHaveHu)
        {
            m_GameStatu = Global.GS_AREADY_HU;
        }
        Log.Debug("游戏状态");
        MessageEvent.Instance.SendMessage("Show_Anima_Head", null);

        MessageEvent.Instance.SendMessage("Game_Event_Set_Hide_Huan3Btn", null);
        MessageEvent.Instance.SendMessage("Game_Event_Card_ReConnect_Clear", null);

        MessageEvent.Instance.SendMessage("Game_Event_ClearScene", null);
        MessageEvent.Instance.SendMessage("Game_Event_ReConnect_Sice_Count", (int)statu.wSiceCount);
        Debug.LogWarning("statu.cbCardCount = " + statu.cbCardCount);

        // Takes the first cbCardCount bytes as the local hand. A hand of 14 means the local player
        // must discard, so the turn flag is set.
        HandCardData = new byte[statu.cbCardCount];
        Array.Copy(statu.cbCardData, HandCardData, statu.cbCardCount);
        if (statu.cbCardCount == 14)
        {
            OperateManager.Instance.SetIsMyTurn(true);
        }

        // An INVALID_CHAIR current user means no one is to discard, and an operation may be
        // waiting. A nonzero action mask is shown again as an operate notification for seat 0.
        if (statu.wCurrentUser == CMD.INVALID_CHAIR)
        {
            if (statu.cbActionMask != GameLogic.WIK_NULL)
            {
                Log.Debug("重连需要操作  statu.cbActionMask = " + statu.cbActionMask + "  statu.cbActionCard = " + statu.cbActionCard);
                CmdXueLiu.CMD_S_OperateNotify notify = new CmdXueLiu.CMD_S_OperateNotify();
                notify.cbActionCard = statu.cbActionCard;
                notify.cbActionMask = statu.cbActionMask;
                notify.wResumeUser = 0;
                ArrayList notify1 = new ArrayList();
                notify1.Add(notify);
                MessageEvent.Instance.SendMessage("Game_Event_Show_Operate_Notify", notify1);
            }
            HandCardData = GameLogic.SortCard(HandCardData);
            MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
        }
        else
        {

            // With a valid current user, it is either the local turn or another seat's turn.
            int playerNum = GameLogic.GetPlayerNum(statu.wCurrentUser);
            if (playerNum == 0)
            {
                // Only the local turn gets TimeOut_OutCard as the callback that fires when the
                // countdown ends.
                Timer.Instance.StartTimer(playerNum, GameLogic.OutTime_OutCard, TimeOut_OutCard);

              
                
                // If the local player made the last draw and cbLeftCardCount is under 55, the draw
                // is replayed: the hand is shown without the drawn card, and then that card is
                // dealt.
                if (GameLogic.GetPlayerNum(statu.cbSendCardUser) == 0 && statu.cbLeftCardCount < 55)
                {
                    Debug.LogWarning("SendCardUserNum = " + GameLogic.GetPlayerNum(statu.cbSendCardUser));
                    HandCardData = GameLogic.SortCard(HandCardData);
                    // The displayed copy leaves out one copy of the drawn card, while HandCardData
                    // keeps the full hand.
                    byte[] cards = GameLogic.DeleteItem(statu.cbSendCardData, HandCardData);
                    cards = GameLogic.SortCard(cards);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", cards);
                    ArrayList list = new ArrayList();
                    list.Add(0);
                    // If the drawn card is not actually in the hand, the first sorted card is
                    // animated instead, so the hand shown and the card count still agree.
                    if (GameLogic.IsNumberInNumbers(statu.cbSendCardData, HandCardData))
                    {
                        list.Add(statu.cbSendCardData);
                    }
                    else
                    {
                        list.Add(HandCardData[0]);
                    }
                    MessageEvent.Instance.SendMessage("Game_Event_Card_SendCard", list);
                }
                else
                {
                    Debug.LogWarning("SendCardUserNum1 = " + GameLogic.GetPlayerNum(statu.cbSendCardUser));
                    OperateManager.Instance.SetIsMyTurn(true);
                    MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "请出牌");
                    HandCardData = GameLogic.SortCard(HandCardData);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
                }
                // The ting search runs one second later through Unity's Invoke, not at once.
                Invoke("FindTingGroup",1.0f);
                if (statu.cbActionMask != 0)
                {
                    CmdXueLiu.CMD_S_OperateNotify notify = new CmdXueLiu.CMD_S_OperateNotify();
                    notify.cbActionCard = statu.cbActionCard;
                    notify.cbActionMask = statu.cbActionMask;
                    notify.wResumeUser = 0;
                    ArrayList notify1 = new ArrayList();
                    notify1.Add(notify);
                    MessageEvent.Instance.SendMessage("Game_Event_Show_Operate_Notify", notify1);
                }

            }
            else
            {
                Timer.Instance.StartTimer(playerNum, GameLogic.OutTime_OutCard);
                HandCardData = GameLogic.SortCard(HandCardData);
                MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
            }
        }

        // Every other seat is redrawn with 13 backs, whatever its real count.
        for (int i = 1; i < Global.GAME_PLAYER; i++)
        {
            ArrayList list = new ArrayList();
            list.Add(i);
            list.Add(13);
            MessageEvent.Instance.SendMessage("Game_Event_Card_HandCard", list);
        }

        // The discard list is emptied before all seats' discards are appended, so a reconnect
        // never doubles entries.
        ClearOutCardList();
        //出牌队列
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (statu.cbDiscardCount[GameLogic.GetPlayerChair(i)] > 0)
            {
                int count = statu.cbDiscardCount[GameLogic.GetPlayerChair(i)];
                byte[] cards = new byte[count];
                // cbDiscardCard holds 55 slots per chair. Example: chair 2's discards start at
                // index 110 and take cbDiscardCount[2] bytes.
                Array.Copy(statu.cbDiscardCard, 55 * GameLogic.GetPlayerChair(i), cards, 0, count);
                string str = "cbDiscardCard 玩家" + i + "出牌列表 count = " + count + "：";
                for (int j = 0; j < cards.Length; j++)
                {
                    str = str + cards[j] + ",";
                }
                Debug.LogWarning(str);
                for (int j = 0; j < count; j++)
                {
                    AddOutCardToList(cards[j]);
                }

            }
            // Displayed discards use the same 55-slot layout, but they are sent to the view as one
            // [seat, cards] list, not added to OutCardData.
            if (statu.cbDisplayDiscardCount[GameLogic.GetPlayerChair(i)] > 0)
            {

                int count = statu.cbDisplayDiscardCount[GameLogic.GetPlayerChair(i)];
                byte[] cards = new byte[count];
                Array.Copy(statu.cbDisplayDiscardCard, 55 * GameLogic.GetPlayerChair(i), cards, 0, count);
                ArrayList list = new ArrayList();
                list.Add(i);
                list.Add(cards);
                string str = "cbDisplayDiscardCard 玩家" + i + "出牌列表 count = " + count + "：";
                for (int j = 0; j < cards.Length; j++)
                {
                    str = str + cards[j] + ",";
                }
                Debug.LogWarning(str);
                MessageEvent.Instance.SendMessage("Game_Event_Card_OutCards", list);

            }
        }

        //操作队列
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (statu.cbWeaveCount[GameLogic.GetPlayerChair(i)] > 0)
            {
                CmdXueLiu.CMD_WeaveItem[] Weaves = new CmdXueLiu.CMD_WeaveItem[statu.cbWeaveCount[GameLogic.GetPlayerChair(i)]];
                for (int j = 0; j < statu.cbWeaveCount[GameLogic.GetPlayerChair(i)]; j++)
                {
                    // WeaveItemArray holds Global.MAX_WEAVE slots per chair, so entry j of a chair
                    // is found at chair times MAX_WEAVE plus j.
                    Weaves[j] = statu.WeaveItemArray[j + GameLogic.GetPlayerChair(i) * Global.MAX_WEAVE];
                    ArrayList list = new ArrayList();
                    list.Add(i);
                    list.Add(GameLogic.GetPlayerNum(Weaves[j].wProvideUser));
                    list.Add(Weaves[j].cbCenterCard);
                    list.Add(Weaves[j].cbWeaveKind);
                    // true marks these melds as restored from a snapshot. cbPublicCard is an extra
                    // sixth entry that OnOperateResult does not send.
                    list.Add(true);
                    list.Add(Weaves[j].cbPublicCard);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Operate", list);
                }
            }
        }

        int lefCardCount = statu.cbLeftCardCount;
        MessageEvent.Instance.SendMessage("Game_Event_Set_LeftCard_Count", lefCardCount);

        //换三张
        ArrayList list1 = new ArrayList();
        list1.Add(statu.cbExchangeInCard);
        list1.Add(statu.cbExchangeOutCard);
        MessageEvent.Instance.SendMessage("Game_Event_Get_Exchange_Card", list1);

        ushort zhuangUser = statu.wBankerUser;
        MessageEvent.Instance.SendMessage("Game_Event_Set_Zhuang_User", zhuangUser);

        //全部桌面的胡牌
        for (int i = 0; i < Global.GAME_PLAYER; ++i)
        {
            // wUserHuCount and HuCardOrder are indexed by i used directly as a chair, without
            // GetPlayerChair. Counts of 0 or less, or 33 or more, are skipped.
            int count = statu.wUserHuCount[i];
            if (count <= 0)
            {
                continue;
            }

            if (count >= 33)
            {
                continue;
            }

            for (int j = 0; j < count; ++j)
            {
                // HuCardOrder holds CmdXueLiu.MAX_HU_CARD_COUNT slots per chair.
                CmdXueLiu.CMD_HuCardOrderInfo hucard = statu.HuCardOrder[i * CmdXueLiu.MAX_HU_CARD_COUNT + j];

                ArrayList listed = new ArrayList();
                listed.Add(GameLogic.GetPlayerNum((ushort)i));
                listed.Add(hucard.cbChiHuCard);
                listed.Add(GameLogic.GetPlayerNum(hucard.wProvider));
                // True for a self-drawn win. The final true marks a replay, as opposed to the
                // false sent by OnUserHu.
                listed.Add(hucard.wProvider == i);
                listed.Add(true);
                MessageEvent.Instance.SendMessage("Game_Event_Card_HuCard", listed);
            }
        }

        // While an operation is pending, the discard that triggered it is shown again. The view
        // only gets it if wOutCardUser is from 0 to 3.
        if (statu.wCurrentUser == CMD.INVALID_CHAIR)
        {
            if (statu.wOutCardUser >= 0 && statu.wOutCardUser <= 3)
            {
                ArrayList listx = new ArrayList();
                listx.Add(GameLogic.GetPlayerNum(statu.wOutCardUser));
                listx.Add(statu.cbOutCardData);
                MessageEvent.Instance.SendMessage("Game_Event_Card_OutCard", listx);
            }
        }
    }

    private void OnStatusXuan3Zhang(CmdXueLiu.CMD_S_StatusXuanSanZhang statu)
    {
        MessageEvent.Instance.SendMessage("Show_Anima_Head", null);
        MessageEvent.Instance.SendMessage("Game_Event_Card_ReConnect_Clear", null);
        ushort zhuangUser = statu.wBankerUser;
        MessageEvent.Instance.SendMessage("Game_Event_Set_Zhuang_User", zhuangUser);
        OperateManager.Instance.SetIsMyTurn(true);
        m_GameStatu = Global.GS_MJ_XUAN_SAN_ZHANG;
        MessageEvent.Instance.SendMessage("Game_Event_Show_Huan3Button", null);
        ArrayList list = new ArrayList();
        list.Add(statu.bHaveExchangeCard);
        list.Add(statu.cbExchangeOutCard);
        MessageEvent.Instance.SendMessage("Game_Event_ReConnect_Get_Huan_Card", list);
        MessageEvent.Instance.SendMessage("Game_Event_ClearScene", null);

        // A player who has not yet exchanged keeps the full hand and gets a fresh countdown.
        if (statu.bHaveExchangeCard[GameLogic.GetPlayerChair(0)] == false)
        {
            HandCardData = new byte[statu.cbCardCount];
            Array.Copy(statu.cbCardData, HandCardData, statu.cbCardCount);
            HandCardData = GameLogic.SortCard(HandCardData);
            MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
        }
        else
        {
            byte[] sCardData = new byte[statu.cbCardCount];
            Array.Copy(statu.cbCardData, sCardData, statu.cbCardCount);
            // A player who has already exchanged has the three cbExchangeOutCard cards taken out
            // of the snapshot hand, matching what OnHuan3OK leaves behind.
            byte[] cbCardData = GameLogic.DeleteArr(statu.cbExchangeOutCard, sCardData);
            HandCardData = new byte[cbCardData.Length];
            Array.Copy(cbCardData, HandCardData, cbCardData.Length);
            HandCardData = GameLogic.SortCard(HandCardData);
            MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
        }

        if (!statu.bHaveExchangeCard[GameLogic.GetPlayerChair(0)])
            Timer.Instance.StartTimer(0, GameLogic.OutTime_Huan3Z, TimeOut_Huan3Z);

        for (int i = 1; i < Global.GAME_PLAYER; i++)
        {
            ArrayList list1 = new ArrayList();
            int handcount = 13;
            // Other seats show 13 backs, or 10 once they have given away three cards.
            if (statu.bHaveExchangeCard[GameLogic.GetPlayerChair(i)] == true)
            {
                handcount -= 3;
            }
            list1.Add(i);
            list1.Add(handcount);
            MessageEvent.Instance.SendMessage("Game_Event_Card_HandCard", list1);
        }
    }
    /// <summary>
    /// Returns the current array object, not a copy.
    /// </summary>
    public byte[] GetHandCardData()
    {
        return HandCardData;
    }

    /// <summary>
    /// Copies the caller's array, so later changes to cards do not reach HandCardData.
    /// </summary>
    public void SetHandCardData(byte[] cards)
    {
        HandCardData = new byte[cards.Length];
        Array.Copy(cards, HandCardData, cards.Length);
    }

    /// <summary>
    /// Counts raised hand cards the same way as OnHuan3OK. Only the count is returned.
    /// </summary>
    public int GetMoveCardCount()
    {
        int count = 0;
        byte[] cards = new byte[3];
        for (int i = 0; i < HandCardGroup[0].transform.childCount; i++)
        {
            if (HandCardGroup[0].transform.GetChild(i).transform.localPosition.y > 0)
            {
                if (count < 3)
                {
                    cards[count] = HandCardGroup[0].transform.GetChild(i).GetComponent<CardManager>().CardData;
                }
                count++;
            }

        }
        return count;
    }


    /// <summary>
    /// Removes one matching entry, if there is one.
    /// </summary>
    public void RemoveOutCardFromList(byte card)
    {
        if (OutCardData.Contains(card))
        {
            OutCardData.Remove(card);
        }
    }

    public void AddOutCardToList(byte card)
    {
        OutCardData.Add(card);
    }

    /// <summary>
    /// Returns the live list, so callers see later additions and clears.
    /// </summary>
    public List<byte> GetOutCardList()
    {
        return OutCardData;
    }

    public void ClearOutCardList()
    {
        OutCardData.Clear();
    }

    //换三张超时发送请求
    void TimeOut_Huan3Z()
    {
        // Runs when the exchange countdown ends. GameLogic.GetHuna3Cards proposes three cards, and
        // nothing is sent unless IsValueInMap accepts all three.
        Log.Debug("超时换3张");
        byte[] exchangeCards = GameLogic.GetHuna3Cards(HandCardData);
        if (!GameLogic.IsValueInMap(exchangeCards[0]))
        {
            return;
        }
        if (!GameLogic.IsValueInMap(exchangeCards[1]))
        {
            return;
        }
        if (!GameLogic.IsValueInMap(exchangeCards[2]))
        {
            return;
        }
        for (int i = 0; i < 3;i++ )
        {
            Log.Debug("超时换3张：" + exchangeCards[i]);
        }
        // From here it follows the same path as OnHuan3OK: send the cards, remove them locally,
        // then sort and refresh.
        MessageEvent.Instance.SendMessage("Game_Event_Send_Huan3", exchangeCards);
        for (int i = 0; i < 3; i++)
        {
            RemoveHandCard(exchangeCards[i], 1);
        }
        HandCardData = GameLogic.SortCard(HandCardData);
        MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCardData);
    }

    public void TimeOut_OutCard()
    {
        // Acts only in trustee mode after the local player has won, and only if a drawn card sits
        // under SendCard0.
        if (Global.IsTrustee && m_GameStatu == Global.GS_AREADY_HU && SendCard0.transform.childCount > 0)
        {
            byte card = SendCard0.transform.GetChild(0).GetComponent<CardManager>().CardData;
            // The auto-discard goes through the click event, so Execute passes it to OnOutCard0
            // just like a manual click.
            MessageEvent.Instance.SendMessage("Game_Event_OutCard_OnClick", card);
            Debug.LogWarning("托管发送出牌" + card);
        }
    
    }

    /// <summary>
    /// Uses the same checks and the same auto-discard of the drawn card as TimeOut_OutCard.
    /// </summary>
    public void HuTimeOut_OutCard()
    {
        if (Global.IsTrustee && m_GameStatu == Global.GS_AREADY_HU && SendCard0.transform.childCount > 0)
        {
            byte card = SendCard0.transform.GetChild(0).GetComponent<CardManager>().CardData;
            MessageEvent.Instance.SendMessage("Game_Event_OutCard_OnClick", card);
            Debug.LogWarning("托管发送出牌" + card);
        }

    }

}
