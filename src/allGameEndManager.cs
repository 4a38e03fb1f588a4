/*
 * Shows the end-of-match summary with one row per seat. Start wraps each seat transform in a
 * Player helper that finds its labels and resets them, removes the table panel if present and
 * sends a message. SetInfo, run as a coroutine by the caller, then fills the room number, time,
 * round count and each player's totals, and marks the top scorers and seat 0. With no player data
 * only the local user is shown, with zeroed totals. Invite shares a screenshot; Exit returns from
 * the game server to the login server and main panel.
 */
using UnityEngine;
using System.Collections;

public class allGameEndManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so Instance refers to the most recently awakened summary.
	/// </summary>
	private static allGameEndManager _instance;
    /// <summary>
    /// 邀请按钮
    /// </summary>
	public GameObject btn_Invite;
    /// <summary>
    /// 退出按钮
    /// </summary>
	public GameObject btn_Exit;
    /// <summary>
    /// 房间ID
    /// </summary>
	public UILabel UI_RoomID;
    /// <summary>
    /// 时间
    /// </summary>
	public UILabel UI_Time;
    /// <summary>
    /// 显示对局的局数
    /// </summary>
    public UILabel UI_GameRound;

    /// <summary>
    /// 玩家
    /// </summary>
	public Transform[] UI_Players;
	private Player[] m_Players;
    /// <summary>
    /// 飘的类型
    /// </summary>
    public UILabel lb_Piao;

	public static allGameEndManager Instance{get{return _instance;}}
	// Use this for initialization
	void Awake () 
	{
		_instance = this;
	}
	// Use this for initialization
	void Start () {
		if(btn_Invite != null)
		{
			UIEventListener.Get(btn_Invite).onClick = InviteEvent;
		}
		if(btn_Exit != null)
		{
			UIEventListener.Get(btn_Exit).onClick = ExitEvent;
		}
		if(UI_Players.Length > 0)
		{
			// Player wrappers exist only after Start. SetInfo writes through them, so it needs
			// Start to have run first.
			m_Players = new Player[UI_Players.Length];
			for (int i = 0; i < UI_Players.Length; i++) {
				m_Players[i] = new Player(UI_Players[i]);
			}
		}

		// Removes the table panel that was left in the scene behind this summary.
		if (UIManage.Instance.IsHaveGameObject ()) {
			NGUITools.Destroy (GameObject.Find("GamePanel(Clone)"));
		}
		MessageEvent.Instance.SendMessage("Dismission_Panel_Visible_True",null);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
    void DeleteCatchPicture()
    {
        string path = Application.persistentDataPath;
        path = path + "/Screenshot.png";
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }
        // Both capture names are cleared, although this class only writes Screenshot.png.
        string path2 = Application.persistentDataPath;
        path2 = path2 + "/Screen.png";
        if (System.IO.File.Exists(path2))
        {
            System.IO.File.Delete(path2);
        }
    }


	private void InviteEvent(GameObject btn)
	{
        DeleteCatchPicture();
        Application.CaptureScreenshot("Screenshot.png");
		StartCoroutine(SharePictureToFriend());
    }
	private IEnumerator SharePictureToFriend()
	{
		yield return new WaitForSeconds (1.4f);
		// The flag picks which share call sends the same captured file.
		if (Global.isAiPayID) {
			Wechat.ShareAiPayPicture("Screenshot.png");
		} else {
			Wechat.SharePicture("Screenshot.png");
		}
	}


	private void ExitEvent(GameObject btn)
	{
		// Closes the game server connection before reconnecting to the login server, then makes
		// sure a main panel exists before hiding this one.
		SocketManage.Instance.CloseSoket (SocketCode.GameServer);
		SocketManage.Instance.ConnectLoginServer ();
		if (UIManage.Instance.IsHaveGameObject()) {
			NGUITools.Destroy (GameObject.Find("GamePanel(Clone)"));
		}
		if (GameObject.Find ("MainPanel(Clone)") == null) {
			UIManage.Instance.ShowPrefabs ("Prefabs/UI/Main/MainPanel", "MainPanel");
		}
		UIManage.Instance.HidePrefabs (gameObject);
	}
	public IEnumerator SetInfo(CmdBaofang.CMD_S_AllGameRoundsEnd cmd,TablePlayer[] players,int roomID)
	{
		// Defers filling until the end of the frame.
		yield return new WaitForEndOfFrame ();
        //房间信息
		UI_RoomID.text = "房号：" + roomID.ToString ("D6");
		UI_Time.text = System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss");
        UI_GameRound.text = Global.AllRound + " 局";
        //飘的类型
        lb_Piao.text = PlayerPrefs.GetString("PiaoType");

		// With no players, seats 1 to 3 are hidden and seat 0 shows the local user with zero
		// totals and the host mark. This indexes seats 0 to 3, so at least four seat transforms
		// are needed.
		if(players == null || players.Length <= 0){
			m_Players[1].Wrap = false;
			m_Players[2].Wrap = false;
			m_Players[3].Wrap = false;
			m_Players[0].Name = DataManager.Instance.UserData.dtp_user_accounts;
			m_Players[0].UserID = DataManager.Instance.UserData.userID;
			StartCoroutine(DownLoadManager.Instance.WaitLoadByID(DataManager.Instance.UserData.userID,m_Players[0].GameObjectHeadImg));
			m_Players[0].HuCount = 0;
			m_Players[0].FangPaoCount = 0;
			m_Players[0].MingGangCount = 0;
			m_Players[0].AnGangCount = 0;
			m_Players[0].AllScore = 0;
			m_Players[0].HostTag = true;
			yield break;
		}

		// Evaluated once, before the loop, so every player is compared against the same top score.
		int bigWinner = GetBigWinner (cmd.lGameScore);
		for (int i=0; i<players.Length; i++) {
            //如果没有此玩家，则隐藏掉
		  if (players [i]==null) {
				m_Players[i].Wrap = false;
			} else {
              //否则设置玩家的属性
				m_Players[i].Name = players[i].Nickname;
				m_Players[i].UserID = players[i].UserID;
				StartCoroutine(DownLoadManager.Instance.WaitLoadByID(players[i].UserID,m_Players[i].GameObjectHeadImg));
				m_Players[i].HuCount = cmd.dwHuCount[i];
				m_Players[i].FangPaoCount = cmd.dwFangPaoCount[i];
				m_Players[i].MingGangCount = cmd.dwMingGangCount[i];
				m_Players[i].AnGangCount = cmd.dwAnGangCount[i];
				m_Players[i].AllScore =  cmd.lGameScore[i];
				// Uses >= so tied top scorers all get the mark. For scores {-5, 10, 10, -15}, the
				// top seat is 1 and seats 1 and 2 are both marked. With no positive score no one
				// is marked.
				if(bigWinner != CMD.INVALID_CHAIR && cmd.lGameScore[i] >= cmd.lGameScore[bigWinner])
				{
					//大赢家
					m_Players[i].WinTag = true;
				}
				// Seat 0 is always marked as host.
				if(i == 0)
				{
					//房主
					m_Players[i].HostTag = true;
				}
			}
		}
        
	}

    /// <summary>
    /// 获支的胜者
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    private int GetBigWinner(long[] score)
    {
        // Starts at 0 with a strict comparison, so only a positive score can win and the first of
        // equal maxima is kept. If all scores are 0 or below, INVALID_CHAIR is returned.
        int winner = CMD.INVALID_CHAIR;
        long bigScore = 0;
        for (int i = 0; i < score.Length; i++)
        {
            if (score[i] > bigScore)
            {
                winner = i;
                bigScore = score[i];
            }
        }
        return winner;
    }

    /// <summary>
    /// 玩家类
    /// </summary>
	internal class Player
	{
        /// <summary>
        /// 根层
        /// </summary>
        Transform m_Root;
        /// <summary>
        /// 根层上的最外层容器
        /// </summary>
        GameObject m_Wrap;
        /// <summary>
        /// 头像
        /// </summary>
        GameObject m_goHeadImg;
        UITexture m_HeadImg;
        /// <summary>
        /// 玩家
        /// </summary>
		UILabel m_Name;
        /// <summary>
        /// 玩家ID
        /// </summary>
		UILabel m_UserID;
        /// <summary>
        /// 胡牌几次
        /// </summary>
		UILabel m_HuCount;
        /// <summary>
        /// 放炮几次
        /// </summary>
		UILabel m_FangPaoCount;
        /// <summary>
        /// 明杠几次
        /// </summary>
		UILabel m_MingGangCount;
        /// <summary>
        /// 暗杠几次
        /// </summary>
		UILabel m_AnGangCount;
        /// <summary>
        /// 总体分数
        /// </summary>
		UILabel m_AllScore;
        /// <summary>
        /// 大赢家图标
        /// </summary>
        GameObject m_WinTag;
        /// <summary>
        /// 房主图标
        /// </summary>
        GameObject m_HostTag;
        /// <summary>
        /// 构造时，初始这些组件对象
        /// </summary>
        /// <param name="transform"></param>
		public Player(Transform transform)
		{
			// Each path below must exist under the seat transform, or the lookup fails. Counters
			// start at zero and both tags are hidden, so a seat SetInfo never fills still shows a
			// clean zero state.
			m_Root = transform;
            m_Wrap = m_Root.FindChild("Wrap").gameObject;
            m_goHeadImg = m_Root.FindChild("Wrap/HeadBG/HeadImg").gameObject;
            m_HeadImg = m_Root.FindChild("Wrap/HeadBG/HeadImg").GetComponent<UITexture>();
            m_Name = m_Root.FindChild("Wrap/Name").GetComponent<UILabel>();
            m_UserID = m_Root.FindChild("Wrap/UserID").GetComponent<UILabel>();
            m_HuCount = m_Root.FindChild("Wrap/UserGameInfo/Hu").GetComponent<UILabel>();
            m_HuCount.text = "胡牌次数：0";
            m_FangPaoCount = m_Root.FindChild("Wrap/UserGameInfo/FangPao").GetComponent<UILabel>();
            m_FangPaoCount.text = "放炮次数：0";
            m_MingGangCount = m_Root.FindChild("Wrap/UserGameInfo/MingGang").GetComponent<UILabel>();
            m_MingGangCount.text = "明杠次数：0";
            m_AnGangCount = m_Root.FindChild("Wrap/UserGameInfo/AnGang").GetComponent<UILabel>();
            m_AnGangCount.text = "暗杠次数：0";
            m_AllScore = m_Root.FindChild("Wrap/UserGameInfo/AllScore/Count").GetComponent<UILabel>();
            m_AllScore.text = "0";
            m_WinTag = m_Root.FindChild("Wrap/WinTag").gameObject;
            m_WinTag.SetActive(false);
            m_HostTag = m_Root.FindChild("Wrap/Host").gameObject;
            m_HostTag.SetActive(false);
		}
        /// <summary>
        /// 设定活动状态
        /// </summary>
        /// <param name="show"></param>
		public void SetActive(bool show)
		{
			Wrap = show;
		}
        /// <summary>
        /// 设定是否显示出玩家
        /// </summary>
		public bool Wrap{
			set{
				m_Wrap.SetActive(value);
			}	
		}
        /// <summary>
        /// This object is handed to DownLoadManager.WaitLoadByID when a player's head image is
        /// requested.
        /// </summary>
        public GameObject GameObjectHeadImg
        {
            get { return m_goHeadImg; }
            set { m_goHeadImg = value; }
        }
        /// <summary>
        /// 设定头像
        /// </summary>
		public string HeadImg{
			set{
				// Loads the texture from Resources by path, replacing whatever the head image
				// showed.
				m_HeadImg.mainTexture = Resources.Load<Texture>(value);
			}
		}
        /// <summary>
        /// 设定玩家别名
        /// </summary>
		public string Name{
			set{
				m_Name.text = value;
			}
		}
        /// <summary>
        /// 设定玩家ID
        /// </summary>
		public uint UserID{
			set{
                m_UserID.text = value.ToString();
			}
		}
        /// <summary>
        /// 设定胡牌次数
        /// </summary>
		public uint HuCount{
			set{
                m_HuCount.text = "胡牌次数：" + value.ToString();
			}
		}
        /// <summary>
        /// 设定放炮的次数
        /// </summary>
		public uint FangPaoCount{
			set{
                m_FangPaoCount.text = "放炮次数：" + value.ToString();
			}
		}
        /// <summary>
        /// 明杠次数
        /// </summary>
		public uint MingGangCount{
			set{
                m_MingGangCount.text = "明杠次数：" + value.ToString();
			}
		}
        /// <summary>
        /// 暗杠次数
        /// </summary>
		public uint AnGangCount{
			set{
                m_AnGangCount.text = "暗杠次数：" + value.ToString();
			}
		}
        /// <summary>
        /// 分数
        /// </summary>
		public long AllScore{
			set{
                string score = string.Empty;
                // Non-negative totals get a plus sign, so 0 shows as +0, 25 as +25 and -12 as -12.
                if (value >= 0)
                {
                    score = "+";
                }
                m_AllScore.text = score + value.ToString();
			}
		}
        /// <summary>
        /// 标志大赢家
        /// </summary>
		public bool WinTag{
			set{
				m_WinTag.SetActive(value);
			}
		}
        /// <summary>
        /// 设定房主标志
        /// </summary>
		public bool HostTag{
			set{
				m_HostTag.SetActive(value);
			}
		}
	}
}
