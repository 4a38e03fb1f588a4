/*
 * Turns game messages into on-table animations and panels for a four-seat card game. It covers the
 * dice result, the three-card exchange (live, after a reconnect, and in playback), peng/gang and
 * hu effects, end-of-round scoring, and the out-card tip. The component registers the names in
 * m_Messages with MessageEvent when it wakes. Execute then routes each message by name to a
 * private handler, casting the body to the type that handler needs. Handlers find scene objects by
 * name with GameObject.Find, mostly the "AnimaPoint" root and its Point0–Point3 children, and add
 * prefabs under them with NGUITools. Server chairs become on-screen seats 0–3 through
 * GameLogic.GetPlayerNum, and each seat has one fixed screen position shared by all the exchange
 * methods.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// 开局界面显示管理
/// </summary>
public class GameUIManager : MonoBehaviour, DFICommand
{
	/// <summary>
	/// Assigned in Awake and exposed through Instance. It holds the GameUIManager that woke most
	/// recently and stays null until one has.
	/// </summary>
	private static GameUIManager _instance = null;
    /// <summary>
    /// Names this component listens for. The same array goes to RegMultiCmd in Awake and
    /// RemoveMultiCmd in OnDestroy, so the subscription lives exactly as long as the component. A
    /// new message needs both an entry here and a matching case in Execute; a listed name with no
    /// case falls to the default branch and does nothing.
    /// </summary>
    private string[] m_Messages = 
    {
		"Show_Panel_GameEnd",        //显示游戏牌局结束界面
        "Show_Anima_Sice",			//显示骰子动画
        "Show_Anima_SiceCount",    //显示骰子界面
		"Show_Anima_Huan3", 		// 换三牌 动画
		"Show_Anima_Hu",			//胡
        "Show_Anima_Operate",		//碰杠
        "Show_Anima_QueDingHuanJia",       //确定换品动画效果
        "Show_Anima_Huan3Result",       // 换3张返回动作
		"Game_Event_Set_Zhuang_User",
		"Show_Anima_HuaZhu",		//花猪消失动画
        "Game_Event_Show_Huan3Button",
        "Game_Event_Card_ReConnect_Clear",
        "Game_Out_Card_Tip",
        "MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END",
        "Game_Event_Send_UserReady",
        "Show_PlayBack_Anima_Huan3",
        "Show_PlayBack_Play_Anima_Huan3",
        "Game_Event_ReConnect_Get_Huan_Card",
    };
    public static GameUIManager Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        // The singleton is set before registering. Because this happens in Awake rather than
        // Start, the subscription already exists by the time other objects run their Start.
        _instance = this;
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

	// Use this for initialization
	void Start () 
	{
	
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
	
    /// <summary>
    /// Each case casts message.Body straight to its expected type. A body of a different type
    /// throws InvalidCastException. A null body for a value-type case fails when unboxed.
    /// </summary>
    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case "Show_Anima_Sice":
                ShowSiceAnim();
                break;
            case "Show_Anima_SiceCount":
                // The body must be a boxed UInt16 exactly; a boxed int would fail to unbox here
                // even though ShowSiceCount takes an int.
                ShowSiceCount((UInt16)message.Body);
                break;
            case "Show_Anima_Huan3": //换3张牌
                ShowExc3Anim((CmdXueLiu.CMD_S_CardExchanger)message.Body);
                break;
            case "Show_Anima_QueDingHuanJia":
                OnQueDingHuanJia((CmdXueLiu.CMD_S_QueDingHuanJia)message.Body);
                break;
            case "Show_Panel_GameEnd":
                // The out-card tip exists only after the first Game_Out_Card_Tip message, hence
                // the null check. SetPoint(5000, 5000, 1) parks the single tip instance at that
                // point instead of destroying it, so OutCardTipAnim1 can reuse it later.
                if(OutCardTipAnim.Instance!=null)
                {
                    OutCardTipAnim.Instance.SetPoint(5000f , 5000f , 1);
                }
                
                ShowGameEnd((ArrayList)message.Body);
                break;
            case "Show_Anima_Operate":
                OnPengAndGangOperateResult((CmdXueLiu.CMD_S_OperateResult) message.Body);
                break;
            case "Show_Anima_Hu":
                OnHuOperateResult((CmdXueLiu.CMD_S_NotifyUserHu) message.Body);
                break;
            case "Game_Event_Set_Zhuang_User":
                // The body is a ushort. Both the live exchange groups and the playback exchange
                // groups are cleared here.
                Huan3Result((ushort) message.Body);
                BackPlayDestroyExchange3Cards();
                break;
            case "Show_Anima_HuaZhu":
                // A true body shows the HuaZhu animation and a false body removes it.
                AddHuZhuAnimPrefabs((bool) message.Body);
                break;
            case "Game_Event_ReConnect_Get_Huan_Card" :
                // The body is an ArrayList whose first element must be a bool[] of per-chair
                // exchange flags.
                ArrayList List = (ArrayList)message.Body;
                OnStatusExchangeCard(List);
                break;
            case "Game_Event_Card_ReConnect_Clear":
                OnRepeatClearObject();
                break;
            case "Game_Out_Card_Tip":
                OutCardTipAnim1((ArrayList)message.Body);
                break;
            // Ending all rounds only parks the out-card tip; no panel is opened from here.
            case "MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END" :
                if(OutCardTipAnim.Instance!=null)
                {
                    OutCardTipAnim.Instance.SetPoint(5000f , 5000f , 1);
                }
                
                break;
            case "Game_Event_Send_UserReady" :
                 if(OutCardTipAnim.Instance!=null)
                {
                    OutCardTipAnim.Instance.SetPoint(5000f , 5000f , 1);
                }
                break;
            case "Show_PlayBack_Anima_Huan3":
                BackPlayExchange3Cards((ArrayList)message.Body);
                break;
            case "Show_PlayBack_Play_Anima_Huan3":
                // The body is a boxed int holding the dice value already reduced to a single
                // number, not the packed form ShowSiceCount receives.
                BackPlayExchange3CardAnim((int)message.Body);
                break;
            default:break;
        }
    }
    void OnGUI()
    {
    }
    void OnDestroy()
    {
        // Passes the same array used in Awake, so every name registered there is removed.
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }
    void ShowSiceAnim()
    {
        
    }
    void ShowSiceCount(int SiceCount)
    {
        // Keeps only the high byte of the packed value. For example, 0x0405 masks to 0x0400 and
        // shifts to 4. When no SaiZiAnima instance exists, the result is dropped and no animation
        // is set.
        SiceCount = (SiceCount & 0xFF00) >> 8;
        if (SaiZiAnima.Instance != null)
        {
            SaiZiAnima.Instance.point = SiceCount;
            SaiZiAnima.Instance.SetInfo();
        }
        
    }
    /// <summary>
    /// 换三牌动画
    /// </summary>
    void ShowExc3Anim(CmdXueLiu.CMD_S_CardExchanger CardExchange)
    {
        if (SoundMessage.Instance != null)
        {
            SoundMessage.Instance.PlaySendCardSound();
        }
       
        GameObject ex3Parent = null;
        Vector3 point = Vector3.zero;
        // Converts the server chair to a view seat. A seat outside 0–3 matches no branch, so
        // nothing is shown beyond the sound.
        int charid = GameLogic.GetPlayerNum( CardExchange.wChairID);
        if(charid == 0)
        {
            // Any earlier group for the same seat is destroyed first, so a repeated message leaves
            // one group per seat. The group name with "(Clone)" is what addExchange3Anim later
            // looks up.
            if(GameObject.Find("UserExchange3Card0(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("UserExchange3Card0(Clone)"));
            }
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card0", GameObject.Find("AnimaPoint"));
            // The start positions are seat 0 (0,-252), seat 1 (-600,50), seat 2 (0,394) and seat 3
            // (550,50). The same four vectors are used as move targets in addExchange3Anim and
            // BackPlayExchange3CardAnim, so changing one seat's position means changing it
            // everywhere.
            point = new Vector3(0f , -252f , 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
        }
        else if(charid == 1)
        {
            if(GameObject.Find("UserExchange3Card1(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("UserExchange3Card1(Clone)"));
            }
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card1", GameObject.Find("AnimaPoint"));
            point = new Vector3(-600f , 50f , 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
        }
        else if(charid == 2)
        {
            if(GameObject.Find("UserExchange3Card2(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("UserExchange3Card2(Clone)"));
            }
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card2", GameObject.Find("AnimaPoint"));
            point = new Vector3(0  , 394f , 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
        }
        else if(charid == 3)
        {
            if(GameObject.Find("UserExchange3Card3(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("UserExchange3Card3(Clone)"));
            }
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card3", GameObject.Find("AnimaPoint"));
            point = new Vector3(550f , 50f , 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
        }
    }
    /// <summary>
    /// 断线重连换牌状态
    /// </summary>
    void OnStatusExchangeCard(ArrayList list)
    {
        Log.Debug("断线重连 玩家换3牌状态");
        // Existing live groups are cleared before rebuilding, so restoring the reconnect state
        // never leaves duplicates.
        Huan3Result(1);
        GameObject Point1 = null;
        GameObject Point2 = null;
        GameObject Point3 = null;
        GameObject Point0 = null;
        Vector3 P0 = Vector3.zero;
        Vector3 P1 = Vector3.zero;
        Vector3 P2 = Vector3.zero;
        Vector3 P3 = Vector3.zero;
        // The flag array is indexed by chair. For each view seat, GetPlayerChair gives the chair
        // whose flag decides whether that seat's group is shown.
        bool[] isexchange = (bool[])list[0];
        if (isexchange[GameLogic.GetPlayerChair(1)])
        {
            Point1 = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card1", GameObject.Find("AnimaPoint"));
            P1 = new Vector3(-600f, 50f, 0f);
            Point1.GetComponent<userExchange3Card>().SetPo(P1);
        }
        if (isexchange[GameLogic.GetPlayerChair(2)])
        {
            Point2 = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card2", GameObject.Find("AnimaPoint"));
            P2 = new Vector3(0, 394f, 0f);
            Point2.GetComponent<userExchange3Card>().SetPo(P2);
        }
        if (isexchange[GameLogic.GetPlayerChair(3)])
        {
            Point3 = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card3", GameObject.Find("AnimaPoint"));
            P3 = new Vector3(550f, 50f, 0f);
            Point3.GetComponent<userExchange3Card>().SetPo(P3);
        }
        // Seat 0 is handled last. Only for this seat is Game_Event_Set_Hide_Huan3Btn also sent.
        if (isexchange[GameLogic.GetPlayerChair(0)])
        {
            Point0 = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/UserExchange3Card0", GameObject.Find("AnimaPoint"));
            P0 = new Vector3(0f, -252f, 0f);
            Point0.GetComponent<userExchange3Card>().SetPo(P0);
            MessageEvent.Instance.SendMessage("Game_Event_Set_Hide_Huan3Btn", null);
        }
    }
    void Huan3Result(int banker)
    {
        // Destroys whichever live exchange groups exist for seats 0–3. It is called when the
        // banker is set, on reconnect clearing, and before reconnect state is rebuilt.
        if (GameObject.Find("UserExchange3Card3(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("UserExchange3Card3(Clone)"));
        }
        if (GameObject.Find("UserExchange3Card2(Clone)") != null)
        {
           NGUITools.Destroy(GameObject.Find("UserExchange3Card2(Clone)"));
        }
        if (GameObject.Find("UserExchange3Card1(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("UserExchange3Card1(Clone)"));
        }
        if (GameObject.Find("UserExchange3Card0(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("UserExchange3Card0(Clone)"));
        }
    }
    /// <summary>
    /// 确定换3张
    /// </summary>
    void OnQueDingHuanJia(CmdXueLiu.CMD_S_QueDingHuanJia huanjia)
    {
       ShowSiceAnim();
	   // Uses the same high-byte extraction as ShowSiceCount, for example 0x0600 gives 6. The
	   // coroutine then waits one second before moving the groups.
	   int SiceCount = (huanjia.wSiceCount & 0xFF00) >> 8;
       StartCoroutine(addExchange3Anim(SiceCount));
    }
    
    //开骰子动画
    System.Collections.IEnumerator SiceAnim(int siceCount)
    {
        // Delayed form of ShowSiceCount: after one second it hands an already-extracted count to
        // SaiZiAnima, if an instance exists.
        yield return new WaitForSeconds(1f);
        if (SaiZiAnima.Instance != null)
        {
            SaiZiAnima.Instance.point = siceCount;
            SaiZiAnima.Instance.SetInfo();
        }
    }
    //换3张牌动画
    System.Collections.IEnumerator addExchange3Anim(int SiceCount)
    {
        yield return new WaitForSeconds(1f);
        // All four live groups must exist. If any is missing, no group moves and
        // QueDingHuanPaiSiceCount is not sent.
        if (GameObject.Find("UserExchange3Card0(Clone)") != null && GameObject.Find("UserExchange3Card1(Clone)") != null && GameObject.Find("UserExchange3Card2(Clone)") != null && GameObject.Find("UserExchange3Card3(Clone)") != null)
        {
            if (SiceCount == 1 || SiceCount == 2)
            {
                // With dice 1 or 2, each group moves to the start position of the seat numbered
                // one lower. Traced through the vectors: 0 goes to 3, 1 to 0, 2 to 1 and 3 to 2.
                GameObject.Find("UserExchange3Card0(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(550f, 50f, 0f));
                GameObject.Find("UserExchange3Card1(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, -252f, 0f));
                GameObject.Find("UserExchange3Card2(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(-600f, 50f, 0f));
                GameObject.Find("UserExchange3Card3(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, 394f, 0f));
            }
            else if (SiceCount == 3 || SiceCount == 4)
            {
                // With dice 3 or 4, groups swap with the opposite seat: 0 with 2, and 1 with 3.
                GameObject.Find("UserExchange3Card0(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, 394f, 0f));
                GameObject.Find("UserExchange3Card1(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(550f, 50f, 0f));
                GameObject.Find("UserExchange3Card2(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, -252f, 0f));
                GameObject.Find("UserExchange3Card3(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(-600f, 50f, 0f));
            }
            else if (SiceCount == 5 || SiceCount == 6)
            {
                // With dice 5 or 6, each group moves to the seat numbered one higher: 0 goes to 1,
                // 1 to 2, 2 to 3 and 3 to 0.
                GameObject.Find("UserExchange3Card0(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(-600f, 50f, 0f));
                GameObject.Find("UserExchange3Card1(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, 394f, 0f));
                GameObject.Find("UserExchange3Card2(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(550f, 50f, 0f));
                GameObject.Find("UserExchange3Card3(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, -252f, 0f));
            }
            // This is sent whenever all four groups exist, even if a dice value outside 1–6 left
            // every group in place.
            MessageEvent.Instance.SendMessage("QueDingHuanPaiSiceCount", SiceCount);
        }
    }
    /// <summary>
    /// 碰 杠动画表现
    /// </summary>
    void OnPengAndGangOperateResult(CmdXueLiu.CMD_S_OperateResult result)
    {
        // The parent is looked up once for the operating chair. Operate codes other than WIK_PENG
        // and WIK_GANG add nothing. A missing seat anchor ends the method before any prefab is
        // loaded.
        GameObject ParentPoc = getParentPoc(result.wOperateUser);
        //碰
        if (result.cbOperateCode == GameLogic.WIK_PENG)
        {
            if (ParentPoc == null)
            {
                return;
            }
            GameObject prefab = Resources.Load("Prefabs/UI/Game/Anima/UserPengOperateAnim") as GameObject;
            NGUITools.AddChild(ParentPoc, prefab);
        }
        //杠牌
        else if (result.cbOperateCode == GameLogic.WIK_GANG)
        {
            if (ParentPoc == null)
            {
                return;
            }
            GameObject prefab = Resources.Load("Prefabs/UI/Game/Anima/UserGangOperateAnim") as GameObject;
            NGUITools.AddChild(ParentPoc, prefab);
        }
    }
    /// <summary>
    /// 胡牌结果
    /// </summary>
    void OnHuOperateResult(CmdXueLiu.CMD_S_NotifyUserHu NotifyHu)
    {
        //胡牌动画
        for (int i = 0; i < NotifyHu.bWinUser.Length; i++)
        {
            // bWinUser is indexed by chair, and i is passed straight to getParentPoc as that
            // chair.
            if (NotifyHu.bWinUser[i])
            {
                string HuType = string.Empty;
                GameObject ParentPoc = getParentPoc((ushort)i);
                if (ParentPoc == null)
                {
                    // Returning here ends the whole method, so later winners and every fangpao
                    // effect are skipped when one winner's anchor is missing.
                    return;
                }
                // The tag is "zimo" when the winner is also the providing chair, otherwise an
                // empty string. For example, winner 2 with provider 2 plays "hu"/"zimo", while
                // winner 2 with provider 0 plays "hu" with no tag.
                if (NotifyHu.wProvideUser == i)
                {
                    HuType = "zimo";
                }
                AddhuAnimPrefabs(ParentPoc, (int)NotifyHu.lHuScore[i], "hu", HuType);
            }
        }
        //作胡 点炮胡
        if (NotifyHu.wProvideUser == NotifyHu.wHuUser)
        {
            // Provider equals wHuUser here. Every other chair gets a "fangpao" effect tagged
            // "zimo" with its own lHuScore entry; with provider 1, that means chairs 0, 2 and 3.
            for (int i = 0; i < Global.GAME_PLAYER; i++)
            {
                if (NotifyHu.wProvideUser != i)
                {
                    GameObject ParentPoc = getParentPoc((ushort)i);
                    if (ParentPoc == null)
                    {
                        return;
                    }
                    AddhuAnimPrefabs(ParentPoc, (int)NotifyHu.lHuScore[i], "fangpao", "zimo");
                }
            }
        }
        else
        {
            // Otherwise only the provider chair gets a "fangpao" effect, with an empty tag.
            for (int i = 0; i < Global.GAME_PLAYER; i++)
            {
                if (NotifyHu.wProvideUser == i)
                {
                    GameObject ParentPoc = getParentPoc((ushort)i);
                    if (ParentPoc == null)
                    {
                        return;
                    }
                    AddhuAnimPrefabs(ParentPoc, (int)NotifyHu.lHuScore[i], "fangpao", string.Empty);
                }
            }
        }
    }
    /// <summary>
    /// 展示胡牌结果
    /// </summary>
    void ShowGameEnd(ArrayList list)
    {
        // The list must hold the CMD_S_GameEnd at index 0 and the TablePlayer[] at index 1.
        CmdXueLiu.CMD_S_GameEnd GameEnd = (CmdXueLiu.CMD_S_GameEnd)list[0];
        TablePlayer[] players = (TablePlayer[])list[1];
        GameObject prefab = Resources.Load("Prefabs/UI/Game/GameEndPanel") as GameObject;
        // The end panel is added under GamePanel(Clone). Both SetInfo calls go through
        // GameEndManager.Instance, the second through the GameEndView on that same object.
        NGUITools.AddChild(GameObject.Find("GamePanel(Clone)"), prefab);
        GameEndManager.Instance.SetInfo(GameEnd, players);
        GameEndManager.Instance.GetComponent<GameEndView>().SetInfo(GameEnd, players);
        
        Debug.LogWarning("------------------游戏结束--------------");
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            // A HUAZHU chair gets the HuaZhu end animation plus a deduction effect carrying its
            // lHuaZhuGameScore.
            if (GameEnd.wUserChajiao[i] == (int)CHATYPE.HUAZHU)
            {
                GameObject ParentPoc = getParentPoc((ushort)i);
                if (ParentPoc == null)
                {
                    // An early return here skips the remaining chairs and also the final removal
                    // of the HuaZhu animation.
                    return;
                }
                GameObject prefab1 = Resources.Load("Prefabs/UI/Game/Anima/GameEndHuaZhuAnim") as GameObject;
                NGUITools.AddChild(ParentPoc, prefab1);
                ShowGameEndSubScoreAnim(i, GameEnd.lHuaZhuGameScore[i], (int)CHATYPE.HUAZHU);
            }
            else if (GameEnd.wUserChajiao[i] == (int)CHATYPE.DAJIAO)
            {
                // A DAJIAO chair gets the big-call animation plus a deduction effect carrying its
                // lDaJiaoGameScore.
                GameObject ParentPoc = getParentPoc((ushort)i);
                if (ParentPoc == null)
                {
                    return;
                }
                GameObject prefab1 = Resources.Load("Prefabs/UI/Game/Anima/GameEndBigCallAnim") as GameObject;
                NGUITools.AddChild(ParentPoc, prefab1);
                ShowGameEndSubScoreAnim(i, GameEnd.lDaJiaoGameScore[i], (int)CHATYPE.DAJIAO);
            }
            else
            {
                if(GameEnd.lHuaZhuGameScore[i]>0)
                {
                }
                if(GameEnd.lDaJiaoGameScore[i]>0)
                {
                }
                // For any other chair, the two score arrays are summed. For example, 0 and 12 give
                // 12, which plays the add-score effect with 12; a sum of zero or less shows
                // nothing.
                Int64 ti_score=GameEnd.lHuaZhuGameScore[i]+GameEnd.lDaJiaoGameScore[i];
                if(ti_score>0)
                {
                    ShowGameEndAddScoreAnim(i, ti_score);
                }
            }
        }
            for (int i = 0; i < Global.GAME_PLAYER; i++)
            {
                if (GameEnd.wUserChajiao[i] == 0)
                {
                    for (int j = 0; j < Global.GAME_PLAYER; j++)
                    {
                        if (GameEnd.wUserChajiao[j] == 1)
                        {
                            continue;
                        }
                        else if (GameEnd.wUserChajiao[j] == 2)
                        {
                        }
                    }
                }
            }
        // Removes any HuaZhu animation still on screen once the end effects are queued.
        AddHuZhuAnimPrefabs(false);
   }

    /// <summary>
    /// 花猪  查缺应退扣积分
    /// </summary>
    void ShowGameEndSubScoreAnim(int Chair,Int64 Score , int type )
    {
        // A missing seat anchor returns before anything is added.
        GameObject ParentPoc = getParentPoc((ushort)Chair);
        if (ParentPoc == null)
        {
            return;
        }
        GameObject prefab1 = Resources.Load("Prefabs/UI/Game/Anima/GameEndSubScoreAnim") as GameObject;
        NGUITools.AddChild(ParentPoc, prefab1);
        // The score and type are applied through the static GameEndSubScore.Instance immediately
        // after AddChild. The values reach whatever that Instance refers to at that moment, so the
        // add must come first.
        GameEndSubScore.Instance.SetInfo(Score, type);
    }
    /// <summary>
    /// 胡牌胜利方加积分
    /// </summary>
    void ShowGameEndAddScoreAnim(int Chair, Int64 score) 
    {
        GameObject ParentPoc = getParentPoc((ushort)Chair);
        GameObject prefab1 = Resources.Load("Prefabs/UI/Game/Anima/GameEndAddScoreAnim") as GameObject;
        NGUITools.AddChild(ParentPoc, prefab1);
        // Same add-then-configure order as the deduction effect, using GameEndAddScore.Instance.
        GameEndAddScore.Instance.SetScore(score);
    }
    /// <summary>
    /// 加载相应胡牌消失的动画
    /// </summary>
    void AddhuAnimPrefabs(GameObject Parent, int Score, string type , string hutype)
    {
        GameObject prefab = Resources.Load("Prefabs/UI/Game/Anima/UserHuOperateAnim") as GameObject;
        NGUITools.AddChild(Parent, prefab);
        // The score, effect type ("hu" or "fangpao") and tag ("zimo" or empty) are applied through
        // NotifyHuAnim.Instance right after the prefab is added.
        NotifyHuAnim.Instance.SetInfo(Score, type , hutype);
    }
    void AddHuZhuAnimPrefabs(bool isHuaZhu)
    {
        if (isHuaZhu == true)
        {
            // At most one HuaZhuAnim exists at a time, and it is always placed under Point0,
            // whatever chair triggered it.
            if (GameObject.Find("HuaZhuAnim(Clone)") != null)
            {
                return;
            }
            GameObject prefab = Resources.Load("Prefabs/UI/Game/Anima/HuaZhuAnim") as GameObject;
            NGUITools.AddChild(GameObject.Find("AnimaPoint/Point0"), prefab);
        }
        else
        {
            // Removing when none exists is a no-op, so the false path can be called at every game
            // end.
            if (GameObject.Find("HuaZhuAnim(Clone)") == null)
            {
                return ;
            }
            NGUITools.Destroy(GameObject.Find("HuaZhuAnim(Clone)"));
        }
    }
    /// <summary>
    /// 驱动出牌提示
    /// </summary>
    void OutCardTipAnim1(ArrayList list)
    {
        // The list must hold boxed float, float and int in that order. Any other boxed types fail
        // to unbox.
        float x = (float)list[0];
        float y = (float)list[1];
        int chair = (int)list[2];
        GameObject OutCardTipPrefab = null;
         // The tip is created only once. Later calls skip creation and only reposition the
         // existing instance.
         if(GameObject.Find("OutCardTip(Clone)") == null)
        {
            OutCardTipPrefab = Resources.Load("Prefabs/UI/Game/Anima/OutCardTip") as GameObject;
            // The live game panel is preferred as parent. The playback panel is used only when
            // UIManage reports no live game object and PlayBackPanel(Clone) is present.
            if(UIManage.Instance.IsHaveGameObject())
            {
                OutCardTipPrefab = NGUITools.AddChild(GameObject.Find("GamePanel(Clone)"), OutCardTipPrefab);
            }
            else if(GameObject.Find("PlayBackPanel(Clone)")!=null)
            {
                OutCardTipPrefab = NGUITools.AddChild(GameObject.Find("PlayBackPanel(Clone)"), OutCardTipPrefab);
            }
        }
         OutCardTipAnim.Instance.SetPoint(x, y ,chair);
    }
    /// <summary>
    /// 获取父节点
    /// </summary>
    public GameObject getParentPoc(UInt16 Chair)
    {
        GameObject Parent = null;
        // Converts the chair to a view seat and returns that seat's anchor under AnimaPoint. Any
        // index other than 0–3 returns null, which most callers check before adding prefabs.
        int i = GameLogic.GetPlayerNum(Chair);
        if (i == 0)
        {
            Parent = GameObject.Find("AnimaPoint/Point0");
        }
        else if (i == 1)
        {
            Parent = GameObject.Find("AnimaPoint/Point1");
        }
        else if (i == 2)
        {
            Parent = GameObject.Find("AnimaPoint/Point2");
        }
        else if (i == 3)
        {
            Parent = GameObject.Find("AnimaPoint/Point3");
        }
        return Parent;
    }
    void OnRepeatClearObject()
    {
        // Reconnect clearing only removes the live exchange groups.
        Huan3Result(1);
    }
    #region 回放换3张牌
    /// <summary>
    /// 回放换3张牌
    /// </summary>
    private void BackPlayExchange3Cards(ArrayList list)
    {
        // The list must hold the exchanging chair as a boxed UInt16 at index 0 and the exchanged
        // card bytes at index 1.
        UInt16 exchangePlayerChairId = (UInt16)list[0];
        byte[] cbExchangeCards = (byte[])list[1];
        GameObject ex3Parent = null;
        Vector3 point = Vector3.zero;
        int charid = GameLogic.GetPlayerNum(exchangePlayerChairId);
        if (charid == 0)
        {
            if (GameObject.Find("BackPlayExchange3Card0(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card0(Clone)"));
            }
            // Uses the same seat start positions as the live exchange. The card bytes are then
            // passed to the group's backPlayExchnage3CardManager.
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/BackPlayExchange3Card0", GameObject.Find("AnimaPoint"));
            point = new Vector3(0f, -252f, 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
            ex3Parent.GetComponent<backPlayExchnage3CardManager>().SetInfo(cbExchangeCards);
        }
        else if (charid == 1)
        {
            if (GameObject.Find("BackPlayExchange3Card1(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card1(Clone)"));
            }
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/BackPlayExchange3Card1", GameObject.Find("AnimaPoint"));
            point = new Vector3(-600f, 50f, 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
            ex3Parent.GetComponent<backPlayExchnage3CardManager>().SetInfo(cbExchangeCards);
        }
        else if (charid == 2)
        {
            if (GameObject.Find("BackPlayExchange3Card2(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card2(Clone)"));
            }
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/BackPlayExchange3Card2", GameObject.Find("AnimaPoint"));
            point = new Vector3(0, 394f, 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
            ex3Parent.GetComponent<backPlayExchnage3CardManager>().SetInfo(cbExchangeCards);
        }
        else if (charid == 3)
        {
            if (GameObject.Find("BackPlayExchange3Card3(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card3(Clone)"));
            }
            ex3Parent = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/Ex3CardAnim/BackPlayExchange3Card3", GameObject.Find("AnimaPoint"));
            point = new Vector3(550f, 50f, 0f);
            ex3Parent.GetComponent<userExchange3Card>().SetPo(point);
            ex3Parent.GetComponent<backPlayExchnage3CardManager>().SetInfo(cbExchangeCards);
        }
    }
    /// <summary>
    /// 换3张动画
    /// </summary>
    private void BackPlayExchange3CardAnim(int SiceCount)
    {
        // Follows the same dice-to-target rule as addExchange3Anim but for the playback groups. It
        // moves them immediately with no delay and sends no message, and it does nothing unless
        // all four playback groups exist.
        if (GameObject.Find("BackPlayExchange3Card0(Clone)") != null && GameObject.Find("BackPlayExchange3Card1(Clone)") != null && GameObject.Find("BackPlayExchange3Card2(Clone)") != null && GameObject.Find("BackPlayExchange3Card3(Clone)") != null)
        {
            if (SiceCount == 1 || SiceCount == 2)//骰子是1 、2 逆时针旋转
            {
                GameObject.Find("BackPlayExchange3Card0(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(550f, 50f, 0f));//1-0
                GameObject.Find("BackPlayExchange3Card1(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, -252f, 0f));//0-3
                GameObject.Find("BackPlayExchange3Card2(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(-600f, 50f, 0f));//3-2
                GameObject.Find("BackPlayExchange3Card3(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, 394f, 0f));//2-1
            }
            else if (SiceCount == 3 || SiceCount == 4)//骰子是3、4 对家交换
            {
                GameObject.Find("BackPlayExchange3Card0(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, 394f, 0f));//2-0
                GameObject.Find("BackPlayExchange3Card1(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(550f, 50f, 0f));//3-1
                GameObject.Find("BackPlayExchange3Card2(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, -252f, 0f));//0-2
                GameObject.Find("BackPlayExchange3Card3(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(-600f, 50f, 0f));//1-3
            }
            else if (SiceCount == 5 || SiceCount == 6)//骰子是5、6 顺时针旋转
            {
                GameObject.Find("BackPlayExchange3Card0(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(-600f, 50f, 0f));//3-0
                GameObject.Find("BackPlayExchange3Card1(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, 394f, 0f));//2-3
                GameObject.Find("BackPlayExchange3Card2(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(550f, 50f, 0f));//1-2
                GameObject.Find("BackPlayExchange3Card3(Clone)").GetComponent<userExchange3Card>().GetTargetPo(new Vector3(0f, -252f, 0f));//0-1
            }
        }
    }
    /// <summary>
    /// 移除换3张牌prefab
    /// </summary>
    private void BackPlayDestroyExchange3Cards()
    {
        // Destroys whichever playback exchange groups exist. This runs together with Huan3Result
        // when the banker is set.
        if (GameObject.Find("BackPlayExchange3Card0(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card0(Clone)"));
        }
        if (GameObject.Find("BackPlayExchange3Card1(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card1(Clone)"));
        }
        if (GameObject.Find("BackPlayExchange3Card2(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card2(Clone)"));
        }
        if (GameObject.Find("BackPlayExchange3Card3(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("BackPlayExchange3Card3(Clone)"));
        }
    }
    #endregion
}
