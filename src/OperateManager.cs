/*
 * Drives the Peng, Gang, Hu and Qi (give up) buttons for the local player in a mahjong round.
 * Server messages and local game events arrive through Execute, which decodes them and updates the
 * current card, the action mask and the turn flags. It then shows the buttons the mask allows and
 * starts countdowns on the shared Timer. A button click hides the panel and turns the choice into
 * an operate request posted as the "Game_Event_Operate_OnClick" event. In one case Qi instead
 * sends an out-card packet straight to the game server. Most decisions also depend on whether the
 * game status is GS_AREADY_HU.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using static CmdXueLiu;
using static CmdBaofang;

/// <summary>
/// 操作按钮交互管理
/// 0：放弃
/// 8：碰
/// 32：杠
/// 64：胡
/// </summary>
public class OperateManager : MonoBehaviour, DFICommand
{
    #region 组件
    public GameObject btn_Peng;
    public GameObject btn_Gang;
    public GameObject btn_Hu;
    public GameObject btn_Qi;
    #endregion

    #region 私有成员
    /// <summary>
    /// Card the next button press acts on; set by game start, dealt card and operate notices, and
    /// sent with every operate request.
    /// </summary>
    private byte m_CurCard;          //当前操作的牌
    /// <summary>
    /// Bit mask of allowed actions from the last server notice; the buttons use the WIK_PENG,
    /// WIK_GANG and WIK_CHI_HU bits.
    /// </summary>
    private byte m_CurMask;          //操作掩码
    private bool m_IsMyTurn;         //是否是自己操作
    /// <summary>
    /// Set only when the local player has just ponged. It is cleared by an out card or game end,
    /// and while set GetIsMyTurn reports true.
    /// </summary>
    private bool m_IsAfterPeng;      //碰后特殊操作
    #endregion

    /// <summary>
    /// Awake registers this exact array and OnDestroy removes the same array, so both calls always
    /// cover the same list of names.
    /// </summary>
    private string[] m_Messages = new string[]{Message.MDM_GF_GAME_SUB_S_GAME_START,
                                               Message.MDM_GF_GAME_SUB_S_SEND_CARD,
                                               Message.MDM_GF_GAME_SUB_S_OPERATE_NOTIFY,
                                               Message.MDM_GF_GAME_SUB_S_OPERATE_RESULT,
                                               Message.MDM_GF_GAME_SUB_S_OUT_CARD,
                                               Message.MDM_GF_GAME_SUB_S_GAME_END,
                                               Message.MDM_GF_GAME_SUB_S_NOTIFY_USER_HU,
                                               "Game_Event_Show_Operate_Notify",
                                               "Game_Event_Card_SendCard",
    };

    #region 回放方法
    /// <summary>
    /// Read fresh on every access, so every check sees the current game status and not one cached
    /// at startup.
    /// </summary>
    private int m_GameStatu { get { return GameManager.Instance.GetGameStatu(); } }   
    #endregion

    /// <summary>
    /// 单例
    /// </summary>
    private static OperateManager _instance;
    /// <summary>
    /// Assigned in Awake, so it stays null until an OperateManager has awoken; a later instance
    /// replaces an earlier one.
    /// </summary>
    public static OperateManager Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

	void Start () {
        UIEventListener.Get(btn_Peng).onClick = BtnOnClick;
        UIEventListener.Get(btn_Gang).onClick = BtnOnClick;
        UIEventListener.Get(btn_Hu).onClick = BtnOnClick;
        UIEventListener.Get(btn_Qi).onClick = BtnOnClick;
    }

	void Update () {
	
	}

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);   
    }

    void OnGUI()
    {

    }

    #region 按钮交互
    /// <summary>
    /// The operate panel is hidden first on every click. Each branch then stops the countdown and
    /// posts a request, except that Qi stops it only in its first case.
    /// </summary>
    private void BtnOnClick(GameObject go)
    {
        Log.Debug(go.name);

        IStop();
        if (go == btn_Peng)
        {
            Timer.Instance.StopTimer();
            SendOperate(GameLogic.WIK_PENG, m_CurCard);
        }
        else if (go == btn_Gang)
        {
            Timer.Instance.StopTimer();
            // A Gang click on the local player's own turn outside the already-hu state can involve
            // a concealed or added gang. The card therefore comes from the hand list, not from
            // m_CurCard.
            if (GetIsMyTurn() && m_GameStatu != Global.GS_AREADY_HU)
            {
                List<byte> gangcardlist = CardGroupManager.Instance.GetAllGangCard();
                // With exactly one candidate the gang is sent at once. With several, a chooser
                // panel is opened and sends the choice itself. With an empty list nothing is sent.
                if (gangcardlist.Count == 1)
                {
                    SendOperate(GameLogic.WIK_GANG, gangcardlist[0]);
                }
                if (gangcardlist.Count > 1)
                {
                    GameObject go1 = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/ChooseGangPanel", "ChooseGangPanel", null);
                    go1.GetComponent<ChooseGangManager>().SetInfo(gangcardlist);
                }
            }
            else
            {
                SendOperate(GameLogic.WIK_GANG, m_CurCard);
            }
        }
        else if (go == btn_Hu)
        {
            Timer.Instance.StopTimer();
            SendOperate(GameLogic.WIK_CHI_HU, m_CurCard);
        }
        else if (go == btn_Qi)
        {
            // Giving up on another player's discard sends WIK_NULL, except in the already-hu
            // state, where nothing is sent.
            if (GetIsMyTurn() == false)
            {
                if (m_GameStatu != Global.GS_AREADY_HU)
                {
                    Timer.Instance.StopTimer();
                    SendOperate(GameLogic.WIK_NULL, m_CurCard);
                }
            }
            else
            {
                // On the local player's own turn in the already-hu state, when Hu is not offered,
                // giving up the gang discards m_CurCard. This goes directly as a SUB_C_OUT_CARD
                // packet to the game server.
                if (m_GameStatu == Global.GS_AREADY_HU && ((m_CurMask & GameLogic.WIK_CHI_HU) == 0))
                {
                    Log.Debug("托管状态 放弃杠牌");
                    CmdXueLiu.CMD_C_OutCard msg = new CmdXueLiu.CMD_C_OutCard();
                    msg.cbCardData = m_CurCard;
                    SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdXueLiu.SUB_C_OUT_CARD, msg.ToArray(), true);
                }
            }
            // Sent as a byte so listeners that cast the body to byte accept it, the same type as
            // m_CurCard in the other Show_Operate_Move posts.
            byte v = 0;
            MessageEvent.Instance.SendMessage("Game_Event_Show_Operate_Move", v);
        }
    }

    #endregion

    #region 消息响应
    /// <summary>
    /// Server messages carry raw byte arrays that are decoded into their command structs here. The
    /// two local events carry an ArrayList instead.
    /// </summary>
    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case Message.MDM_GF_GAME_SUB_S_GAME_START:
                CmdXueLiu.CMD_S_GameStart start = new CmdXueLiu.CMD_S_GameStart();
                start.Init((byte[])message.Body);
                OnGameStart(start);
                break;
            case Message.MDM_GF_GAME_SUB_S_SEND_CARD:
                CmdXueLiu.CMD_S_SendCard sendcard = new CmdXueLiu.CMD_S_SendCard();
                sendcard.Init((byte[])message.Body);
                OnSendCard(sendcard);
                break;
            case Message.MDM_GF_GAME_SUB_S_OPERATE_RESULT:
                CmdXueLiu.CMD_S_OperateResult result = new CmdXueLiu.CMD_S_OperateResult();
                result.Init((byte[])message.Body);
                OnOperateResult(result);
                break;
            case Message.MDM_GF_GAME_SUB_S_OPERATE_NOTIFY:
                CmdXueLiu.CMD_S_OperateNotify notify = new CmdXueLiu.CMD_S_OperateNotify();
                notify.Init((byte[])message.Body);
                OnOperateNotify(notify);
                break;
            case Message.MDM_GF_GAME_SUB_S_OUT_CARD:
                CmdXueLiu.CMD_S_OutCard outcard = new CmdXueLiu.CMD_S_OutCard();
                outcard.Init((byte[])message.Body);
                OnOutCard(outcard);
                break;
            case Message.MDM_GF_GAME_SUB_S_GAME_END:
                OnGameEnd();
                break;
            case "Game_Event_Show_Operate_Notify":
                OnShowOperateNotify((ArrayList)message.Body);
                break;
            case "Game_Event_Card_SendCard":
                ArrayList datalist = (ArrayList)message.Body;
                // The first list element is the player number of whoever drew; 0 means the local
                // player, as with GetPlayerNum elsewhere.
                if ((int)datalist[0] == 0)
                { SetIsMyTurn(true); }
                else
                { SetIsMyTurn(false); }
                break;
            case Message.MDM_GF_GAME_SUB_S_NOTIFY_USER_HU:
                OnUserHu();
                break;
        }
    }
    #endregion

    #region 消息响应

    /// <summary>
    /// 游戏开始
    /// </summary>
    /// <param name="start"></param>
    private void OnGameStart(CmdXueLiu.CMD_S_GameStart start)
    {
        Log.Debug("OP游戏开始 userid = " + DataManager.Instance.UserData.userID + "  action = "
                   + start.cbUserAction + " curuser = " + start.wCurrentUser);

        m_IsMyTurn = false;

        // The mask is stored before the seat check, so it reflects the start message even when the
        // dealer is another player.
        m_CurMask = start.cbUserAction;

        // A player number of 0 is treated throughout this class as the local player's seat.
        int playernum = GameLogic.GetPlayerNum(start.wCurrentUser);

        if (playernum == 0)
        {
            m_IsMyTurn = true;
            m_CurCard = start.cbActionCard;

            Timer.Instance.StartTimer(0, GameLogic.OutTime_OutCard, CardGroupManager.Instance.TimeOut_OutCard);
            // A dealer with a non-zero action starts with the panel reset. Then only Gang and/or
            // Hu are shown, since Peng cannot apply to a player's own starting hand.
            if (start.cbUserAction != 0)
            {
                IStart();

                if ((start.cbUserAction & GameLogic.WIK_GANG) != 0)
                    SetEnableBtn(btn_Gang, true);
                if ((start.cbUserAction & GameLogic.WIK_CHI_HU) != 0)
                    SetEnableBtn(btn_Hu, true);
            }
        }
        else
        {
            m_IsMyTurn = false;
        }
    }

    /// <summary>
    /// 发牌
    /// </summary>
    /// <param name="sendcard"></param>
    private void OnSendCard(CmdXueLiu.CMD_S_SendCard sendcard)
    {
        // The panel is hidden and the card and mask replaced on every draw, including draws by
        // other players.
        IStop();
        m_CurMask = sendcard.cbActionMask;
        int playernum = GameLogic.GetPlayerNum(sendcard.wCurrentUser);
        m_CurCard = sendcard.cbCardData;
        Log.Debug("*** 发牌 sendcard data = " + sendcard.cbCardData + " actionmask = " + sendcard.cbActionMask);

        if (playernum == 0)
        {
            Log.Debug("发牌设置 turn true");
            m_IsMyTurn = true;

            // With no action possible, only the discard countdown runs. Once already hu, its
            // timeout uses HuTimeOut_OutCard instead of TimeOut_OutCard.
            if (sendcard.cbActionMask == 0)
            {
                if (m_GameStatu == Global.GS_AREADY_HU)
                {
                    Timer.Instance.StartTimer(0, GameLogic.OutTime_OutCard, CardGroupManager.Instance.HuTimeOut_OutCard);
                }
                else
                {
                    Timer.Instance.StartTimer(0, GameLogic.OutTime_OutCard, CardGroupManager.Instance.TimeOut_OutCard);
                }
            }
            else
            {
                // Several StartTimer calls can follow one another here. In the already-hu state
                // with both Gang and Hu bits, the last call is the operate-time countdown with
                // TrusteeSendHu. With Hu alone it is the out-card-time countdown with
                // TrusteeSendHu.
                IStart();
                Timer.Instance.StartTimer(0, GameLogic.OutTime_OutCard, CardGroupManager.Instance.TimeOut_OutCard);
                if ((sendcard.cbActionMask & GameLogic.WIK_GANG) != 0)
                {
                    SetEnableBtn(btn_Gang, true);
                    if (m_GameStatu == Global.GS_AREADY_HU)
                    {
                        Timer.Instance.StartTimer(0, GameLogic.OutTime_OperateCard, CardGroupManager.Instance.TimeOut_OutCard);
                    }
                }
                if ((sendcard.cbActionMask & GameLogic.WIK_CHI_HU) != 0)
                {
                    SetEnableBtn(btn_Hu, true);
                    Timer.Instance.StartTimer(0, GameLogic.OutTime_OperateCard, TrusteeSendHu);
                    if (m_GameStatu == Global.GS_AREADY_HU)
                    {
                        if ((sendcard.cbActionMask & GameLogic.WIK_GANG) != 0)
                            Timer.Instance.StartTimer(0, GameLogic.OutTime_OperateCard, TrusteeSendHu);
                        else
                            Timer.Instance.StartTimer(0, GameLogic.OutTime_OutCard, TrusteeSendHu);
                    }
                }
            }
        }
        else
        {
            m_IsMyTurn = false;
        }
    }

    /// <summary>
    /// 操作通知
    /// </summary>
    /// <param name="notify"></param>
    private void OnOperateNotify(CmdXueLiu.CMD_S_OperateNotify notify)
    {
        // Clears any tip before showing the buttons, so a leftover message does not sit over the
        // new choice.
        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);

        IStart();

        // An operate notice always concerns another player's discard, so the local player does not
        // hold the turn while answering it.
        m_IsMyTurn = false;

        m_CurCard = notify.cbActionCard;
        m_CurMask = notify.cbActionMask;

        // The countdown is started before the buttons are enabled, using the operate time limit
        // and TrusteeSendOperate as its timeout callback.
        Timer.Instance.StartTimer(0, GameLogic.OutTime_OperateCard, TrusteeSendOperate);

        if ((notify.cbActionMask & GameLogic.WIK_PENG) != 0)
        {
            SetEnableBtn(btn_Peng, true);
            MessageEvent.Instance.SendMessage("Game_Event_Show_Operate_Move", m_CurCard);
        }

        if ((notify.cbActionMask & GameLogic.WIK_GANG)!=0)
        {
            SetEnableBtn(btn_Gang, true);
            MessageEvent.Instance.SendMessage("Game_Event_Show_Operate_Move", m_CurCard);
        }
        
        if ((notify.cbActionMask & GameLogic.WIK_CHI_HU) != 0)
        {
            SetEnableBtn(btn_Hu, true);
            // A robbing-gang hu shows the tip with the card's name, and the current out-card
            // marker is cleared.
            if (notify.bRobingGangHU)
            {
                MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "抢杠胡:" + GameLogic.CardName[notify.cbActionCard]);
                MessageEvent.Instance.SendMessage("Game_Event_Clear_CurOutCard", null);
            }
        }
    }

    /// <summary>
    /// 操作结果
    /// </summary>
    /// <param name="result"></param>
    private void OnOperateResult(CmdXueLiu.CMD_S_OperateResult result)
    {
        // Any result ends the pending choice, so the countdown and buttons are stopped before the
        // new state is set.
        Timer.Instance.StopTimer();
        IStop();
        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);

        int playernum = GameLogic.GetPlayerNum(result.wOperateUser);
        // Only a pong passes the turn without a draw. The ponging player then has to discard, so a
        // discard countdown starts on that player's seat; it has a timeout handler only for the
        // local seat.
        if (result.cbOperateCode == GameLogic.WIK_PENG)
        {
            if (playernum == 0)
            {
                Log.Debug("操作结果设置 turn true");
                m_IsMyTurn = true;
                m_IsAfterPeng = true;
                MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", "请出牌");
                Timer.Instance.StartTimer(0, GameLogic.OutTime_OutCard, CardGroupManager.Instance.TimeOut_OutCard);
            }
            else
            {
                Timer.Instance.StartTimer(playernum, GameLogic.OutTime_OutCard, null);
            }
        }

        // Whatever the operate code, the turn flag ends up true only when the operating seat is
        // the local player.
        m_IsMyTurn = playernum == 0 ? true : false;
    }

    /// <summary>
    /// 出牌
    /// </summary>
    /// <param name="outcard"></param>
    private void OnOutCard(CmdXueLiu.CMD_S_OutCard outcard)
    {
        // A discard by anyone ends every pending choice and the post-pong state.
        IStop();
        Timer.Instance.StopTimer();
        m_IsAfterPeng = false;
        m_IsMyTurn = false;
        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    private void OnGameEnd()
    {
        IStop();
        Timer.Instance.StopTimer();
        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);
        m_IsMyTurn = false;
        m_IsAfterPeng = false;
    }

    /// <summary>
    /// 展示操作按钮面板
    /// </summary>
    /// <param name="list"></param>
    private void OnShowOperateNotify(ArrayList list)
    {
        // The first list element must be a CMD_S_OperateNotify, or the cast throws.
        CmdXueLiu.CMD_S_OperateNotify notify = (CmdXueLiu.CMD_S_OperateNotify)list[0];

        // Unlike OnOperateNotify, this keeps m_IsMyTurn and picks the timeout by it. Answering
        // someone else's card uses TrusteeSendOperate; on the local player's own turn the discard
        // timeout is used.
        if (m_IsMyTurn == false)
        {
            Timer.Instance.StartTimer(0, GameLogic.OutTime_OperateCard, TrusteeSendOperate);
        }
        else
        {
            Timer.Instance.StartTimer(0, GameLogic.OutTime_OperateCard, CardGroupManager.Instance.TimeOut_OutCard);
        }

        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);

        IStart();

        m_CurMask = notify.cbActionMask;
        m_CurCard = notify.cbActionCard;

        if ((notify.cbActionMask & GameLogic.WIK_PENG) != 0)
        {
            SetEnableBtn(btn_Peng, true);
            MessageEvent.Instance.SendMessage("Game_Event_Show_Operate_Move", m_CurCard);
        }

        if ((notify.cbActionMask & GameLogic.WIK_GANG) != 0)
        {
            SetEnableBtn(btn_Gang, true);
            MessageEvent.Instance.SendMessage("Game_Event_Show_Operate_Move", m_CurCard);
        }

        if ((notify.cbActionMask & GameLogic.WIK_CHI_HU) != 0)
        {
            SetEnableBtn(btn_Hu, true);
            // In the already-hu state, a Hu offer replaces the countdown with an out-card-time
            // countdown that calls TrusteeSendHu.
            if (m_GameStatu == Global.GS_AREADY_HU)
            {
                Timer.Instance.StartTimer(0, GameLogic.OutTime_OutCard, TrusteeSendHu);
            }
        }
    }

    /// <summary>
    /// 玩家已经胡
    /// </summary>
    private void OnUserHu()
    {
        MessageEvent.Instance.SendMessage("Game_Event_Show_Tip", string.Empty);
        IStop();
        Timer.Instance.StopTimer();
    }
    #endregion

    /// <summary>
    /// 设置操作按钮是否可用
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="value"></param>
    private void SetEnableBtn(GameObject btn, bool value)
    {
        // Hiding always applies directly. Showing a button in the already-hu state follows special
        // rules, and outside that state the button is just activated.
        if (value == true)
        {
            if (m_GameStatu == Global.GS_AREADY_HU)
            {
                // Once already hu, Gang is shown together with Qi and the background. Peng and Qi
                // requests to show are ignored in this state.
                if (btn == btn_Gang)
                {
                    this.gameObject.GetComponent<OperateAnima>().ISetBgActice(true);
                    btn_Qi.SetActive(value);
                    btn_Gang.SetActive(value);
                }
                // Hu is shown in this state only when Gang is already active. A Hu offer alone
                // therefore stays hidden unless Gang was enabled first.
                if ((btn == btn_Hu)&&(btn_Gang.activeSelf))
                {
                    this.gameObject.GetComponent<OperateAnima>().ISetBgActice(true);
                    btn_Hu.SetActive(value);
                }
            }
            else
            {
                btn.SetActive(value);
            }
        }
        else
        {
            btn.SetActive(value);
        }
    }

    /// <summary>
    /// 按钮可用
    /// </summary>
    private void IStart()
    {
        SetEnableBtn(btn_Gang, false);
        SetEnableBtn(btn_Peng, false);
        SetEnableBtn(btn_Hu, false);

        if (m_GameStatu == Global.GS_AREADY_HU)
        {
            SetEnableBtn(btn_Qi, false);
        }
        this.gameObject.GetComponent<OperateAnima>().IStart();
    }

    /// <summary>
    /// 按钮不可用
    /// </summary>
    private void IStop()
    {
        Log.Debug("隐藏操作按钮");
        this.gameObject.GetComponent<OperateAnima>().IStop();
    }

    /// <summary>
    /// 发送操作
    /// </summary>
    public static void SendOperate(byte code, byte card)
    {
        Log.Debug("code = " + code + ",card = " + card);
        CmdXueLiu.CMD_C_OperateCard operate = new CmdXueLiu.CMD_C_OperateCard();
        operate.cbOperateCode = code;
        operate.cbOperateCard = card;

        MessageEvent.Instance.SendMessage("Game_Event_Operate_OnClick", operate);
    }

    /// <summary>
    /// Example: right after the local player's pong, m_IsAfterPeng is true, so this returns true
    /// even if m_IsMyTurn was set false later.
    /// </summary>
    public bool GetIsMyTurn()
    {
        if (m_IsAfterPeng == true)
            return m_IsAfterPeng;
        return m_IsMyTurn;
    }
    public void SetIsMyTurn(bool ismyturn)
    {
        m_IsMyTurn = ismyturn;
    }
    public void Set_IsAfterPeng(bool v)
    {
        m_IsAfterPeng = v;
    }

    #region 托管功能方法
    private void TrusteeSendOperate()
    {

    }

    /// <summary>
    /// 托管发送胡
    /// </summary>
    private void TrusteeSendHu()
    {
        if (Global.IsTrustee && m_GameStatu == Global.GS_AREADY_HU)
        {
            Debug.Log("托管发送胡");
            IStop();
            CmdXueLiu.CMD_C_OperateCard OperateCard = new CmdXueLiu.CMD_C_OperateCard();
            OperateCard.cbOperateCode = GameLogic.WIK_CHI_HU;
            OperateCard.cbOperateCard = m_CurCard;
            MessageEvent.Instance.SendMessage("Game_Event_Operate_OnClick", OperateCard);
        }
    }
    #endregion
}
