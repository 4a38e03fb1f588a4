/*
 * Turns local event names into game-server requests. Execute receives each registered name, casts
 * the message body to the type the matching sender expects, and calls it. Each sender builds a
 * command struct, serialises it with ToArray and hands it to SocketManage for the game server. All
 * senders except SendGetDia are static and can be called directly; SendTrustee is reached only
 * that way. A body of the wrong type makes the cast throw before anything is sent.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameSendUtil : MonoBehaviour, DFICommand
{
    /// <summary>
    /// Registered in Awake and removed in OnDestroy. A name with no matching case in Execute falls
    /// to the default branch and does nothing.
    /// </summary>
    private string[] m_Messages = new string[]
	{
		"Game_Event_Send_SitSuccess",
        "Game_Event_Send_Standup",
		"Game_Event_Send_UserReady",
        "Game_Event_Send_GameType",
        "Game_Event_Send_GetRound",
        "Game_Event_Send_GetRoomID",
        "Game_Event_Send_Dismission",
        "Game_Event_Send_DismissionAsk",
        "Game_Event_Send_UserOffline",
		"Common_Event_Standup",
		"Game_Event_OutCard_OnClick",
		"Game_Event_Operate_OnClick",
		"Game_Event_Send_Huan3",
		"Game_Event_Send_GetDiamond_Count",
		"Send_Game_Chat",

        "Game_Event_Send_User_Location"
	};
	
	/// <summary>
	/// Attribute id that SendGetDia requests.
	/// </summary>
	public enum EPlayerAttrID
	{
		PLAER_ATTR_GAME_POINT_INT64 = 0x00000001
	}
	
	private void Awake()
	{
		MessageEvent.Instance.RegMultiCmd(this, m_Messages);
	}

	/**
	 * 	Received Message
	 * 	@Param:message name
	 */ 
	public void Execute(Message message)
	{
		switch (message.Name)
		{
            case "Game_Event_Send_SitSuccess":
                SendSitSuccess();
                break;
            case "Game_Event_Send_Standup":
                SendStandup();
                break;
			case "Game_Event_Send_UserReady":
				SendUserReady();
				break;
            case "Game_Event_Send_GameType":
				// The body must be an ArrayList holding boxed ints.
				SendGameType((ArrayList)message.Body);
                break;
            case "Game_Event_Send_GetRound":
                SendGetRound();
                break;
            case "Game_Event_Send_GetRoomID":
                SendGetRoomID();
                break;
            case "Game_Event_Send_Dismission":
                SendDismission();
                break;
            case "Game_Event_Send_DismissionAsk":
                SendDismissionAsk((bool)message.Body);
                break;
            case "Game_Event_Send_UserOffline":
                SendUserOffline((uint)message.Body);
                break;
            // Both standup events end in the same request.
            case "Common_Event_Standup":
                SendStandup();
                break;
			case "Game_Event_OutCard_OnClick":
				SendOutCard((byte)message.Body);
				break;
			case "Game_Event_Operate_OnClick":
				SendOperateCard((CmdXueLiu.CMD_C_OperateCard)message.Body);
				break;
			case "Game_Event_Send_Huan3":
				SendHuan3((byte[])message.Body);
				break;
			case "Game_Event_Send_GetDiamond_Count":
				SendGetDia();
				break;
			case "Send_Game_Chat":
				SendGameChat((string)message.Body);
				break;
            case "Game_Event_Send_User_Location":
                SendUserLocation();
                break;
			default:
				break;
		}
	}
	
	
	void OnDestroy()
	{
		MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
	}
    //坐下成功
    public static void SendSitSuccess()
    {
        
        // Sent after sitting down: lookon is switched off, and the device identifier and stored
        // password are included.
        CMD_GF_Info gameinfo = new CMD_GF_Info();
        gameinfo.bAllowLookon = Convert.ToByte(false);
        gameinfo.szComputerID = Device.GetDeviceUniqueIdentifier();
        gameinfo.szPass = DataManager.Instance.UserData.password;
        SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_FRAME, CmdFrame.SUB_GF_INFO, gameinfo.ToArray(),true);
    }
	//send起立
	public static void SendStandup()
	{
		SocketManage.Instance.SendCmd(SocketCode.GameServer, (int)MainCmdGameRoom.MDM_GR_USER, 103,true);
	}
	//send请求准备
	public static void SendUserReady()
	{
		Log.Debug("发送准备消息");
		SocketManage.Instance.SendCmd(SocketCode.GameServer, CmdFrame.MDM_GF_FRAME, CmdFrame.SUB_GF_USER_READY,true);
	}
	/// 请求钻石
	private void SendGetDia()
	{
		Debug.LogWarning("请求钻石数量：");
		CmdBaofang.CMD_GR_GetUserAttr pdata = new  CmdBaofang.CMD_GR_GetUserAttr ();
		pdata.dwAttrID = (uint)EPlayerAttrID.PLAER_ATTR_GAME_POINT_INT64;
		byte[] data = pdata.ToArray ();
		SocketManage.Instance.SendData (SocketCode.GameServer, (int)MainCmdGameRoom.MDM_GR_USER, CmdBaofang.SUB_GR_USER_GET_PLAYER_ATTR_REQ, data, true);
	}
	//send创建游戏类型>小局数
	public static void  SendGameType(ArrayList list)
    {
		// Both entries must be boxed ints, or unboxing throws InvalidCastException. The round
		// count is narrowed to a byte, which keeps the low 8 bits in unchecked code, so 300
		// becomes 44.
		int roundCount = (int)list [0];
		int startType = (int)list [1];
		CmdBaofang.CMD_C_GameType GameType = new CmdBaofang.CMD_C_GameType();
		GameType.iStartType = startType;
		GameType.cbRoundNumer =  (byte)roundCount;
		SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdBaofang.SUB_C_GAME_TYPE,GameType.ToArray(), true);
    }
   //send获取总局数
    public static void SendGetRound()
    {
        SocketManage.Instance.SendCmd(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdBaofang.SUB_C_GET_GAME_INFORMATION, true);
    }
    public static void SendGetRoomID()
    {
        SocketManage.Instance.SendCmd(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdBaofang.SUB_C_GET_SHARE_SERVERID, true);
    }
    //发送要求解散房间
    public static void SendDismission()
    {
        SocketManage.Instance.SendCmd(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdBaofang.SUB_C_APPLY_DISMISSION_GAME, true);
    }

    //查发是否同意解散游戏
    public static void SendDismissionAsk(bool isAgree)
    {
        CmdBaofang.CMD_C_ApplyDissmissionReply pdata = new CmdBaofang.CMD_C_ApplyDissmissionReply();
        pdata.bAgree = isAgree;
        SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdBaofang.SUB_C_APPLY_DISMISSION_RESULT, pdata.ToArray(), true);
    }
    //发送用户断线标识
    public static void SendUserOffline(uint UserID)
    {
        CmdBaofang.CMD_GP_OfflineUser pdata = new CmdBaofang.CMD_GP_OfflineUser();
        pdata.dwUserID = UserID;
        // Unlike the other requests, this uses the platform main command MDM_GP_USER while still
        // going to the game-server socket.
        SocketManage.Instance.SendData(SocketCode.GameServer, CmdPlatform.MDM_GP_USER, CmdBaofang.SUB_GP_USER_OGGLINE_INFO_REQ, pdata.ToArray(), true);
    }

    /// send發送位置信息
    public static void SendUserLocation()
    {
        CmdBaofang.CMD_C_Position position = new CmdBaofang.CMD_C_Position ();
        // Longitude goes into fx and latitude into fy, both read from Global at send time.
        position.fx = Global.UserLocationInfo.longitude;
        position.fy = Global.UserLocationInfo.latitude;
        byte[] data = position.ToArray ();
        SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdBaofang.SUB_C_SEND_PLAYER_POSITION,data, true);
    }

	/// <summary>
	/// send出牌
	/// </summary>
	/// <param name="card"></param>
	public static void SendOutCard(byte card)
	{
		CmdXueLiu.CMD_C_OutCard pData = new CmdXueLiu.CMD_C_OutCard();
		pData.cbCardData = card;
		SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdXueLiu.SUB_C_OUT_CARD,pData.ToArray() , true);
	}

	/// <summary>
	/// send操作
	/// </summary>
	/// <param name="operate"></param>
	public static void SendOperateCard(CmdXueLiu.CMD_C_OperateCard operate)
	{
		// The operate struct arrives already filled, for example by ChooseGangManager with
		// WIK_GANG and the chosen tile.
		SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdXueLiu.SUB_C_OPERATE_CARD,operate.ToArray() ,true);
	}

	/// <summary>
	/// send托管
	/// </summary>
	/// <param name="trustee"></param>
	public static void SendTrustee(bool trustee)
	{
		CmdXueLiu.CMD_C_Trustee pData = new CmdXueLiu.CMD_C_Trustee();
		pData.bTrustee = trustee;
		SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdXueLiu.SUB_C_TRUSTEE,pData.ToArray() ,true);
	}

	/// <summary>
	/// send交换三张牌
	/// </summary>
	public static void SendHuan3(byte[] cards)
	{
		CmdXueLiu.CMD_C_HuanSanZhang pData = new CmdXueLiu.CMD_C_HuanSanZhang();
		// cards needs at least three entries; any beyond the third are ignored.
		pData.cbCardData[0] = cards[0];
		pData.cbCardData[1] = cards[1];
		pData.cbCardData[2] = cards[2];
		// The chosen tiles are also stored locally as decimal values joined by "&", so {0x01,
		// 0x12, 0x23} is saved as "1&18&35".
		PlayerPrefs.SetString("Change3CardData", cards[0] + "&" + cards[1] + "&" + cards[2]);
		SocketManage.Instance.SendData(SocketCode.GameServer, CmdFrame.MDM_GF_GAME, CmdXueLiu.SUB_C_HUAN_SAN_ZHANG,pData.ToArray() ,true);
	}

	/// 游戏中聊天
	public static void SendGameChat(string Content)
	{
		Log.Debug ("发送的聊天内容："+Content);
		// Chat is delegated to SendUtilsPlatform rather than built here.
		SendUtilsPlatform.SendGameChat (Content);
	}
}
