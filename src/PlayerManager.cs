/*
 * Drives one seat's player panel: name, head image, ready/offline icon, dealer tag, scores and the
 * away mask. SetInfo binds the panel to a user and chair; every later event is filtered by that
 * user ID or chair, since each panel receives all broadcasts. SetInfo also starts the head-image
 * download. The finish event then loads the image into the panel, and the table is told about the
 * player through "Game_Event_Table_User". Clicking the head opens a profile panel for the bound
 * chair.
 */
using UnityEngine;
using static CmdXueLiu;
using static CmdBaofang;

/// <summary>
/// 玩家信息管理
/// </summary>
public class PlayerManager : MonoBehaviour, DFICommand
{
    #region 私有成员

    private string m_Name;
    private uint m_ID;
    private string m_IP;
    private int Gender;
    private ushort m_ChairID = 10;
    private ushort m_TableID = 10;
    private byte m_Statu;
    private string faceurl;
    #endregion

    #region 组件
    public GameObject lb_Name;
    public GameObject lb_Owner;
    public GameObject lb_AllScore;
    public GameObject lb_CurScore;
    public GameObject tx_Head;
    public GameObject imgHead;
    public GameObject Tag_Statu;
    public GameObject Tag_Zhuang;
    public GameObject LeftHeadMask;

    #endregion

    #region 消息响应用字符串
    private string[] m_Messages = new string[]{
                                               Message.MDM_GR_USER_SUB_GR_USER_COME,
                                               Message.MDM_GR_USER_SUB_GR_USER_STATUS,
                                               "Common_Event_ExitGame",
                                               Message.MDM_GF_GAME_SUB_S_TRUSTEE,
                                               "Game_Event_Set_Zhuang_User",
                                               "Common_Event_DownLoadFace_Finish",
                                               Message.MDM_GF_GAME_SUB_S_SEND_USER_SCORE,
                                               Message.Show_User_Left_Mask,
                                               Message.Show_User_Back_Mask
    };
    #endregion

    #region 初始化方法

    void Awake()
    {
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);

        // The head click is optional; panels without an imgHead get no profile popup.
        if(imgHead!=null)
            UIEventListener.Get(imgHead).onClick = ImgHeadEvent;
    }

	void Start () 
    {
        //默认关闭庄家标志和头像状态图标
        Tag_Zhuang.SetActive(false);
        // A null sprite name shows no status icon until a status arrives.
        Tag_Statu.GetComponent<UISprite>().spriteName = null;
	}

	void Update () {
	
	}

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);   
    }
    #endregion

    #region 实现方法

    /// <summary>
    /// The head image is reset and downloaded again only when the user ID changes or isdownload is
    /// set. A repeated SetInfo for the same user otherwise keeps the current image.
    /// </summary>
    public void SetInfo(string name, uint userid, ushort chair, ushort table, byte statu, bool isdownload,uint UserIP,int cbGender,string url)
    {
        if (m_ID != userid)
        {
            tx_Head.GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/MT00") as Texture2D;
            m_ID = userid;
            DownLoadManager.Instance.StartDownLoadFace(url, userid);
        }
        else
        {
            if (isdownload)
            {
                tx_Head.GetComponent<UITexture>().mainTexture = Resources.Load("Sprites/Texture/MT00") as Texture2D;
                m_ID = userid;
                DownLoadManager.Instance.StartDownLoadFace(url, userid);
            }
        }
        Debug.Log("FaceUrl:"+url);
        m_ChairID = chair;
        m_TableID = table;
        m_Name = name;
        m_ID = userid;
        m_IP = Utility.Int2IP((int)UserIP);
        Gender = cbGender;
        faceurl = url;
        m_Statu = statu;
        lb_Name.GetComponent<UILabel>().text = m_Name;
        Tag_Statu.GetComponent<UISprite>().spriteName = null;

        // The owner label is only ever hidden here, for any chair other than 0. It is never shown
        // again by this class.
        if (chair != 0)
            lb_Owner.SetActive(false);

        // The status icon is applied half a second later rather than at once.
        Invoke("ChangeUserStatu", 0.5f);

        TablePlayer player = new TablePlayer();
        player.ChairID = m_ChairID;
        player.UserID = m_ID;
        player.Nickname = m_Name;
        player.UserIP = Utility.Int2IP((int)UserIP);
        player.cbGender = cbGender;
        player.faceurl = url;
        // Other listeners receive the seat's details, with the IP already converted to text.
        MessageEvent.Instance.SendMessage("Game_Event_Table_User", player);
    }

    /// <summary>
    /// 改变状态图标
    /// </summary>
    private void ChangeUserStatu()
    {
        if (m_Statu == Global.US_READY)
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = "user_ready";
        }
        else if (m_Statu == Global.US_OFFLINE)
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = "user_offline";
        }
        else if (m_Statu == Global.US_SIT)
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = null;
        }
        else if (m_Statu == Global.US_NULL || m_Statu == Global.US_FREE)
        {
            Log.Debug(m_ID + "用户离开");
            Tag_Statu.GetComponent<UISprite>().spriteName = null;
            this.gameObject.SetActive(false);
        }
        else
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = null;
        }    
    }

    #endregion

    #region 消息响应
    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case Message.MDM_GR_USER_SUB_GR_USER_COME:
                break;
            case Message.MDM_GR_USER_SUB_GR_USER_STATUS:
                OnUserStatus((CMD_GR_UserStatus)message.Body);
                break;
            case "Common_Event_ExitGame":
                OnExitGame();
                break;
            case Message.MDM_GF_GAME_SUB_S_TRUSTEE:
                CmdXueLiu.CMD_S_Trustee trustee = new CmdXueLiu.CMD_S_Trustee();
                trustee.Init((byte[])message.Body);
                OnTrustee(trustee);
                break;
            case "Game_Event_Set_Zhuang_User":
                OnZhuangUser((ushort)message.Body);
                break;
            case "Common_Event_DownLoadFace_Finish":
                EventDownLoadFinish((uint)message.Body);
                break;
            case Message.MDM_GF_GAME_SUB_S_SEND_USER_SCORE:
                CmdBaofang.CMD_S_PlayerScore score = new CmdBaofang.CMD_S_PlayerScore();
                score.Init((byte[])message.Body);
                OnUserScore(score);
                break;
            case Message.Show_User_Left_Mask:
                ShowHeadMask((int)message.Body);
                break;
            case Message.Show_User_Back_Mask:
                HideHeadMask((int)message.Body);
                break;
        }
    }
    #endregion

    #region 操作
    /// <summary>
    /// 玩家状态
    /// </summary>
    /// <param name="status"></param>
    private void OnUserStatus(CMD_GR_UserStatus status)
    {
        // Every panel receives every status message, so only the one bound to this user ID reacts.
        if (status.dwUserID != this.m_ID)
            return;

        this.m_Statu = status.cbUserStatus;
        if (m_Statu == Global.US_READY)
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = "user_ready";
        }
        else if (m_Statu == Global.US_OFFLINE)
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = "user_offline";
        }
        else if (m_Statu == Global.US_SIT)
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = null;
        }
        else if (m_Statu == Global.US_NULL || m_Statu == Global.US_FREE)
        {
            Log.Debug(m_ID + "用户离开");
            Tag_Statu.GetComponent<UISprite>().spriteName = null;
            // When the current round equals the total round count, a leaving player's panel stays
            // visible instead of being deactivated.
            if (BaoFangManager.m_CurRound == BaoFangManager.m_AllRound)
            {
                return;
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            Tag_Statu.GetComponent<UISprite>().spriteName = null;
        }    
    }

    /// <summary>
    /// 自己离开
    /// </summary>
    private void OnExitGame()
    {
        if (GameLogic.GetPlayerNum(this.m_ChairID) == 0)
        {
            if (this.m_ChairID == 0)
            {
                MessageEvent.Instance.SendMessage("Game_Event_Send_Dismission", null);
            }
            else
            {
                MessageEvent.Instance.SendMessage("Common_Event_Standup", null);
            }
        }
    }

    /// <summary>
    /// 托管
    /// </summary>
    /// <param name="trustee"></param>
    private void OnTrustee(CmdXueLiu.CMD_S_Trustee trustee)
    {
        if (trustee.wChairID == this.m_ChairID)
        {
            // Trustee mode shows or hides the whole status object, separately from the sprite name
            // the status handlers set.
            if (trustee.bTrustee == true)
            {
                Tag_Statu.SetActive(true);
            }
            else
            {
                Tag_Statu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 获取玩家信息
    /// </summary>
    /// <returns></returns>
    public TablePlayer GetPlayerInfo()
    {
        TablePlayer player = new TablePlayer();
        player.ChairID = this.m_ChairID;
        player.UserID = this.m_ID;
        player.Nickname = this.m_Name;
        player.UserIP = this.m_IP;
        player.cbGender = this.Gender;
        player.faceurl = this.faceurl;
        return player;
    }

    /// <summary>
    /// 庄家
    /// </summary>
    /// <param name="user"></param>
    private void OnZhuangUser(ushort user)
    {
        if (user == m_ChairID)
        {
            Tag_Zhuang.SetActive(true);
        }
        else
        {
            Tag_Zhuang.SetActive(false);
        }
    }

    /// <summary>
    /// 下载完成
    /// </summary>
    /// <param name="userid"></param>
    private void EventDownLoadFinish(uint userid)
    {
        if (userid == this.m_ID)
        {
            // The download is started by SetInfo; this loads the finished image into tx_Head, but
            // only for the panel's own user.
            StartCoroutine(DownLoadManager.Instance.WaitLoadByID(userid, tx_Head));
        }
    }

    /// <summary>
    /// 玩家分数
    /// </summary>
    /// <param name="score"></param>
    private void OnUserScore(CmdBaofang.CMD_S_PlayerScore score)
    {
        // Both arrays are indexed by this panel's chair. Positive scores get a "+" and others keep
        // their own sign, for example 5 gives "+5", 0 gives "0" and -3 gives "-3".
        this.lb_AllScore.GetComponent<UILabel>().text = (score.lTotalScore[m_ChairID] > 0 ? "+" : string.Empty) + score.lTotalScore[m_ChairID].ToString();
        this.lb_CurScore.GetComponent<UILabel>().text = (score.lScore[m_ChairID] > 0 ? "+" : string.Empty) + score.lScore[m_ChairID].ToString();
    }

    /// <summary>
    /// 显示自己离开遮罩
    /// </summary>
    /// <param name="Chair"></param>
    private void ShowHeadMask(int Chair)
    {
        // The away mask is shown and hidden only by the panel on the matching chair.
        if (Chair != m_ChairID) return;
        LeftHeadMask.SetActive(true);
    }

    /// <summary>
    /// 隐藏自己归来遮罩
    /// </summary>
    /// <param name="Chair"></param>
    private void HideHeadMask(int Chair)
    {
        if (Chair != m_ChairID) return;
        LeftHeadMask.SetActive(false);
    }

    /// <summary>
    /// 个人资料
    /// </summary>
    /// <param name="btn"></param>
    private void ImgHeadEvent(GameObject btn)
    {
        // The profile panel is created under the chair's parent object; when the chair has none,
        // no panel is created.
        GameObject Parent = GameUIManager.Instance.getParentPoc(m_ChairID);
        if (Parent == null) return;
        GameObject prefab = Resources.Load("Prefabs/UI/Game/UserInfoPanel") as GameObject;
        prefab = NGUITools.AddChild(Parent,prefab);
        prefab.GetComponent<UserInfoManager>().SetInfo(this.m_ChairID);
    }
    #endregion
}
