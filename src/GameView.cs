/*
 * Keeps the table's buttons, tip label, timer and player slots in step with server and local
 * events. Execute decodes server byte bodies into command structs with Init and routes them to
 * small handlers, most of which toggle buttons. Button clicks only post "Game_Event_OnClick_*"
 * messages for other listeners. Several messages show or hide the exchange-three confirm button,
 * so its state depends on the order they arrive. Five seconds after Start it checks that at least
 * one player slot is active.
 */
using UnityEngine;

public class GameView : MonoBehaviour,DFICommand
{

	/// <summary>
	/// Indexed by on-screen position from GameLogic.GetPlayerNum, so entry 0 is the local player.
	/// CheckUserActive reads at least four entries.
	/// </summary>
	public GameObject[] Players;

	public GameObject btn_Ready;
	public GameObject btn_Invite;
	public GameObject btn_Exit;
	public GameObject btn_Huan3_OK;
	public GameObject btn_Huan3_ReChoose;
	public GameObject lb_Tip;
	public GameObject Timer;

	private string[] m_Messages = new string[]
	{
		"Game_Event_Show_Tip",
		"MDM_GR_USER_SUB_GR_USER_COME",
		"MDM_GR_USER_SUB_GR_USER_STATUS",
		"MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG",
		"MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN",
		"MDM_GF_GAME_SUB_S_GAME_START",
		"MDM_GF_GAME_SUB_S_QUE_DING_HUAN_JIA",
		"MDM_GF_GAME_SUB_S_CARD_EXCHANGER",
		"MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG_RESULT",
		"MDM_GF_GAME_SUB_S_OUT_CARD",
		"MDM_GF_GAME_SUB_S_SEND_CARD",
		"MDM_GF_GAME_SUB_S_GAME_END",
		"MDM_GF_GAME_SUB_S_OPERATE_RESULT",
		"MDM_GF_GAME_SUB_S_NOTIFY_USER_HU",
		"MDM_GF_FRAME_SUB_GF_OPTION",
		"Game_Event_ClearScene",
		"Game_Event_Show_Huan3Button",
		"Game_Event_Set_Timer_Active",
		"Game_Event_Set_Hide_Huan3Btn"
	};
	private void Awake()
	{
		MessageEvent.Instance.RegMultiCmd(this, m_Messages);
	}
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (btn_Ready).onClick = BtnReadyOnClick;
		UIEventListener.Get (btn_Invite).onClick = BtnInviteOnClick;
		UIEventListener.Get (btn_Exit).onClick = BtnDissmisionOnClick;
		UIEventListener.Get (btn_Huan3_OK).onClick = BtnHuan3OKOnClick;
		UIEventListener.Get (btn_Huan3_ReChoose).onClick = BtnHuan3ReChooseOnClick;
		// The invite button is hidden only when both conditions hold.
		UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/GameInfoPanel","GameInfoPanel",this.gameObject);
		if (Global.ServerContral < Global.ClientContral && Global.ChannelID == (int)ChannelIDCode.CIC360) {
			btn_Invite.SetActive (false);
		}
		// Scheduled once, not repeating.
		Invoke ("CheckUserActive",5);
	}

	void OnDestroy ()
	{
		MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
	}

	void BtnReadyOnClick(GameObject go)
	{
		MessageEvent.Instance.SendMessage ("Game_Event_OnClick_Ready", null);
	}

	void BtnInviteOnClick(GameObject go)
	{
		MessageEvent.Instance.SendMessage ("Game_Event_OnClick_Invite", null);
	}

	void BtnDissmisionOnClick(GameObject go)
	{
		MessageEvent.Instance.SendMessage ("Game_Event_OnClick_Dissmission", null);
	}

	void BtnHuan3OKOnClick(GameObject go)
	{
		MessageEvent.Instance.SendMessage ("Game_Event_OnClick_Huan3OK", null);
	}
	void BtnHuan3ReChooseOnClick(GameObject go)
	{
		MessageEvent.Instance.SendMessage ("Game_Event_OnClick_Huan3ReChoose", null);
	}
	/**
	 * 	Received Message
	 * 	@Param:message name
	 */ 
	public void Execute(Message message)
	{
		Log.Debug("GameView:"+message.ToString());
		switch (message.Name)
		{
			case "Game_Event_Show_Tip":
				OnShowTip((string)message.Body);
				break;
			case "MDM_GR_USER_SUB_GR_USER_COME":
				OnUserCome((GamePlayer)message.Body);
				break;
			case "MDM_GR_USER_SUB_GR_USER_STATUS":
				OnUserStatus((CMD_GR_UserStatus)message.Body);
				break;
			case "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG":
				CmdXueLiu.CMD_S_HuanSanZhang huanStart = new CmdXueLiu.CMD_S_HuanSanZhang();
				huanStart.Init((byte[])message.Body);
				OnHuanSanZhang(huanStart);
				break;
			case "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN":
				CmdXueLiu.CMD_S_QueDingPaiDun pDun = new CmdXueLiu.CMD_S_QueDingPaiDun();
				pDun.Init((byte[])message.Body);
				OnQueDingPaiDun(pDun);
				break;
			case "MDM_GF_GAME_SUB_S_CARD_EXCHANGER":
				CmdXueLiu.CMD_S_CardExchanger exchange = new CmdXueLiu.CMD_S_CardExchanger();
				exchange.Init((byte[])message.Body);
				OnCardExchanger(exchange);
				break;
			case "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG_RESULT":
				CmdXueLiu.CMD_S_ExchangeCardResult exChangeResult = new CmdXueLiu.CMD_S_ExchangeCardResult();
				exChangeResult.Init((byte[])message.Body);
				OnExchangeResult(exChangeResult);
				break;
			case "MDM_GF_GAME_SUB_S_GAME_END":
				CmdXueLiu.CMD_S_GameEnd end = new CmdXueLiu.CMD_S_GameEnd();
				end.Init((byte[]) message.Body);
				OnGameEnd(end);
				break;
			case "Game_Event_ClearScene":
				OnClearScene();
				break;
			case "MDM_GF_FRAME_SUB_GF_OPTION":
				CMD_GF_Option option = new CMD_GF_Option();
				option.Init((byte[])message.Body);
				OnGameOption(option);
				break;
			case "Game_Event_Show_Huan3Button":
				btn_Huan3_OK.SetActive(true);
				break;
			case "Game_Event_Set_Timer_Active":
				Timer.SetActive((bool)message.Body);
				break;
			case "MDM_GF_GAME_SUB_S_GAME_START":
				btn_Huan3_OK.SetActive(false);
				break;
			case "Game_Event_Set_Hide_Huan3Btn":
				btn_Huan3_OK.SetActive(false);
				break;
			default:
				break;
		}
	}

	void OnShowTip(string tip)
	{
		lb_Tip.GetComponent<UILabel>().text = tip;
	}

	void OnUserStatus(CMD_GR_UserStatus status)
	{
		// Only the local user's ready status hides the button. Game end or a free-status option
		// shows it again.
		if (status.dwUserID == DataManager.Instance.UserData.userID && status.cbUserStatus == Global.US_READY)
		{
			btn_Ready.SetActive(false);
		}
		return;
	}

	void OnUserCome(GamePlayer player)
	{
		Log.Debug("GameView 用户进入:"+Utility.GetPlatfromEncodingString(player.szName)+",头像URL:"+player.FaceUrl);
		// Players at other tables are ignored. The slot index comes from the chair. The flag
		// passed to SetInfo is true only when the slot was inactive before this call.
		if (player.wTableID != GameLogic.GetMeTable()) return;
		int index = GameLogic.GetPlayerNum(player.wChairID);
		string name = Utility.GetPlatfromEncodingString(player.szName);
		if (Players [index].activeSelf){
			Players [index].SetActive (true);
			Players [index].GetComponent<PlayerManager> ().SetInfo (name, player.dwUserID, player.wChairID, player.wTableID,player.cbUserStatus,false,player.UserIP, player.cbGender, player.FaceUrl);
		} else {
			Players [index].SetActive (true);
			Players [index].GetComponent<PlayerManager> ().SetInfo (name, player.dwUserID, player.wChairID, player.wTableID,player.cbUserStatus,true,player.UserIP, player.cbGender, player.FaceUrl);
		}

	}

	void OnGameOption(CMD_GF_Option option)
	{
		// A free status shows the ready button but never hides it. The exchange button is shown
		// only in the select-three status and hidden in every other status.
		if (option.bGameStatus == Global.GS_MJ_FREE)
		{
			btn_Ready.SetActive(true);
		}
		if (option.bGameStatus == Global.GS_MJ_XUAN_SAN_ZHANG)
		{
			btn_Huan3_OK.SetActive(true);
		}
		else
		{
			btn_Huan3_OK.SetActive(false);
		}
	}

	void OnQueDingPaiDun(CmdXueLiu.CMD_S_QueDingPaiDun data)
	{
		btn_Ready.SetActive (false);
		btn_Invite.SetActive (false);
		btn_Exit.SetActive (false);
	}

	void OnHuanSanZhang(CmdXueLiu.CMD_S_HuanSanZhang data)
	{
		btn_Huan3_OK.SetActive (true);
	}

	void OnCardExchanger(CmdXueLiu.CMD_S_CardExchanger data)
	{
		int index = GameLogic.GetPlayerNum (data.wChairID);
		// Only the local player's own exchange hides the confirm button; exchanges by other
		// players leave it as it is.
		if (index == 0)
		{
			btn_Huan3_OK.SetActive (false);
		}
	}

	void OnExchangeResult(CmdXueLiu.CMD_S_ExchangeCardResult data)
	{
		btn_Huan3_OK.SetActive (false);
	}

	void OnGameEnd(CmdXueLiu.CMD_S_GameEnd end)
	{
		btn_Ready.SetActive (true);
	}

	void OnClearScene()
	{
		btn_Ready.SetActive (false);
		btn_Invite.SetActive (false);
		btn_Exit.SetActive (false);
	}
	void CheckUserActive()
	{
        // If no slot has been filled by this point, the game socket is closed and an alert is
        // shown.
        if (!Players [0].activeSelf && !Players [1].activeSelf && !Players[2].activeSelf && !Players[3].activeSelf) {
			SocketManage.Instance.CloseSoket(SocketCode.GameServer);
			UIManage.Instance.ShowAlert(string.Empty,"数据丢失,正在恢复！",true,"确定",null);
		}
	}
}
