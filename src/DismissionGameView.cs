/*
 * Drives the panel where players vote on dismissing the room. SetInfo fills in the applicant's and
 * the other players' names and head images from the request and a player array, hides the vote
 * buttons for the applicant, and starts a countdown that ticks once a second. Agree and refuse
 * clicks send the vote and hide both buttons. Replies reach Execute through MessageEvent, which is
 * registered in Awake and removed in OnDestroy. A refusal shows an alert naming the player and
 * destroys the panel, while setUserStatus marks an agreeing player's row.
 */
using System.Collections.Generic;
using UnityEngine;

public class DismissionGameView : MonoBehaviour, DFICommand {
    private static DismissionGameView _instance;
    public static DismissionGameView Instance { get { return _instance; } }
    /// <summary>
    /// Maps a seat index to the label of its row. Each SetInfo call rebuilds it, and only seats
    /// whose row label exists are added.
    /// </summary>
    private Dictionary<int,UILabel> m_ChairMap = new Dictionary<int, UILabel>();

    [SerializeField]
    private UILabel lb_RoomID;

    [SerializeField]
    private UILabel UI_ApplyUser;
    [SerializeField]
    private GameObject UI_ApplyUserHead;

    [SerializeField]
    private UILabel[] UI_OtherUser;
    /// <summary>
    /// Seat of the player shown in each of the three rows, filled by SetInfo and read by
    /// setUserStatus.
    /// </summary>
    private ushort[] OtherUserChair;
    [SerializeField]
    private GameObject[] UI_OtherUserHead;

    [SerializeField]
    private UILabel UI_Timer;

    [SerializeField]
    private GameObject UI_BtnAgree;
    [SerializeField]
    private GameObject UI_Refuse;
    [SerializeField]
    private GameObject UI_Exit;

    /// <summary>
    /// Seconds left on the countdown, set from the request's dwLeftTime and lowered by TimeStart.
    /// </summary>
    private uint m_TimeoutSec;

    /// <summary>
    /// Players passed to SetInfo. Execute reads a refusing player's name from it, so SetInfo must
    /// run before a refusal reply arrives.
    /// </summary>
    private TablePlayer[] m_Players;

    private string[] m_Events = new string[]{
        "MDM_GF_GAME_SUB_S_APPLY_DISMISSION_REPLY",
        "Dismission_Panel_Visible_True"
    };

    private int m_Index;

    void Awake()
    {
        _instance = this;
        // Registering in Awake rather than Start lets replies reach Execute as soon as the panel
        // exists.
        MessageEvent.Instance.RegMultiCmd(this,m_Events);
    }
	// Use this for initialization
	void Start () {
        UIEventListener.Get(UI_BtnAgree).onClick = (go) => {
            GameSendUtil.SendDismissionAsk(true);
            UI_BtnAgree.SetActive(false);
            UI_Refuse.SetActive(false);
        };
        UIEventListener.Get(UI_Refuse).onClick = (go) => {
            GameSendUtil.SendDismissionAsk(false);
            UI_BtnAgree.SetActive(false);
            UI_Refuse.SetActive(false);
        };
        UIEventListener.Get(UI_Exit).onClick = (go) => {
            UIManage.Instance.HidePrefabs(GameObject.Find("DismissionGame(Clone)"));
        };

        // The room number shown is whatever was last stored under the RoomID preference key.
        lb_RoomID.text = PlayerPrefs.GetString("RoomID");
	}
	
	// Update is called once per frame
	void Update () {


	}

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Events);
    }

    /// <summary>
    /// 指令回调
    /// </summary>
    /// <param name="msg"></param>
    public void Execute(Message msg)
    {
        switch (msg.Name)
        {
            case "MDM_GF_GAME_SUB_S_APPLY_DISMISSION_REPLY" :
                CmdBaofang.CMD_S_ApplyDissmissionGameReply replyCmd = new CmdBaofang.CMD_S_ApplyDissmissionGameReply();
                replyCmd.Init((byte[])msg.Body);
                // An agreeing reply is only logged here, and row labels change through
                // setUserStatus. A refusal shows an alert with the player's nickname and destroys
                // the panel found by its instantiated name.
                if(replyCmd.bAgree)
                {
                    Log.Debug("chairid:" + replyCmd.wChairID);
                }else
                {
                    string msgInfo = string.Format("玩家[{0}]拒绝解散房间", m_Players[replyCmd.wChairID].Nickname);
                    UIManage.Instance.ShowAlert(string.Empty,msgInfo,true,"确定",null);
                    if(GameObject.Find("DismissionGame(Clone)") != null)
                        NGUITools.Destroy(GameObject.Find("DismissionGame(Clone)"));
                }
                break;
            case "Dismission_Panel_Visible_True":
                Debug.Log("解散面板出现");
                // This message only reveals the exit button.
                UI_Exit.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示解散面板
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="players"></param>
    public void SetInfo(CmdBaofang.CMD_S_ApplyDissmissionGameReq cmd,TablePlayer[] players){
        m_ChairMap = new Dictionary<int, UILabel>();
        m_Players = players;
        // NGUI colour tags show the name in dark text, followed by the request text in blue.
        UI_ApplyUser.text = "[050505FF]" + players[cmd.wChairID].Nickname + "[-][248DB7FF] 申请解散房间[-]";
        StartCoroutine(DownLoadManager.Instance.WaitLoadByID(players[cmd.wChairID].UserID, UI_ApplyUserHead));

        int j = 0;
        int mySelfChair = GameLogic.GetPlayerChair(0);
        // When the seat from GetPlayerChair(0) is the applicant's seat, no vote buttons are
        // offered.
        if (mySelfChair == cmd.wChairID)
        {
            UI_BtnAgree.SetActive(false);
            UI_Refuse.SetActive(false);
        }

        // There are three rows for the players other than the applicant. For example, with four
        // entries in bAgreeDismission and the applicant in seat 1, seats 0, 2 and 3 fill rows 0, 1
        // and 2.
        OtherUserChair = new ushort[3];
        for (int i = 0; i < cmd.bAgreeDismission.Length; i++)
        {
            if (i == cmd.wChairID)
                continue;

            if (UI_OtherUser[j] != null)
            {
                UI_OtherUser[j].text = "[050505FF]" + players[i].Nickname + " 等待选择[-]";
                Debug.Log("faceurl:" + players[i].faceurl);
                StartCoroutine(DownLoadManager.Instance.WaitLoadByID(players[i].UserID, UI_OtherUserHead[j]));
                OtherUserChair[j] = (ushort)i;
                m_ChairMap.Add(i,UI_OtherUser[j]);
            }
            // j advances even when a row label is missing, so row positions stay tied to the order
            // of the non-applicant seats.
            j++;
        }

        m_TimeoutSec = cmd.dwLeftTime;
        // The first tick runs at once, then once a second; a countdown from an earlier call is replaced.
        CancelInvoke("TimeStart");
        InvokeRepeating("TimeStart", 0, 1f);
    }

    private void TimeStart(){
        // Once the all-rounds-end panel exists, every tick just shows 00:00 and the counter stops
        // going down.
        if(GameObject.Find("AllGameRoundEndPrefabs(Clone)") != null){
            UI_Timer.text = "00:00";
            return;
        }

        // Minutes and seconds are not zero-padded, so 125 seconds shows as 2:5.
        UI_Timer.text = string.Format("{0}:{1}",m_TimeoutSec / 60,m_TimeoutSec % 60);
        // m_TimeoutSec is unsigned, so it is lowered only above zero; a start of 0 cancels at once.
        if (m_TimeoutSec > 0) m_TimeoutSec--;
        if (m_TimeoutSec <= 0) {
            CancelInvoke("TimeStart");
            UI_Timer.text = "00:00";
        }
    }

    /// <summary>
    /// 设置玩家头像状态
    /// </summary>
    /// <param name="Chair"></param>
    /// <param name="players"></param>
    public void setUserStatus(int Chair, TablePlayer[] players)
    {
        for (int i = 0; i < 3; i++)
        {
            // Finds the row whose stored seat equals players[Chair].ChairID and marks that player
            // as agreeing in green.
            if (OtherUserChair[i] == players[Chair].ChairID)
            {
                UI_OtherUser[i].text = "[050505FF]" + players[Chair].Nickname + "[-][098A1FFF] 同意[-]";
            }
        }
    }
}
