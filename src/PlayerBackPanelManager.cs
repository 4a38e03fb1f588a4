/*
 * Replays a recorded game log, one step per timer tick. SetInfo splits the log on '#' into
 * entries. Start wires the buttons and starts UpdateFunc repeating, and each tick moves the
 * progress bar and passes the next entry to PlayerLog, which splits it on '&' and dispatches on
 * the leading code. The handlers keep per-seat hands in HandCard and ExchangeCard and push every
 * change through MessageEvent. Seat 0's hand lives in CardGroupManager and is copied back into
 * HandCard[0]. Some handlers scan the whole log for code 9 and 10 entries to preload hands, and
 * the Last and Next buttons load other rounds' files through the GetLog coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class PlayerBackPanelManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by the displayed seat from GameLogic.GetPlayerNum; SetQueDingPaiDun activates the
    /// entry for every chair.
    /// </summary>
    public GameObject[] Players;
    public GameObject btn_Exit;
    public GameObject btn_Play;
    public GameObject btn_Last;
    public GameObject btn_Next;
    public GameObject btn_x1;
    public GameObject btn_x2;
    public GameObject btn_x3;
    /// <summary>
    /// Its UIWidget width is set by UpdateFunc to m_maxLen scaled by the fraction of entries
    /// already played.
    /// </summary>
    public GameObject Bar;

    /// <summary>
    /// One entry per step. Each entry holds '&amp;'-separated fields with the numeric event code
    /// first.
    /// </summary>
    private string[] m_GameLogs;
    private string m_RoomID;
    /// <summary>
    /// After SetExchange3 this holds bits 8–15 of the logged value. GetChangeCard reads it,
    /// expecting 1–6.
    /// </summary>
    private int m_SiceCount = 0;
    /// <summary>
    /// Chair read from field 1 of the code-1 entry and broadcast with Game_Event_Set_Zhuang_User.
    /// </summary>
    private UInt16 m_bankuser;

    /// <summary>
    /// One array per displayed seat, with seat 0 as the viewer. Handlers replace arrays wholesale
    /// through GameLogic helpers, so the allocated size in Start is only a placeholder.
    /// </summary>
    private List<byte[]> HandCard = new List<byte[]>();
    /// <summary>
    /// The three cards each displayed seat gives away, filled by SetChangeCard and read by
    /// GetChangeCard when seats receive cards.
    /// </summary>
    private List<byte[]> ExchangeCard = new List<byte[]>();

    /// <summary>
    /// Index of the next entry to play. UpdateFunc advances it and ClearBtnOp resets it to 0.
    /// </summary>
    private int m_step;

    /// <summary>
    /// Prefix to which a round number is appended to form the path of that round's log file.
    /// </summary>
    private string m_Pathhead;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(btn_Exit).onClick = CallBack_Exit;
        UIEventListener.Get(btn_Play).onClick = CallBack_Play;
        UIEventListener.Get(btn_Last).onClick = CallBack_Last;
        UIEventListener.Get(btn_Next).onClick = CallBack_Next;
        UIEventListener.Get(btn_x1).onClick = CallBack_x1;
        UIEventListener.Get(btn_x2).onClick = CallBack_x2;
        UIEventListener.Get(btn_x3).onClick = CallBack_x3;

        // Placeholder arrays for every seat, so handlers can index HandCard and ExchangeCard by
        // seat before real data arrives.
        for (int i = 0; i < Global.GAME_PLAYER; ++i)
        {
            HandCard.Add(new byte[14]);
            ExchangeCard.Add(new byte[3]);
        }
        // Field initializers run before Start, so this uses 1.5 s: the first entry plays at once,
        // then one every 1.5 s.
        InvokeRepeating("UpdateFunc", 0f, m_speed);

        // The panel is created here, and later looked up by its "GameInfoPanel(Clone)" name in
        // GetLog, CallBack_Last and CallBack_Next.
        GameObject obj = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/GameInfoPanel", "GameInfoPanel", gameObject);
        GameInfoManager info = obj.GetComponent<GameInfoManager>();
        info.SetGameInfo(m_RoomID, "1");

        MessageEvent.Instance.SendMessage("Show_PlayBack_Hide_GameUI", null);
    }

    void UpdateFunc()
    {
        if (m_GameLogs == null || m_GameLogs.Length < 1)
            return;

        // Computed before m_step advances, so the bar shows entries already played. With 10
        // entries and m_step 5: 0.5 × 750 = 375. It reaches full width one tick after the last
        // entry, and the timer keeps firing after that.
        float f = (float)m_step / (float)m_GameLogs.Length;
        int width = (int)(m_maxLen * f);
        Bar.GetComponent<UIWidget>().width = width;
        
        if(m_step < m_GameLogs.Length)
            PlayerLog(m_GameLogs[m_step++]);
    }

    void PlayerLog(string log)
    {
        if (string.IsNullOrEmpty(log))
            return;
        // Code 9 and 10 entries have no branch here; they are used only by the look-ahead scans in
        // SetExchange3 and SetExchanger. Unlisted codes are ignored.
        string[] logs = log.Split('&');
        if (string.IsNullOrEmpty(logs[0]))
            return;

        // Convert.ToInt32 throws FormatException on a non-numeric code field.
        int code = Convert.ToInt32(logs[0]);

        if (code == 0)//确定牌蹲
            SetQueDingPaiDun(logs);
        else if (code == 1)//换三张开始
            SetExchange3(logs);
        else if (code == 2)//换牌玩家
            SetExchanger(logs);
        else if (code == 3)//游戏开始
            SetGameStart(logs);
        else if (code == 4)//出牌
            SetOutCard(logs);
        else if (code == 5)//发牌
            SetSendCard(logs);
        else if (code == 6)//动作
            SetOperateCard(logs);
        else if (code == 8)//胡牌
            SetUserHu(logs);
            
        else if (code == 7)//游戏结束
            SetGameEnd(logs);
    }

    void SetQueDingPaiDun(string[] logs)
    {
        Debug.Log("确定牌蹲");
        // Validates the whole log before anything is shown. On failure CheckData has already
        // stopped playback and shown an alert, and no seats are activated.
        if (CheckData() == false)
            return;
        for (int i = 0; i < Global.GAME_PLAYER; ++i)
        {
            int index = GameLogic.GetPlayerNum((ushort)i);
            Players[index].SetActive(true);
        }
    }
    //换三张
    void SetExchange3(string[] logs)
    {
        Debug.Log("换三张");
        // Field layout: [1] chair, [2] packed value, [3] own card count, [4..] own cards.
        m_bankuser = Convert.ToUInt16(logs[1]);
        MessageEvent.Instance.SendMessage("Game_Event_Set_Zhuang_User", m_bankuser);
        m_SiceCount = Convert.ToInt32(logs[2]);
        // Keeps only bits 8–15. For example, a logged 773 (0x0305) gives (773 >> 8) & 0xff = 3.
        int value1 = (m_SiceCount >> 8) & 0xff;
        m_SiceCount = value1;
        int Hand_count = Convert.ToInt32(logs[3]);
        handcardcountManager.Instance.Huan3Zhang();
        GameInfoManager.Instance.ShowVsRound(value1);
        
        //跳转到
        int n = 0;
        // Scans the whole log from the start, ignoring m_step. The first four code-9 entries
        // preload the other seats' hands through SetHandCard, which skips seat 0.
        for (int i = 0; i < m_GameLogs.Length;++i )
        {
            string[] data = m_GameLogs[i].Split('&');
            // Entries with fewer than two fields, such as an empty piece left after a trailing
            // '#', are skipped before parsing.
            if (data.Length < 2)
                continue;
            int code = Convert.ToInt32(data[0]);
            if (code == 9)
            {
                ++n;
                SetHandCard(data);
                if (n == 4)
                    break;
            }

        }

        // The own hand is rebuilt with exactly Hand_count cards read from field 4 onward, so the
        // entry needs at least Hand_count + 4 fields.
        HandCard[0] = new byte[Hand_count];
        for (int i = 0; i < Hand_count; ++i)
        {
            HandCard[0][i] = Convert.ToByte(logs[i + 4]);
        }
        HandCard[0] = GameLogic.SortCard(HandCard[0]);
       
        
        // Later handlers read the own hand back from CardGroupManager, so it must be set here
        // first.
        CardGroupManager.Instance.SetHandCardData(HandCard[0]);
        //设置手牌
        MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCard[0]);
    }
    //换牌玩家
    void SetExchanger(string[] logs)
    {
        Debug.Log("换牌玩家");
        UInt16 wChairID = Convert.ToUInt16(logs[1]);
        // Compared with the raw chair, not a displayed seat. Only the viewer's own three cards are
        // removed here, through CardGroupManager.
        if (wChairID == GameLogic.GetMeChair())
        {
            byte[] ChangeCard = new byte[3];
            ChangeCard[0] = Convert.ToByte(logs[2]);
            ChangeCard[1] = Convert.ToByte(logs[3]);
            ChangeCard[2] = Convert.ToByte(logs[4]);

            ArrayList list = new ArrayList();
            list.Add(wChairID);
            list.Add(ChangeCard);
            MessageEvent.Instance.SendMessage("Show_PlayBack_Anima_Huan3", list);

            byte[] arr = CardGroupManager.Instance.GetHandCardData();
            //替换扣除换牌的牌
            arr = GameLogic.DeleteArr(ChangeCard, arr);
            arr = GameLogic.SortCard(arr);
            CardGroupManager.Instance.SetHandCardData(arr);
            //设置手牌
            MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", arr);
        }


        int n = 0;
        // Finds the code-10 entries for this chair and applies them through SetChangeCard, which
        // records the cards and removes them from that seat's HandCard. It stops after four
        // matches.
        for (int i = 0; i < m_GameLogs.Length; ++i)
        {
            string[] data = m_GameLogs[i].Split('&');
            if (data.Length < 2)
                continue;
            int code = Convert.ToInt32(data[0]);
            if (code != 10)
                continue;
            UInt16 id = Convert.ToUInt16(data[1]);
            if (code == 10 && id == wChairID)
            {
                SetChangeCard(data);
                ++n;
                if (n == 4)
                    break;
            }
        }
    }
    //游戏开始
    void SetGameStart(string[] logs)
    {
        Debug.Log("游戏开始");
        // Sends the value kept by SetExchange3 with the exchange animation.
        MessageEvent.Instance.SendMessage("Show_PlayBack_Play_Anima_Huan3", m_SiceCount);
        // Own card count is in field 2 and the cards start at field 3. For seat 0 the whole hand
        // is replaced rather than added to.
        int _CardCount = Convert.ToInt32(logs[2]);
        for (int i = 0; i < Global.GAME_PLAYER; ++i)
        {
            if (i == 0)//自己的牌
            {
                HandCard[0] = new byte[_CardCount];
                for (int j = 0; j < _CardCount; ++j)
                {
                    HandCard[0][j] = Convert.ToByte(logs[j + 3]);
                }
                HandCard[0] = GameLogic.SortCard(HandCard[0]);
                CardGroupManager.Instance.SetHandCardData(HandCard[0]);
                MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCard[0]);
            }

            //换上的牌 
            if (i != 0)
            {
                // Each other seat receives the three cards GetChangeCard picks for it from another
                // seat's ExchangeCard. The cards are added, then the hand is re-sorted and
                // broadcast.
                byte[] _ExchangeCard = GetChangeCard(i);
                for (int j = 0; j < 3; ++j)
                {
                    HandCard[i] = GameLogic.AddItem(_ExchangeCard[j], HandCard[i]);
                }
                HandCard[i] = GameLogic.SortCard(HandCard[i]);

                ArrayList list = new ArrayList();
                list.Add(i);
                list.Add(HandCard[i]);
                list.Add(HandCard[i].Length);
                MessageEvent.Instance.SendMessage("Game_Event_Card_HandCardData", list);
            }
        }

    }

    void SetSendCard(string[] logs)
    {
        // Field 1 is the raw chair, mapped to a displayed seat; field 2 is the drawn card.
        int wAskChairID = GameLogic.GetPlayerNum(Convert.ToUInt16(logs[1]));
        byte _CardData = Convert.ToByte(logs[2]);
        // Timer.StartTimer uses the given time only for seat 0 and 15 s for every other seat.
        Timer.Instance.StartTimer(wAskChairID, GameLogic.OutTime_OutCard);
        // For seat 0 the updated array is also pushed into CardGroupManager, so later
        // RemoveHandCard calls find the drawn card.
        HandCard[wAskChairID] = GameLogic.AddItem(_CardData, HandCard[wAskChairID]);
        if (wAskChairID == 0)
        {
            //自己直接显示牌张
            CardGroupManager.Instance.SetHandCardData(HandCard[0]);

        }
        ArrayList data = new ArrayList();
        data.Add(wAskChairID);
        data.Add(_CardData);
        MessageEvent.Instance.SendMessage("Game_Event_PlayBack_SendCard", data); 

    }
    //出牌
    void SetOutCard(string[] logs)
    {
        int PlayID = GameLogic.GetPlayerNum(Convert.ToUInt16(logs[1]));
        byte _CardData = Convert.ToByte(logs[2]);//出牌
        // Only the iteration where i equals PlayID acts. Seat 0 removes through CardGroupManager
        // and copies the result back; other seats delete from HandCard and broadcast the new
        // count.
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            if (PlayID == i && i == 0)
            {
                CardGroupManager.Instance.RemoveHandCard(_CardData, 1);
                HandCard[0] = CardGroupManager.Instance.GetHandCardData();
                HandCard[0] = GameLogic.SortCard(HandCard[0]);
                MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCard[0]);
            }
            if (PlayID == i && i != 0)
            {
                HandCard[i] = GameLogic.DeleteItem(_CardData, HandCard[i]);
                HandCard[i] = GameLogic.SortCard(HandCard[i]);
                ArrayList list = new ArrayList();
                list.Add(PlayID);
                list.Add(HandCard[i]);
                list.Add(HandCard[i].Length);
                MessageEvent.Instance.SendMessage("Game_Event_Card_HandCardData", list);
            }
        }

        ArrayList data = new ArrayList();
        data.Add(PlayID);
        data.Add(_CardData);
        //显示出牌
        MessageEvent.Instance.SendMessage("Game_Event_Card_OutCard", data);

    }
    //操作
    void SetOperateCard(string[] logs)
    {
        // Fields: [1] acting chair, [2] providing chair, [3] card, [4] action, with both chairs
        // mapped to displayed seats.
        int i = 1;
        int PlayID = GameLogic.GetPlayerNum(Convert.ToUInt16(logs[i++]));
        int PlayCenter = GameLogic.GetPlayerNum(Convert.ToUInt16(logs[i++]));
        byte cbCenterCardData = Convert.ToByte(logs[i++]);
        byte wAction = Convert.ToByte(logs[i]);

        Timer.Instance.StartTimer(PlayID, GameLogic.OutTime_OutCard);

        //更新界面
        for (int j = 0; j < Global.GAME_PLAYER; j++)
        {
            if (PlayID == j && j == 0)
            {
                // Action 8 removes two copies of the card, and every other action removes four.
                // The other-seat branch below uses the same rule.
                int tempGangCount = wAction == 8 ? 2 : 4;
                CardGroupManager.Instance.RemoveHandCard(cbCenterCardData, tempGangCount);
                HandCard[0] = CardGroupManager.Instance.GetHandCardData();
                HandCard[0] = GameLogic.SortCard(HandCard[0]);
                MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCard[0]);
            }
            if (PlayID == j && j != 0)
            {
                //碰牌
                int num = wAction == 8 ? 2 : 4;
                for (int n = 0; n < num; ++n)
                    HandCard[j] = GameLogic.DeleteItem(cbCenterCardData, HandCard[j]);
                HandCard[j] = GameLogic.SortCard(HandCard[j]);
                ArrayList list = new ArrayList();
                list.Add(PlayID);
                list.Add(HandCard[j]);
                list.Add(HandCard[j].Length);
                MessageEvent.Instance.SendMessage("Game_Event_Card_HandCardData", list);
            }
        }

        ArrayList data = new ArrayList();
        data.Add(PlayID);
        data.Add(PlayCenter);
        data.Add(cbCenterCardData);
        data.Add(wAction);
        data.Add(false);
        MessageEvent.Instance.SendMessage("Game_Event_Card_Operate", data);
    }
    //胡牌
    void SetUserHu(string[] logs)
    {
        int i = 1;
        // logs[1] is the winning seat and logs[2] the providing seat, both already mapped by the
        // recorder; logs[3] the card, logs[4..7] one win flag per chair, logs[8] the gang flag.
        int HuChairID = Convert.ToUInt16(logs[i++]);
        int ProvideChairID = Convert.ToUInt16(logs[i++]);
        byte cbCenterCardData = Convert.ToByte(logs[i++]);
        // One flag per raw chair, read from consecutive fields starting where i stands after the
        // card.
        bool[] bWin = new bool[Global.GAME_PLAYER]; 
        for (int j = 0; j < Global.GAME_PLAYER; ++j)
        {
            bWin[j] = Convert.ToInt32(logs[i+j]) == 1;
        }
        // The fixed step of 4 matches the flag loop only when Global.GAME_PLAYER is 4.
        i = i+4;
        bool bGang = Convert.ToInt32(logs[i ]) == 1;  //杠牌后胡牌，需要把牌删除

        for (int j = 0; j < Global.GAME_PLAYER; ++j)
        {
            // Flags are indexed by raw chair, so each is mapped to a displayed seat before being
            // reported.
            int PlayID = GameLogic.GetPlayerNum((ushort)j);
            //确定是谁胡了
            if (bWin[j])
            {
                //显示胡牌结果
                ArrayList data = new ArrayList();
                data.Add(PlayID);
                data.Add(cbCenterCardData);
                data.Add(ProvideChairID);
                // True when the winner and the provider are the same seat.
                data.Add(HuChairID == ProvideChairID);
                data.Add(false);
                MessageEvent.Instance.SendMessage("Game_Event_Card_HuCard", data);

            }
        }
        for (int j = 0; j < Global.GAME_PLAYER; ++j)
        {
            int PlayID = GameLogic.GetPlayerNum((ushort)j);
            //删除胡牌数据
            if (bWin[j] && HuChairID == ProvideChairID)
            {
                //自摸了
                UnityEngine.Debug.Log("玩家" + GameLogic.GetPlayerNum((ushort)j) + "自摸");
                if(PlayID == 0){
                    CardGroupManager.Instance.RemoveHandCard(cbCenterCardData, 1);
                    HandCard[0] = CardGroupManager.Instance.GetHandCardData();
                    HandCard[0] = GameLogic.SortCard(HandCard[0]);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCard[0]);
                }
                else
                {
                    HandCard[PlayID] = GameLogic.DeleteItem(cbCenterCardData, HandCard[PlayID]);
                    HandCard[PlayID] = GameLogic.SortCard(HandCard[PlayID]);
                    ArrayList list = new ArrayList();
                    list.Add(PlayID);
                    list.Add(HandCard[PlayID]);
                    list.Add(HandCard[PlayID].Length);
                    MessageEvent.Instance.SendMessage("Game_Event_Card_HandCardData", list);
                }
            }
        }
        // On a win from another seat, the card is only removed when the gang flag is set, and then
        // from the providing seat.
        if (HuChairID != ProvideChairID)
        {
            //出牌位置的人删除牌
            for (int j = 0; j < Global.GAME_PLAYER; ++j)
            {
                // Compares the raw loop index with ProvideChairID, so j == 0 means the viewer's
                // own seat.
                if (bGang && ProvideChairID == j)
                {
                    //是自己的位置,自己给别人的杠一张
                    if (j == 0)
                    {
                        // If removal fails, only an error is logged and HandCard[0] keeps its
                        // previous contents.
                        if (CardGroupManager.Instance.RemoveHandCard(cbCenterCardData, 1) == false)
                        {
                            UnityEngine.Debug.LogError("删除牌失败");
                        }
                        else
                        {
                            HandCard[0] = CardGroupManager.Instance.GetHandCardData();
                            HandCard[0] = GameLogic.SortCard(HandCard[0]);
                            MessageEvent.Instance.SendMessage("Game_Event_Card_Update_HandCard", HandCard[0]);
                        }
                    }
                    else//别人给别人的杠一张
                    {
                        // Unlike the other paths, this hand is not re-sorted before it is
                        // broadcast.
                        HandCard[j] = GameLogic.DeleteItem(cbCenterCardData, HandCard[j]);
                        ArrayList list = new ArrayList();
                        list.Add(j);
                        list.Add(HandCard[j]);
                        list.Add(HandCard[j].Length);
                        MessageEvent.Instance.SendMessage("Game_Event_Card_HandCardData", list);
                    }
                }
            }
        }
    }
    //游戏结束
    void SetGameEnd(string[] logs)
    {
        Debug.Log("游戏结束");
        // Only an alert is shown. The repeating tick keeps running, but with no entries left it
        // only redraws the bar.
        UIManage.Instance.ShowAlert(string.Empty, "播放结束",true,"确定",null);
    }

    
    /// <summary>
    /// 1 means playing and -1 paused; CallBack_Play flips it by multiplying by -1.
    /// </summary>
    private int m_playing = 1;
    /// <summary>
    /// Bar width in pixels at 100% progress.
    /// </summary>
    private int m_maxLen = 750;
    /// <summary>
    /// Seconds between entries. The x1, x2 and x3 buttons set 1.5, 1.0 and 0.5.
    /// </summary>
    private float m_speed = 1.5f;
    void CallBack_Exit(GameObject go)
    {
        NGUITools.Destroy(gameObject);
    }
    void CallBack_Play(GameObject go)
    {
        // Resuming restarts the repeating tick from the current m_step, with an immediate first
        // tick.
        m_playing *= -1;
        if(m_playing == 1)
        {
            btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
            if (IsInvoking("UpdateFunc"))
                CancelInvoke("UpdateFunc");
            InvokeRepeating("UpdateFunc", 0f, m_speed);
        }
        else
        {
            btn_Play.GetComponent<UISprite>().spriteName = "ting_target";
            if (IsInvoking("UpdateFunc"))
                CancelInvoke("UpdateFunc");
        }
    }

    /// <summary>
    /// Round number appended to m_Pathhead. It starts at 1 and is changed by Last and Next.
    /// </summary>
    private int m_round = 1;
    private string GetTime()
    {
        // Remaining time is the entries left times m_speed. For example, 40 left at 1.5 s gives 60
        // s, which returns "1:0"; seconds are not zero-padded.
        int c = m_GameLogs.Length - m_step;
        int time = (int)((c) * m_speed);
        int minute = time / 60;
        int second = time - minute * 60;
        return minute + ":" + second;
    }
    void CallBack_Last(GameObject go)
    {
        // If the previous round's file exists, the round is decremented, playback is cleared and
        // the file is loaded, and GetLog restarts the tick.
        int m_round_tmp = m_round - 1;
        string path = m_Pathhead + m_round_tmp;
        if (File.Exists(path))
        {
            m_round--;
            ClearBtnOp();
            btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
            StartCoroutine(GetLog(path));
        }
        else
        {
            // Without the file, the round number still moves down (not below 1) and playback is
            // cleared, but no log is loaded, so the panel shows the new number over a stopped
            // replay.
            if (m_round > 1)
            {
                m_round--;
                ClearBtnOp();
            }
            btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
            GameObject info = GameObject.Find("GameInfoPanel(Clone)");
            info.GetComponent<GameInfoManager>().SetGameInfo(m_RoomID, m_round.ToString());
            UIManage.Instance.ShowAlert(string.Empty, "上局记录不存在",true,"确定",null);
            Debug.Log(path);
        }
       
    }
    void CallBack_Next(GameObject go)
    {
        int m_round_tmp = m_round+1;
        string path = m_Pathhead + m_round_tmp;
        if (File.Exists(path))
        {
            m_round++;
            ClearBtnOp();
            btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
            StartCoroutine(GetLog(path));
        }
        else
        {
            // Same as CallBack_Last, with 6 as the upper bound for moving the round number when
            // the file is missing.
            if (m_round < 6)  
            {
                m_round++;
                ClearBtnOp();
            }

            btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
            GameObject info = GameObject.Find("GameInfoPanel(Clone)");
            info.GetComponent<GameInfoManager>().SetGameInfo(m_RoomID, m_round.ToString());
            UIManage.Instance.ShowAlert(string.Empty, "下局记录不存在",true,"确定",null);
            Debug.Log(path);
        }
    }
    void CallBack_x1(GameObject go)
    {
        // Picking a speed restarts the timer, so a paused replay resumes, and the play icon and
        // state are reset to match.
        btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
        // Picking a speed forces the playing state, so a later press of Play will pause.
        m_playing = 1;
        m_speed = 1.5f;
        if (IsInvoking("UpdateFunc"))
            CancelInvoke("UpdateFunc");
        InvokeRepeating("UpdateFunc", 0f, m_speed);
        btn_x1.GetComponent<UISprite>().spriteName = "set_sound_bt";
        btn_x2.GetComponent<UISprite>().spriteName = "switch_btn_0";
        btn_x3.GetComponent<UISprite>().spriteName = "switch_btn_0";
    }
    void CallBack_x2(GameObject go)
    {
        btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
        m_playing = 1;
        m_speed = 1.0f;
        if (IsInvoking("UpdateFunc"))
            CancelInvoke("UpdateFunc");
        InvokeRepeating("UpdateFunc", 0f, m_speed);
        btn_x1.GetComponent<UISprite>().spriteName = "switch_btn_0";
        btn_x2.GetComponent<UISprite>().spriteName = "set_sound_bt";
        btn_x3.GetComponent<UISprite>().spriteName = "switch_btn_0";
    }
    void CallBack_x3(GameObject go)
    {
        btn_Play.GetComponent<UISprite>().spriteName = "switch_btn_1";
        m_playing = 1;
        m_speed = 0.5f;
        if (IsInvoking("UpdateFunc"))
            CancelInvoke("UpdateFunc");
        InvokeRepeating("UpdateFunc", 0f, m_speed);
        btn_x1.GetComponent<UISprite>().spriteName = "switch_btn_0";
        btn_x2.GetComponent<UISprite>().spriteName = "switch_btn_0";
        btn_x3.GetComponent<UISprite>().spriteName = "set_sound_bt";
    }

    /// <summary>
    /// Resets views and the step counter and stops the tick without restarting it; GetLog or the
    /// play and speed buttons restart it.
    /// </summary>
    void ClearBtnOp()
    {
        MessageEvent.Instance.SendMessage("Game_Event_PlayBack_Clear", null);
        MessageEvent.Instance.SendMessage("Show_PlayBack_Delete_Anima_Huan3", null);
        m_step = 0;
        m_playing = 1;
        if (IsInvoking("UpdateFunc"))
            CancelInvoke("UpdateFunc");
    }

    /// <summary>
    /// Fields: [1] chair, [2] count, [3..] cards. Seat 0 is skipped because SetExchange3 sets the
    /// own hand from its own entry.
    /// </summary>
    void SetHandCard(string[] logs)
    {
        UInt16 chair = Convert.ToUInt16(logs[1]);
        int player = GameLogic.GetPlayerNum(chair);
        if (player == 0) return;
        int count = Convert.ToInt32(logs[2]);
        byte[] handcarddata = new byte[count];
        for (int j = 0; j < count; ++j)
        {
            handcarddata[j] = Convert.ToByte(logs[j+3]);
        }
        handcarddata = GameLogic.SortCard(handcarddata);
        HandCard[player] = handcarddata;
        ArrayList list = new ArrayList();
        list.Add(player);
        list.Add(handcarddata);
        list.Add(count);
        MessageEvent.Instance.SendMessage("Game_Event_Card_HandCardData", list);
        
    }

    /// <summary>
    /// Fields: [1] chair, [2..4] the three cards. The animation receives the raw chair, while the
    /// hand update uses the displayed seat.
    /// </summary>
    void SetChangeCard(string[] logs)
    {
        UInt16 chair = Convert.ToUInt16(logs[1]);
        int player = GameLogic.GetPlayerNum(chair);
        byte[] ChangeCard = new byte[3];
        for (int j = 0; j < 3; ++j)
        {
            ChangeCard[j] = Convert.ToByte(logs[2 + j]);
        }
        ExchangeCard[player] = ChangeCard;

        if (player != 0)//非自己的,玩动画
        {
            ArrayList list = new ArrayList();
            list.Add(chair);
            list.Add(ChangeCard);
            MessageEvent.Instance.SendMessage("Show_PlayBack_Anima_Huan3", list);
        }

        ArrayList list1 = new ArrayList();
        list1.Add(player);
        // Starts at 1, so seat 0's exchanged cards are recorded but its hand is left to
        // SetExchanger and CardGroupManager.
        for (int k = 1; k < Global.GAME_PLAYER;++k )
        {
            if (player == k)
            {
                HandCard[k] = GameLogic.DeleteArr(ChangeCard, HandCard[k]);
                list1.Add(HandCard[k]);
                list1.Add(HandCard[k].Length);
                MessageEvent.Instance.SendMessage("Game_Event_Card_HandCardData", list1);
                break;
            }
        }
    }

    /// <summary>
    /// Picks whose given cards a displayed seat receives. Values 1–2 take from the next seat, 3–4
    /// from two seats on, and 5–6 from three seats on. For example, with 3, seat 1 gets seat 3's
    /// cards and seat 2 gets seat 0's. Player 0 and values outside 1–6 return null.
    /// </summary>
    private byte[] GetChangeCard(int player)
    {
        if (m_SiceCount == 1 || m_SiceCount == 2)
        {
            if (player == 1)
                return ExchangeCard[2];
            if (player == 2)
                return ExchangeCard[3];
            if (player == 3)
                return ExchangeCard[0];
        }

        if (m_SiceCount == 3 || m_SiceCount == 4)
        {
            if (player == 1)
                return ExchangeCard[3];
            if (player == 2)
                return ExchangeCard[0];
            if (player == 3)
                return ExchangeCard[1];
        }

        if (m_SiceCount == 5 || m_SiceCount == 6)
        {
            if (player == 1)
                return ExchangeCard[0];
            if (player == 2)
                return ExchangeCard[1];
            if (player ==3)
                return ExchangeCard[2];
        }
        return null;
    }

    #region 找回放

    public void SetInfo(string log, string roomID, string pathhead)
    {
        Debug.Log("mechair = " + GameLogic.GetMeChair());
        // Newlines are removed before splitting. A trailing '#' leaves an empty last entry, which
        // PlayerLog ignores. m_step is not reset here.
        log = log.Replace("\n", string.Empty);
        m_GameLogs = log.Split('#');
        m_RoomID = roomID;
        m_Pathhead = pathhead;
    }
    private IEnumerator GetLog(string path)
    {
        StreamReader sr = File.OpenText(path);
        // Yielding a non-null object resumes the coroutine on the next frame. The read itself runs
        // synchronously afterward.
        yield return sr;
        string log = sr.ReadToEnd();
        sr.Close();
        SetInfo(log, m_RoomID,m_Pathhead);
        // Restarts the tick at the current speed after the new log is in place. Callers have
        // already reset m_step through ClearBtnOp.
        InvokeRepeating("UpdateFunc", 0f, m_speed);
        
        GameObject info = GameObject.Find("GameInfoPanel(Clone)");
        info.GetComponent<GameInfoManager>().SetGameInfo(m_RoomID, m_round.ToString());
    }

    #endregion


    //检查自己的牌，和录放操作数量和自己是否一致
    bool CheckData()
    {
        // Collects codes up to the first entry whose code field is empty. Any later entries are
        // not counted.
        List<int> listLogs = new List<int>();
        for (int i = 0; i < m_GameLogs.Length; ++i)
        {
            string[] strList = m_GameLogs[i].Split('&');
            if (string.IsNullOrEmpty(strList[0]))
                break;
            listLogs.Add(Convert.ToInt32(strList[0]));
        }

        int code0 = GetCodeCount(listLogs, 0);
        int code1 = GetCodeCount(listLogs, 1);
        int code2 = GetCodeCount(listLogs, 2);
        int code3 = GetCodeCount(listLogs, 3);
        int code5 = GetCodeCount(listLogs, 5);
        int code7 = GetCodeCount(listLogs, 7);
        int code9 = GetCodeCount(listLogs, 9);
        int code10 = GetCodeCount(listLogs, 10);

        // Counts must match exactly: one each of codes 0, 1, 3 and 7, four each of codes 2, 9 and
        // 10, and 55 of code 5. The first mismatch stops playback, shows the count found and
        // returns false.
        if (code0 != 1)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code0 = " + code0, true, "确定", null);
            return false;
        }

        if (code1 != 1)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code1 = " + code1, true, "确定", null);
            return false;
        }

        if (code2 != 4)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code2 = " + code2, true, "确定", null);
            return false;
        }

        if (code3 != 1)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code3 = " + code3, true, "确定", null);
            return false;
        }

        if (code5 != 55)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code5 = " + code5, true, "确定", null);
            return false;
        }
        if (code7 != 1)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code7 = " + code7, true, "确定", null);
            return false;
        }
        if (code9 != 4)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code9 = " + code9, true, "确定", null);
            return false;
        }
        if (code10 != 4)
        {
            ClearBtnOp();
            UIManage.Instance.ShowAlert(string.Empty, "数据录制不完整,无法播放，丢失code10 = " + code10, true, "确定", null);
            return false;
        }
        return true;

    }

    /// <summary>
    /// Linear count of how many entries equal the code.
    /// </summary>
    int GetCodeCount(List<int> Data, int code)
    {
        int cout = 0;
        for (int i = 0; i < Data.Count; ++i)
        {
            if (Data[i] == code)
                ++cout;
        }
        return cout;
    }

}
