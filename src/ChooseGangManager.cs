/*
 * Shows up to three tiles for a gang (WIK_GANG) choice and sends the one the player taps. SetInfo
 * fills the Card1 to Card3 slots from tile bytes. A click turns the tapped slot's CardData into an
 * operate command and posts it as "Game_Event_Operate_OnClick", which GameSendUtil forwards to the
 * server; the panel then hides itself. It also hides when the server reports an operate result, a
 * discard or the game end.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseGangManager : MonoBehaviour,DFICommand {
	public GameObject Card1;
	public GameObject Card2;
	public GameObject Card3;

	private string[] m_Messages = new string[]
	{
		"MDM_GF_GAME_SUB_S_OPERATE_RESULT",
		"MDM_GF_GAME_SUB_S_OUT_CARD",
		"MDM_GF_GAME_SUB_S_GAME_END"
	};
	/// <summary>
	/// Awake registers and OnDestroy unregisters the same m_Messages array, so the two calls must
	/// stay matched.
	/// </summary>
	void Awake()
	{
		MessageEvent.Instance.RegMultiCmd(this, m_Messages);
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get (Card1).onClick = OnClick;
		UIEventListener.Get (Card2).onClick = OnClick;
		UIEventListener.Get (Card3).onClick = OnClick;
	}

	void OnDestroy ()
	{
		MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
	}
	/// <summary>
	/// Each tile byte indexes GameLogic.CardSprite directly, so 0x12 gives "tiao2". With two tiles
	/// the middle slot is hidden and the two outer slots are filled. Any count other than two or
	/// three hides the whole panel.
	/// </summary>
	public void SetInfo(List<byte> group)
	{
		if (group.Count == 2) {
			Card2.SetActive (false);
			Card1.GetComponent<CardManager> ().SetInfo (group [0], GameLogic.CardSprite [group [0]]);
			Card3.GetComponent<CardManager> ().SetInfo (group [1], GameLogic.CardSprite [group [1]]);
		} else if (group.Count == 3) {
			Card1.GetComponent<CardManager> ().SetInfo (group [0], GameLogic.CardSprite [group [0]]);
			Card2.GetComponent<CardManager> ().SetInfo (group [1], GameLogic.CardSprite [group [1]]);
			Card3.GetComponent<CardManager> ().SetInfo (group [2], GameLogic.CardSprite [group [2]]);
		} else {
			UIManage.Instance.HidePrefabs (this.gameObject);		
		}
	}

	/// <summary>
	/// go must be one of the Card objects and carry a CardManager. The panel hides right after
	/// posting, so each display sends one choice.
	/// </summary>
	void OnClick(GameObject go){
		CmdXueLiu.CMD_C_OperateCard operate = new CmdXueLiu.CMD_C_OperateCard();
		operate.cbOperateCode = GameLogic.WIK_GANG;
		operate.cbOperateCard = go.GetComponent<CardManager> ().CardData;
		MessageEvent.Instance.SendMessage ("Game_Event_Operate_OnClick",operate);
		UIManage.Instance.HidePrefabs (this.gameObject);
	}

	public void Execute(Message message)
	{
		switch (message.Name)
		{
		case "MDM_GF_GAME_SUB_S_OUT_CARD":
			UIManage.Instance.HidePrefabs (this.gameObject);
			break;
		case "MDM_GF_GAME_SUB_S_OPERATE_RESULT":
			UIManage.Instance.HidePrefabs (this.gameObject);
			break;
		case "MDM_GF_GAME_SUB_S_GAME_END":
			UIManage.Instance.HidePrefabs (this.gameObject);
			break;
		default:
			break;
		}
	}
}
