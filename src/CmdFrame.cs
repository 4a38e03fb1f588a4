/*
 * Main and sub command IDs for the kernel, game-frame, present, prop and bank areas, plus the
 * static handlers CmdDispatch calls for the kernel, frame, present, prop and game main commands.
 * Each handler switches on the sub-command ID and then either replies at once, stores a parsed
 * struct on DataManager's user data, or raises a MessageEvent whose string name carries the raw
 * payload to its listeners. Most game event names are "MDM_GF_GAME_" plus the constant's name.
 * Sub-command values only need to differ within one main command, so the same number appears in
 * several groups.
 */
using UnityEngine;

class CmdFrame
{
    public const int MDM_GF_GAME = 400;     //游戏消息
    public const int MDM_GF_FRAME = 401;     //框架消息
    public const int MDM_GF_PRESENT = 402;     //礼物消息
    public const int MDM_GF_BANK = 403;     //银行消息

    /// <summary>
    /// The prop service has a main ID outside the 400 block, and its own sub IDs start again at 1.
    /// </summary>
    public const int MDM_GP_PROP = 130;     //道具服务

    //道具服务
    public const int SUB_GP_PROP_LIST = 1;     //获取道具列表
    public const int SUB_GP_BUY_PROP = 2;     //购买道具
    public const int SUB_GP_USER_PROP_BOX = 3;     //查询背包


    //框架命令
    public const int SUB_GF_INFO = 1;     //游戏信息
    public const int SUB_GF_USER_READY = 2;     //用户准备

    public const int SUB_GF_LOOKON_CONTROL = 3;     //旁观控制
    public const int SUB_GF_KICK_TABLE_USER = 4;     //踢出用户

    //系统命令
    public const int SUB_GF_OPTION = 100;     //游戏配置
    public const int SUB_GF_SCENE = 101;     //场景信息
    public const int SUB_GF_USER_CHAT = 200;     //用户聊天
    

    public const int SUB_GF_MESSAGE = 300;     //系统消息
    
    //比赛命令
    public const int SUB_GF_MATCH_ARRANGE = 400;     //比赛安排

    //银行命令
    public const int SUB_GF_BANK_STORAGE = 450;     //请求存储
    public const int SUB_GF_BANK_GET = 451;     //请求提取
    public const int SUB_GF_BANK_PRESENT_QUERY = 452;     //用户查询
    public const int SUB_GF_BANK_PRESENT = 453;     //银行转账
  
    //幸运之星命令
    public const int SUB_GF_FLOWER_ATTRIBUTE    	= 501										;			//花束属性
    /// <summary>
    /// Shares value 1 with SUB_GF_INFO; they never clash because this one is matched only inside
    /// MDM_GF_PRESENT_Handler.
    /// </summary>
    public const int SUB_GF_FLOWER              	= 1											;			//鲜花赠送
    public const int SUB_GF_EXCHANGE_CHARM      	= 502										;			//兑换魅力

    //道具
    public const int SUB_GF_PROPERTY            	= 550										;			//使用道具
    public const int SUB_GF_PROPERTY_RESULT         = 551										;			//道具使用结果
    public const int SUB_GF_RESIDUAL_PROPERTY      	= 552										;			//道具剩余
    public const int SUB_GF_PROP_ATTRIBUTE          = 553                                       ;           //道具属性
    
    /// <summary>
    /// Value 2 is shared with SUB_GF_USER_READY for the same reason; this one and
    /// SUB_GF_BUY_PROP_RESULT below are matched only in the present handler.
    /// </summary>
    public const int SUB_GF_PROP_BUGLE          	= 2											;			//喇叭道具
    public const int BUGLE_MAX_CHAR					= 120										;			//最大长度
    
    //道具购买
    public const int SUB_GF_BUY_PROP            	= 3											;		 	//购买道具
    public const int SUB_GF_BUY_PROP_RESULT			= 4											;			//购买结果
    
    //游戏状态
    public const int GS_FREE                		= 0											;			//空闲状态
    public const int GS_PLAYING             		= 100										;			//游戏状态
    
    //消息定义
    public const int SMT_INFO               		= 0x0001									;			//信息消息
    public const int SMT_EJECT              		= 0x0002									;			//弹出消息
    public const int SMT_GLOBAL             		= 0x0004									;			//全局消息
    public const int SMT_CLOSE_GAME         		= 0x1000									;			//关闭游戏
    public const int SMT_MATCH_INFO					= 0x0010									;			//比赛消息

    //内核命令///////////////////////////////////////////////////////////////////////////////////////

    public const int MDM_KN_COMMAND         		= 0              		    ;			//通用命令
    public const int SUB_KN_DETECT_SOCKET   		= 1             		    ;			//检测命令
    public const int SUB_KN_SHUT_DOWN_SOCKET		= 2             		    ;			//中断网络
    public const int SUB_KN_SEND_SERVER_TOKEN       = 3                         ; //发送令牌

    /// <summary>
    /// A detect-socket probe is answered on both the game-server and the login-server connection,
    /// whichever one delivered it; shutdown and token notices are only logged.
    /// </summary>
    public static void MDM_KN_COMMAND_Handler(CmdCommand cmd, byte[] data)
    {
        switch (cmd.wSubCmdID)
        {
            case SUB_KN_DETECT_SOCKET:
                {
                    SocketManage.Instance.SendCmd(SocketCode.GameServer,MDM_KN_COMMAND,SUB_KN_DETECT_SOCKET,true);
                    SocketManage.Instance.SendCmd(SocketCode.LoginSever,MDM_KN_COMMAND,SUB_KN_DETECT_SOCKET,true);
                     break;
                }
            case SUB_KN_SHUT_DOWN_SOCKET:
                {
                    Log.Debug("*************中断网络************");
                    break;
                }
            case SUB_KN_SEND_SERVER_TOKEN:
                {
                    Log.Debug("*************发送令牌************");
                    break;
                }
        }
    }

    /// <summary>
    /// Option and scene data are forwarded, system messages are parsed and possibly shown, chat
    /// becomes an emotion event, and lookon, match and ready notices are only logged.
    /// </summary>
    public static void MDM_GF_FRAME_Handler(CmdCommand cmd, byte[] data)
    {
        switch (cmd.wSubCmdID)
        {
            // Option and scene payloads are not parsed here; the raw bytes go out as events for
            // listeners to decode, and return ends the method just as break would.
            case SUB_GF_OPTION:
                {
                    Log.Debug("SUB_GF_OPTION---游戏配置");
                    MessageEvent.Instance.SendMessage("MDM_GF_FRAME_SUB_GF_OPTION", data);
                    return;
                }
            case SUB_GF_SCENE:
                {
                    Log.Debug("SUB_GF_SCENE---场景信息");
                    MessageEvent.Instance.SendMessage("MDM_GF_FRAME_SUB_GF_SCENE", data);
                    return;
                }
            case SUB_GF_MESSAGE:
                {
                    Log.Debug("SUB_GF_MESSAGE---系统消息");
                    On_SUB_GF_MESSAGE(data);
                    break;
                }
            case SUB_GF_LOOKON_CONTROL:       //旁观控制
                {
                    Log.Debug("SUB_GF_LOOKON_CONTROL---旁观控制");
                    break;
                }
            case SUB_GF_USER_CHAT:            //用户聊天
                {
                    // The data is parsed as CMD_GR_UserChat, and the parsed object, not the raw
                    // bytes, is posted to the emotion event.
                    CMD_GR_UserChat chat = new CMD_GR_UserChat();
                    chat.Init(data);

                    // The chat bytes are decoded with the platform encoding only for this log
                    // line.
                    Log.Debug("游戏中,用户聊天：" + Utility.GetPlatfromEncodingString(chat.szChatMessage));
                    MessageEvent.Instance.SendMessage("Game_Event_Show_UserEmotion", chat);
                    break;
                }
            case SUB_GF_MATCH_ARRANGE:       //比赛安排
                {
                    Log.Debug("SUB_GF_MATCH_ARRANGE---比赛安排");
                    break;
                }
            case SUB_GF_USER_READY:          //用户同意
                {
                    Log.Debug("SUB_GF_USER_READY---用户同意");
                    break;
                }
            // Other frame sub-commands, including SUB_GF_INFO and SUB_GF_KICK_TABLE_USER, are
            // ignored.
            default:
                break;
        }
    }


    /// <summary>
    /// Parses flower and bugle notices, and records the first payload byte of a buy-prop result as
    /// the user's prop flag.
    /// </summary>
    public static void MDM_GF_PRESENT_Handler(CmdCommand cmd, byte[] data)
    {
        switch (cmd.wSubCmdID)
        {
            case SUB_GF_FLOWER:   //鲜花赠送
                {
                    CMD_GF_GiftNotify gift = new CMD_GF_GiftNotify();
                    gift.Init(data);
                    break;
                }
            case SUB_GF_PROP_BUGLE:   //喇叭处理
                {
                    CMD_GF_BugleProperty propBugle = new CMD_GF_BugleProperty();
                    propBugle.Init(data);
                        break;
                    
                }
            case SUB_GF_BUY_PROP_RESULT:
                    // Only data[0] is used; an empty payload throws IndexOutOfRangeException here.
                    DataManager.Instance.UserData.isPropGet = data[0];
                    break;
           
            default:
                break;
        }
    }

    /// <summary>
    /// List and bag replies each replace the matching object on DataManager.Instance.UserData, so
    /// the latest reply wins. A buy reply stores its first byte in isPropGet, the same field the
    /// present handler's buy result writes.
    /// </summary>
    public static void MDM_GP_PROP_Handler(CmdCommand cmd, byte[] data)
    {
        switch (cmd.wSubCmdID)
        {
            case SUB_GP_PROP_LIST:
                CMD_PROP_LIST propList = new CMD_PROP_LIST();
                propList.Init(data);
                DataManager.Instance.UserData.PropList = propList;
                break;
            case SUB_GP_USER_PROP_BOX:
                CMD_USER_PROP_BOX userPropBox = new CMD_USER_PROP_BOX();
                userPropBox.Init(data);
                DataManager.Instance.UserData.UserPropBox = userPropBox;
                break;
            case SUB_GP_BUY_PROP:
                DataManager.Instance.UserData.isPropGet = data[0];
                break;
                
            default:
                break;
        }
    }

    //游戏消息
    public static void MDM_GF_GAME_Handler(CmdCommand cmd, byte[] data)
    {
        // CmdBaofang room IDs and CmdXueLiu game IDs share this one switch; a value in both sets
        // would not compile, because case labels in one switch must differ. Every payload is
        // forwarded unparsed.
        switch (cmd.wSubCmdID)
        {   

            case CmdBaofang.SUB_S_ALL_GAME_ROUNDS_END:
                // The first block forwards the room-level events: round totals, game info, share
                // code, dismissal steps, card resend, IP warnings and scores.
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END", data);
                break;
            case CmdBaofang.SUB_S_GAME_INFO:
                //获取游戏类型
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_GAME_INFO", data);
                break;
            case CmdBaofang.SUB_S_SHARE_SERVER_ID:
                //获取分享码
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_SHARE_SERVER_ID", data);
                break;
            case CmdBaofang.SUB_S_APPLY_DISMISSION:
                //申请解散比赛
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_APPLY_DISMISSION", data);
                break;
            case CmdBaofang.SUB_S_APPLY_DISMISSION_REPLY:
                //解散回复
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_APPLY_DISMISSION_REPLY", data);
                break;
            case CmdBaofang.SUB_S_APPLY_DISMISSION_RESULT:
                //解散游戏的结果
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_APPLY_DISMISSION_RESULT", data);
                break;
            case CmdBaofang.SUB_S_RESEND_USER_CARD:
                //重新发牌
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_RESEND_USER_CARD", data);
                break;
            case CmdBaofang.SUB_S_SEND_USER_IPS:
                //提示相同IP用户
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_SEND_USER_IPS", data);
                break;
            case CmdBaofang.SUB_S_SEND_USER_SCORE:
                //发送分数
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_SEND_USER_SCORE", data);
                break;
            case CmdBaofang.SUB_S_PLAYER_POSITION://获取玩家的方向
                MessageEvent.Instance.SendMessage("Game_Event_Get_User_Location", data);
                break;
            //以下为游戏命令
            case CmdXueLiu.SUB_S_BANKER:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_BANKER", data);
                break;
            case CmdXueLiu.SUB_S_CARD_EXCHANGE_RESULT:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_CARD_EXCHANGE_RESULT", data);
                break;
            case CmdXueLiu.SUB_S_CARD_EXCHANGER:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_CARD_EXCHANGER", data);
                break;
            case CmdXueLiu.SUB_S_DING_RULE:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_DING_RULE", data);
                break;
            case CmdXueLiu.SUB_S_GAME_END:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_GAME_END", data);
                break;
            case CmdXueLiu.SUB_S_GAME_START:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_GAME_START", data);
                break;
            case CmdXueLiu.SUB_S_GAME_TYPE:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_GAME_TYPE", data);
                break;
            case CmdXueLiu.SUB_S_HUAN_SAN_ZHANG:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG", data);
                break;
            // Accepted with no event, so listeners never receive this result.
            case CmdXueLiu.SUB_S_HUAN_SAN_ZHANG_RESULT:
                break;
            case CmdXueLiu.SUB_S_NOTIFY_USER_HU:                     
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_NOTIFY_USER_HU", data);
                break;
            case CmdXueLiu.SUB_S_OPERATE_NOTIFY:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_OPERATE_NOTIFY", data);
                break;
            case CmdXueLiu.SUB_S_OPERATE_RESULT:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_OPERATE_RESULT", data);
                break;
            case CmdXueLiu.SUB_S_OUT_CARD:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_OUT_CARD", data);
                break;
            case CmdXueLiu.SUB_S_QUE_DING_HUAN_JIA:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_QUE_DING_HUAN_JIA", data);
                break;
            case CmdXueLiu.SUB_S_QUE_DING_PAI_DUN:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN", data);
                break;
            case CmdXueLiu.SUB_S_SEND_CARD:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_SEND_CARD", data);
                break;
            case CmdXueLiu.SUB_S_TRUSTEE:
                MessageEvent.Instance.SendMessage("MDM_GF_GAME_SUB_S_TRUSTEE", data);
                break;
            // Unknown game sub-commands are dropped.
            default:
                break;
        }
    }

    //系统消息
    private static void On_SUB_GF_MESSAGE(byte[] data)
    {
        // Pads the payload to CMD_GF_Message.Size (1028 bytes) so the fixed 1024-byte content read
        // in Init has input. A message sent as 2 + 2 + 10 = 14 bytes is extended by 1014, while
        // longer payloads pass through unchanged.
        data = CmdStruct.PolishingStruct(data, CMD_GF_Message.Size);
        CMD_GF_Message message = new CMD_GF_Message();
        message.Init(data);
        // Only a type of exactly SMT_GLOBAL (0x0004) is displayed, and only while a
        // MsgPanelManager instance exists; a combined 0x0005 does not match, and other types are
        // parsed and then discarded.
        if (message.wMessageType == CmdFrame.SMT_GLOBAL && MsgPanelManager.Instance != null)
        {
            // The whole 1024-byte content buffer is decoded with the platform encoding;
            // wMessageLength is not used to trim it.
            UIManage.Instance.ShowSysMsg(Utility.GetPlatfromEncodingString(message.szContent));
        }
    }
}
