/*
 * Shows one round's result panel. It subscribes to a message that delivers the whole-match summary
 * data. SetInfo fills each seat's score, win type, 花猪 and 大叫 values, then rebuilds that seat's
 * meld groups and hand cards. FindOperateCard reads the meld groups still present in the table's
 * grids, keyed by card value, and AddOperate and AddHandCard recreate them under this panel's
 * grids. The start button opens the match summary if that message has already arrived, or
 * otherwise sends a ready message; either way this panel is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// 游戏结束界面
/// </summary>
public class GameEndView : MonoBehaviour ,DFICommand{

	public GameObject btn_Share;
	public GameObject btn_Start;
	/// <summary>
	/// 房间信息
	/// </summary>
	public UILabel RoomInfo;
	/// <summary>
	/// 时间
	/// </summary>
	public UILabel Time;
	/// <summary>
	/// 昵称
	/// </summary>
	public UILabel[] UserName;
	/// <summary>
	/// 胡息
	/// </summary>
	public UILabel[] HUKind;
	/// <summary>
	/// 积分
	/// </summary>
	public UILabel[] Score;
	/// <summary>
	/// 胡牌的玩家身上加上这个标记
	/// </summary>
	public GameObject[] WinTag;
	/// <summary>
	/// 花猪
	/// </summary>
	public UILabel[] HuaZhu;
	/// <summary>
	/// 大叫
	/// </summary>
	public UILabel[] DaJiao;
	/// <summary>
	/// 操作栏
	/// </summary>
	public GameObject[] OperateGrid;
	/// <summary>
	/// 手牌
	/// </summary>
	public GameObject[] HandCardGrid;

	private bool isLoad = false;

	private string path;

	/// <summary>
	/// One map per seat position (0 to 3), from a meld group's card value to the name of the scene
	/// object that showed it. Because the key is the card value, two groups with the same card in
	/// one seat make Add throw.
	/// </summary>
	private Dictionary<byte,string> user0 = new Dictionary<byte, string>();
	private Dictionary<byte,string> user1 = new Dictionary<byte, string>();
	private Dictionary<byte,string> user2 = new Dictionary<byte, string>();
	private Dictionary<byte,string> user3 = new Dictionary<byte, string>();

	/// <summary>
	/// Filled by Execute from the message body. StartOnClickEvent reads it as [0] the all-rounds
	/// result, [1] the room ID as int, [2] the TablePlayer array.
	/// </summary>
	private ArrayList list = new ArrayList();

	private string[] m_Events = new string[]{
		"Show_All_Game_Round_Panel",
	};
	// Use this for initialization
	void Awake () {
		// Registered here and removed in OnDestroy, so Execute only receives messages while this
		// panel exists.
		MessageEvent.Instance.RegMultiCmd(this,m_Events);
	}

	void Start()
	{
		path = Application.persistentDataPath;
		if(btn_Share != null)
		{
			UIEventListener.Get(btn_Share).onClick = ShareOnClickEvent;
		}
		if (btn_Start != null) {
			UIEventListener.Get(btn_Start).onClick = StartOnClickEvent;
		}
		// The time is stamped once, when the panel starts, not when SetInfo runs.
		Time.text = DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss");
	}

	// Update is called once per frame
	void Update () {
	}

	void OnDestroy(){
		MessageEvent.Instance.RemoveMultiCmd(this,m_Events);
	}

	public void Execute(Message msg)
	{
		switch (msg.Name) {
			case "Show_All_Game_Round_Panel":
				{
					// Arriving here only records the data; the summary is not opened until the
					// start button is pressed.
					list = (ArrayList)msg.Body;
					isLoad = true;
					break;
				}
		}
	}

	#region  托管接口

	public void SetInfo(CmdXueLiu.CMD_S_GameEnd end , TablePlayer[] player)
	{
		FindOperateCard(end.cbCardCount, end.cbCardData);
		SetScore (end.lGameScore, player,end.wChiHuKind,end.lHuaZhuGameScore,end.lDaJiaoGameScore);
		//房间信息
		RoomInfo.text = "房号：" + PlayerPrefs.GetString("RoomID") 
			+ "局数：" + PlayerPrefs.GetInt("Cur_Round") + " / " 
			+ PlayerPrefs.GetInt("All_Round");
		// On the last round the start button leads to the total-results view, so its label is
		// changed to say so.
		if(PlayerPrefs.GetInt("Cur_Round") == PlayerPrefs.GetInt("All_Round"))
		{
			btn_Start.transform.FindChild("Label").GetComponent<UILabel>().text = "查看总成绩";
		}
	}

	private void SetScore(long[] score, TablePlayer[] Player,ushort[] hukind,long[] zhu,long[] jiao){
		// The loop length comes from the score array, so every label array and the player,
		// win-type, 花猪 and 大叫 arrays must have at least that many entries.
		for (int i = 0; i < score.Length; i++) {
			Score[i].text = "分数：" + score[i].ToString();
			UserName[i].text = Player[i].Nickname;
			HUKind[i].text = GetHukind(hukind[i]);
			HuaZhu[i].text = "花猪：" + zhu[i].ToString();
			DaJiao[i].text = "大叫：" + jiao[i].ToString();
			Debug.LogWarning("花猪：" + zhu[i] + ",大叫：" + jiao[i]);
		}
	}

	private void ShowWinTag(long[] Score)
	{
		int loser = 0;
		for (int i = 0; i < Score.Length; i++) {
			if (Score [i] > 0) {
				WinTag [i].SetActive (true);
			}
			if (Score [i] < 0) {
				loser++;
			}
		}

		//判断流局
		if (loser == 3) {
			return;
		}

		//判断点炮 ，只会有一个loser
		for (int i = 0; i < Score.Length; i++) {
			if (Score [i] < 0) {
				WinTag [i].SetActive (true);
				WinTag [i].GetComponent<UISprite> ().spriteName = "diaopao";
			}
		}
	}
	#endregion

	/// <summary>
	/// Maps only exact values to names. A combined or unlisted value, such as 512, returns an empty
	/// string, so the label shows nothing.
	/// </summary>
	private string GetHukind(ushort Kind)
	{
		Debug.LogWarning("-----------ChiHuRight:" + Kind);
		string HuKind = string.Empty;
		if (Kind == 256) { HuKind = " 屁胡 "; }

		if (Kind == 768) { HuKind = " 碰碰胡 "; }

		if (Kind == 1536) { HuKind = " 清一色 "; } 

		if(Kind == 2304) { HuKind =  " 清一色碰碰胡 ";}

		return HuKind;
	}


	private void FindOperateCard(byte[] cbCardCount, byte[] cbCardData)
	{
		//方位号0
		int xnum = GameLogic.GetPlayerNum(0);
		GameObject xOperateGrid = GetParent(xnum);
		//方位号1
		int xShanNum = GameLogic.GetPlayerNum(1);
		GameObject xShanGrid = GetParent(xShanNum);
		//方位号2
		int xduinum = GameLogic.GetPlayerNum(2);
		GameObject xduiGrid = GetParent(xduinum);
		//方位号3
		int xnnum = GameLogic.GetPlayerNum(3);
		GameObject xnOperateGrid = GetParent(xnnum);

		//方位0
		for (int i = 0; i < xOperateGrid.transform.childCount; i++) {
			string str = xOperateGrid.transform.GetChild (i).name;
			byte value = xOperateGrid.transform.GetChild (i).GetComponent<CardManager> ().CardData;
			// The child's object name identifies the meld type, and AddOperate matches on it.
			user0.Add (value, str);
			Debug.LogWarning ("----user0  --name:" + str + ",,CardData:" + value);
		}
		//方位1
		for (int i = 0; i < xShanGrid.transform.childCount; i++) {
			string str = xShanGrid.transform.GetChild (i).name;
			byte value = xShanGrid.transform.GetChild (i).GetComponent<CardManager> ().CardData;
			user1.Add (value, str);
			Debug.LogWarning ("----user1  --name:" + str + ",,CardData:" + value);
		}

		//方位2
		for (int i = 0; i < xduiGrid.transform.childCount; i++) {
			string str = xduiGrid.transform.GetChild (i).name;
			byte value = xduiGrid.transform.GetChild (i).GetComponent<CardManager> ().CardData;
			user2.Add (value, str);
			Debug.LogWarning ("----user2  --name:" + str + ",,CardData:" + value);
		}

		//方位3
		for (int i = 0; i < xnOperateGrid.transform.childCount; i++) {
			string str = xnOperateGrid.transform.GetChild (i).name;
			byte value = xnOperateGrid.transform.GetChild (i).GetComponent<CardManager> ().CardData;
			user3.Add (value, str);
			Debug.LogWarning ("----user3  --name:" + str + ",,CardData:" + value);
		}

		//显示牌
		AddOperate (user0, OperateGrid [0]);
		AddHandCard (cbCardCount [0], cbCardData, user0.Count, 0, HandCardGrid [0]);

		AddOperate (user1, OperateGrid [1]);
		AddHandCard (cbCardCount [1], cbCardData, user1.Count, 1, HandCardGrid [1]);

		AddOperate (user2, OperateGrid [2]);
		AddHandCard (cbCardCount [2], cbCardData, user2.Count, 2, HandCardGrid [2]);

		AddOperate (user3, OperateGrid [3]);
		AddHandCard (cbCardCount [3], cbCardData, user3.Count, 3, HandCardGrid [3]);
	}

	private GameObject GetParent(int Num)
	{
		// Looks up scene-wide by name, so it finds the table's own grids, not this panel's.
		GameObject Grid = null;
		switch (Num) {
			case 0:
				{
					Grid = GameObject.Find ("OperateCard0");
					break;
				}
			case 3:
				{
					Grid = GameObject.Find ("OperateCard3");
					break;
				}
			case 2:
				{
					Grid = GameObject.Find ("OperateCard2");
					break;
				}
			case 1:
				{
					Grid = GameObject.Find ("OperateCard1");
					break;
				}
		}
		return Grid;
	}


	private void AddOperate(Dictionary<byte, string> operateList, GameObject Parent)
	{
		// The keys are copied into a list before iterating.
		List<byte> list = new List<byte>(operateList.Keys);
		foreach (var key in list) {
			string card = operateList [key];
			Debug.LogWarning("----加载操作的name：" + card);
			//碰
			if (card.Equals ("PengGroup_H(Clone)") || card.Equals ("PengGroup_V(Clone)") || card.Equals ("PengGroup_V1(Clone)")) {
				GameObject c = Resources.Load ("Prefabs/UI/Game/CardGroup/PengGroup_H") as GameObject;
				c = NGUITools.AddChild (Parent, c);
				c.GetComponent<CardManager> ().SetInfo (key, GameLogic.CardSprite [key]);
				// Repositions after every added group, so the grid lays out each child as it
				// arrives.
				Parent.GetComponent<UIGrid> ().Reposition ();
				Parent.GetComponent<UIGrid> ().repositionNow = true;
			}
			//明杠
			if (card.Equals ("GangGroup_H(Clone)") || card.Equals ("GangGroup_V(Clone)") || card.Equals ("GangGroup_V1(Clone)")) {
				GameObject c = Resources.Load ("Prefabs/UI/Game/CardGroup/GangGroup_H") as GameObject;
				c = NGUITools.AddChild (Parent, c);
				c.GetComponent<CardManager> ().SetInfo (key, GameLogic.CardSprite [key]);
				Parent.GetComponent<UIGrid> ().Reposition ();
				Parent.GetComponent<UIGrid> ().repositionNow = true;
			}
			//暗杠
			if (card.Equals ("AnGangGroup_H(Clone)") || card.Equals ("AnGangGroup_V(Clone)") || card.Equals ("AnGangGroup_V1(Clone)")) {
				GameObject c = Resources.Load ("Prefabs/UI/Game/CardGroup/AnGangGroup_H") as GameObject;
				c = NGUITools.AddChild (Parent, c);
				c.GetComponent<CardManager> ().SetInfo (key, GameLogic.CardSprite [key]);
				Parent.GetComponent<UIGrid> ().Reposition ();
				Parent.GetComponent<UIGrid> ().repositionNow = true;
			}
		}

	}


	private void AddHandCard(int CardCount, byte[] CardData,int OperateCount,int Chair, GameObject Parent)
	{
		// Moves the hand grid's parent 300 units right per meld group and resets y and z to 0.
		// With two groups and a starting x of -100, x becomes 500.
		Parent.transform.parent.localPosition = new Vector3 (Parent.transform.parent.localPosition.x + OperateCount * 300, 0, 0);
		byte[] cardlist = new byte[CardCount];
		for (int i = 0; i < CardCount; i++) {
			// Card data is one flat array with 14 slots per chair. Chair 2 with 5 cards reads
			// indices 28 to 32; slots past CardCount are ignored.
			cardlist [i] = CardData [Chair * 14 + i];
			GameObject c = Resources.Load ("Prefabs/UI/Game/CardGroup/HandCard") as GameObject;
			c = NGUITools.AddChild (Parent, c);
			c.GetComponent<CardManager> ().SetInfo (cardlist [i], GameLogic.CardSprite [cardlist [i]]);
			Parent.GetComponent<UIGrid> ().repositionNow = true;
			Parent.GetComponent<UIGrid> ().Reposition ();
		}
	}


	/// <summary>
	/// 查看战绩按钮，查看战绩界面
	/// </summary>
	/// <param name="btn">Button.</param>
	private void StartOnClickEvent(GameObject btn)
	{
		Transform allEndPanel = transform.parent.FindChild ("AllGameRoundEndPrefabs(Clone)");

		// isLoad is only true once the all-rounds message has arrived. Otherwise the press counts
		// as ready for the next round.
		if (isLoad) {
			// This view is destroyed before the summary is shown, so the fill runs on the summary.
			NGUITools.Destroy(gameObject);
			GameObject handle = UIManage.Instance.ShowPrefabs ("Prefabs/UI/Game/AllGameRoundEndPrefabs");
			allGameEndManager summary = handle.GetComponent<allGameEndManager> ();
			// The summary's SetInfo is started on the summary's own component so the coroutine
			// keeps running after this object is gone.
			summary.StartCoroutine(summary.SetInfo ((CmdBaofang.CMD_S_AllGameRoundsEnd)list[0], (TablePlayer[])list[2], (int)list[1]));
			isLoad = false;
		}else{
			MessageEvent.Instance.SendMessage("Game_Event_OnClick_Ready",null);
			NGUITools.Destroy(gameObject);
		}    

	}

	private void ShareOnClickEvent(GameObject btn)
	{
		// Removes any earlier Screenshot.png under persistentDataPath, so the picture shared is
		// the one taken by this press.
		DeleteCatchPicture ();
		SoundManager.Instance.PlayButtonSound ();
		Application.CaptureScreenshot ("Screenshot.png");
		StartCoroutine(SharePictureToFriend ());
	}

	private void DeleteCatchPicture()
	{
		string file = path + "/Screenshot.png";
		if (System.IO.File.Exists (file)) {
			System.IO.File.Delete (file);
		}
	}

	private IEnumerator SharePictureToFriend()
	{
		// The screenshot is written after the current frame, so the share waits 1.4 seconds for
		// the file before sending it.
		yield return new WaitForSeconds (1.4f);
		Wechat.SharePicture ("Screenshot.png");
	}

}
