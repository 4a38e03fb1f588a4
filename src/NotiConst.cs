/// <summary>
/// Holds the string keys that MessageEvent uses to route messages between network code and game
/// components. A component such as BaoFangManager registers an array of these keys and switches on
/// msg.Name. Those switch case labels must be compile-time constants, so these fields have to stay
/// const; two constants with the same value cannot both appear as cases in one switch. Most values
/// match their identifiers, but Game_Event_OnClick_Dissmision, Show_Anima_PlaySice and
/// WeChat_Login_ConnetctSerevr hold different text. Code must therefore refer to the constant and
/// never retype the string. The doc-commented keys are notifications passed inside the client.
/// </summary>
public class NotiConst
	{
    /// <summary>
    /// Each value repeats its own identifier unless noted, so a key printed in a log can be traced
    /// back by text search to the constant that raised it.
    /// </summary>
    public const string Init_Check_IP = "Init_Check_IP";
    public const string Init_Check_Update = "Init_Check_Update";

    //登录服务器消息
    public const string MDM_GP_LOGON_SUB_GP_LOGON_FINISH = "MDM_GP_LOGON_SUB_GP_LOGON_FINISH";
    /// <summary>
    /// Logon success and logon error arrive under separate keys, so a component that needs both
    /// must register both.
    /// </summary>
    public const string MDM_GP_LOGON_SUB_GP_LOGON_ERROR = "MDM_GP_LOGON_SUB_GP_LOGON_ERROR";

    //登录版本控制
    public const string MDM_GP_LOGIN_SUB_GP_VERSION_CONTROL = "MDM_GP_LOGIN_SUB_GP_VERSION_CONTROL";

    //游戏消息-用户信息
    public const string MDM_GR_USER_SUB_GR_USER_COME = "MDM_GR_USER_SUB_GR_USER_COME";
    /// <summary>
    /// A key's string is its whole identity in MessageEvent, so changing the text breaks every
    /// subscriber compiled against the old value.
    /// </summary>
    public const string MDM_GR_USER_SUB_GR_USER_STATUS = "MDM_GR_USER_SUB_GR_USER_STATUS";
    public const string MDM_GR_USER_SUB_GR_USER_SCORE = "MDM_GR_USER_SUB_GR_USER_SCORE";
    public const string MDM_GR_USER_SUB_GR_SIT_FAILED = "MDM_GR_USER_SUB_GR_SIT_FAILED";
    public const string MDM_GR_USER_SUB_GR_USER_RIGHT = "MDM_GR_USER_SUB_GR_USER_RIGHT";
    public const string MDM_GR_USER_SUB_GR_MEMBER_ORDER = "MDM_GR_USER_SUB_GR_MEMBER_ORDER";

    //游戏服务器连接消息
    public const string MDM_GR_LOGON_SUB_GR_LOGON_SUCCESS = "MDM_GR_LOGON_SUB_GR_LOGON_SUCCESS";
    /// <summary>
    /// The MDM_GP_ and MDM_GR_ logon keys are different strings, so listening to one never receives
    /// the other.
    /// </summary>
    public const string MDM_GR_LOGON_SUB_GR_LOGON_ERROR = "MDM_GR_LOGON_SUB_GR_LOGON_ERROR";
    public const string MDM_GR_LOGON_SUB_GR_LOGON_FINISH = "MDM_GR_LOGON_SUB_GR_LOGON_FINISH";
    public const string MDM_GR_LOGON_SUB_GR_DETECT_SOCKET = "MDM_GR_LOGON_SUB_GR_DETECT_SOCKET";

    //游戏消息-游戏配置
    public const string MDM_GR_INFO_SUB_GR_SERVER_INFO = "MDM_GR_INFO_SUB_GR_SERVER_INFO";
    /// <summary>
    /// The configuration keys in this group are independent strings, and the code shown puts no
    /// order on their arrival.
    /// </summary>
    public const string MDM_GR_INFO_SUB_GR_ORDER_INFO = "MDM_GR_INFO_SUB_GR_ORDER_INFO";
    public const string MDM_GR_INFO_SUB_GR_MEMBER_INFO = "MDM_GR_INFO_SUB_GR_MEMBER_INFO";
    public const string MDM_GR_INFO_SUB_GR_COLUMN_INFO = "MDM_GR_INFO_SUB_GR_COLUMN_INFO";
    public const string MDM_GR_INFO_SUB_GR_CONFIG_FINISH = "MDM_GR_INFO_SUB_GR_CONFIG_FINISH";

    //游戏消息-桌子/椅子命令
    public const string MDM_GR_STATUS_SUB_GR_TABLE_INFO = "MDM_GR_STATUS_SUB_GR_TABLE_INFO";
    /// <summary>
    /// Table status and table note are separate keys even though they share a group.
    /// </summary>
    public const string MDM_GR_STATUS_SUB_GR_TABLE_STATUS = "MDM_GR_STATUS_SUB_GR_TABLE_STATUS";
    public const string MDM_GR_STATUS_SUB_GR_TABLE_NOTE = "MDM_GR_STATUS_SUB_GR_TABLE_NOTE";

    /// <summary>
    /// These MDM_GF_FRAME_ keys are kept apart from the MDM_GF_GAME_ keys below, and the two sets
    /// do not overlap.
    /// </summary>
    public const string MDM_GF_FRAME_SUB_GF_SCENE = "MDM_GF_FRAME_SUB_GF_SCENE";
    public const string MDM_GF_FRAME_SUB_GF_OPTION = "MDM_GF_FRAME_SUB_GF_OPTION";

//-----游戏内部通知---- 
 public const string Game_User_Status = "Game_User_Status";
 /// <summary>
 /// A key used inside the client with no MDM_ prefix; which component raises it is decided by the
 /// code that sends it.
 /// </summary>
 public const string Game_User_Enter = "Game_User_Enter";
 public const string Game_Other_User_Entered = "Game_Other_User_Entered";
 /// <summary>
 /// The MDM_GF_GAME_SUB_S_ keys name server-side game sub-messages; the ones BaoFangManager handles
 /// carry a raw byte[] body.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_BANKER = "MDM_GF_GAME_SUB_S_BANKER";
 public const string MDM_GF_GAME_SUB_S_CARD_EXCHANGE_RESULT = "MDM_GF_GAME_SUB_S_CARD_EXCHANGE_RESULT";
 public const string MDM_GF_GAME_SUB_S_CARD_EXCHANGER = "MDM_GF_GAME_SUB_S_CARD_EXCHANGER";
 public const string MDM_GF_GAME_SUB_S_DING_RULE = "MDM_GF_GAME_SUB_S_DING_RULE";
 /// <summary>
 /// Game end and all-rounds end are separate keys, and BaoFangManager listens only to the
 /// all-rounds key.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_GAME_END = "MDM_GF_GAME_SUB_S_GAME_END";
 public const string MDM_GF_GAME_SUB_S_GAME_START = "MDM_GF_GAME_SUB_S_GAME_START";
 public const string MDM_GF_GAME_SUB_S_GAME_TYPE = "MDM_GF_GAME_SUB_S_GAME_TYPE";
 public const string MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG = "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG";
 public const string MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG_RESULT = "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG_RESULT";
 public const string MDM_GF_GAME_SUB_S_NOTIFY_USER_HU = "MDM_GF_GAME_SUB_S_NOTIFY_USER_HU";
 public const string MDM_GF_GAME_SUB_S_OPERATE_NOTIFY = "MDM_GF_GAME_SUB_S_OPERATE_NOTIFY";
 public const string MDM_GF_GAME_SUB_S_OPERATE_RESULT = "MDM_GF_GAME_SUB_S_OPERATE_RESULT";
 public const string MDM_GF_GAME_SUB_S_OUT_CARD = "MDM_GF_GAME_SUB_S_OUT_CARD";
 public const string MDM_GF_GAME_SUB_S_QUE_DING_HUAN_JIA = "MDM_GF_GAME_SUB_S_QUE_DING_HUAN_JIA";
 public const string MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN = "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN";
 public const string MDM_GF_GAME_SUB_S_SEND_CARD = "MDM_GF_GAME_SUB_S_SEND_CARD";
 public const string MDM_GF_GAME_SUB_S_TRUSTEE = "MDM_GF_GAME_SUB_S_TRUSTEE";
 /// <summary>
 /// Its byte[] body is decoded into CMD_S_AllGameRoundsEnd; BaoFangManager then shows the final
 /// panel and resets the shared round counters to 0 and 3.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END = "MDM_GF_GAME_SUB_S_ALL_GAME_ROUNDS_END";
 /// <summary>
 /// Its byte[] body is decoded into CMD_S_GameInfo, and its current and total rounds overwrite
 /// BaoFangManager's static counters.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_GAME_INFO = "MDM_GF_GAME_SUB_S_GAME_INFO";
 /// <summary>
 /// Its byte[] body carries the share server ID, which becomes the room ID and is saved under
 /// PlayerPrefs "RoomID".
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_SHARE_SERVER_ID = "MDM_GF_GAME_SUB_S_SHARE_SERVER_ID";
 /// <summary>
 /// A vote request opens at most one DismissionGame panel and closes any open IP warning first.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_APPLY_DISMISSION = "MDM_GF_GAME_SUB_S_APPLY_DISMISSION";
 /// <summary>
 /// Each reply updates the open vote panel for the replying chair and is dropped if no panel
 /// exists.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_APPLY_DISMISSION_REPLY = "MDM_GF_GAME_SUB_S_APPLY_DISMISSION_REPLY";
 /// <summary>
 /// Decoded into CMD_S_ApplyDissmissionGameResult; the handler in BaoFangManager takes no action on
 /// the result.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_APPLY_DISMISSION_RESULT = "MDM_GF_GAME_SUB_S_APPLY_DISMISSION_RESULT";
 public const string MDM_GF_GAME_SUB_S_RESEND_USER_CARD = "MDM_GF_GAME_SUB_S_RESEND_USER_CARD";
 /// <summary>
 /// Its byte[] body is decoded into CMD_S_PLAYER_IP, and seats with matching IPs trigger a single
 /// warning panel.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_SEND_USER_IPS = "MDM_GF_GAME_SUB_S_SEND_USER_IPS";
 /// <summary>
 /// BaoFangManager subscribes to this key but drops the payload unread.
 /// </summary>
 public const string MDM_GF_GAME_SUB_S_SEND_USER_SCORE = "MDM_GF_GAME_SUB_S_SEND_USER_SCORE";

 /// <summary>
 /// The three exit and ready keys are separate, so a confirmed exit must be raised as
 /// Game_Event_Exit_Click_Confirm, not Game_Event_Exit_Click.
 /// </summary>
 public const string Game_Event_Ready_Click = "Game_Event_Ready_Click";
 public const string Game_Event_Exit_Click = "Game_Event_Exit_Click";
 public const string Game_Event_Exit_Click_Confirm = "Game_Event_Exit_Click_Confirm";

 public const string Game_Event_ChangeTable_Click = "Game_Event_ChangeTable_Click";
 /// <summary>
 /// Clicking to change table and the change-table event itself use two keys, so each needs its own
 /// subscriber.
 /// </summary>
 public const string Game_Event_ChangeTable = "Game_Event_ChangeTable";
 public const string Game_Event_CowBtn_Hidden = "Game_Event_CowBtn_Hidden";

 /// <summary>
 /// Each phase timeout has its own key; a listener for one timeout does not receive the others.
 /// </summary>
 public const string Game_Event_Timeout_Ready = "Game_Event_Timeout_Ready";
 public const string Game_Event_Timeout_CallBank = "Game_Event_Timeout_CallBank";
 public const string Game_Event_Timeout_AddScore = "Game_Event_Timeout_AddScore";
//-----socket----
 public const string Socket_Event_OnConnect_Success = "Socket_Event_OnConnect_Success";
 /// <summary>
 /// Connect failure and connect error are separate keys, so handling both needs two registrations.
 /// </summary>
 public const string Socket_Event_OnConnect_Fail = "Socket_Event_OnConnect_Fail";
 public const string Socket_Event_Connect_Error = "Socket_Event_Connect_Error";

 /// <summary>
 /// One list-finished key is shared by every sender that uses it.
 /// </summary>
 public const string List_Event_List_Finish = "List_Event_List_Finish";

 /// <summary>
 /// A bank score return key; it sits in the MDM_GP_ family, not in the game family.
 /// </summary>
 public const string MDM_GP_BANK_SUB_GP_USER_SCORE_RETURN = "MDM_GP_BANK_SUB_GP_USER_SCORE_RETURN";

 //---- 房卡
 public const string Room_Event_CreateRoom = "Room_Event_CreateRoom";
 /// <summary>
 /// Creating a room and joining one are raised under separate keys.
 /// </summary>
 public const string Room_Event_JoinRoom = "Room_Event_JoinRoom";
 public const string Game_Event_Send_GameType = "Game_Event_Send_GameType";
 public const string Game_Event_Send_GetRound = "Game_Event_Send_GetRound";
 public const string Game_Event_Send_GetRoomID = "Game_Event_Send_GetRoomID";
 /// <summary>
 /// Game_Event_Send_Dismission and Game_Event_Send_DismissionAsk are distinct strings and are not
 /// interchangeable.
 /// </summary>
 public const string Game_Event_Send_Dismission = "Game_Event_Send_Dismission";
 public const string Game_Event_Send_DismissionAsk = "Game_Event_Send_DismissionAsk";
 public const string Game_Event_Send_UserOffline = "Game_Event_Send_UserOffline";

 /// <summary>
 /// The request key differs from the reply key below by the word Get, so a subscriber must register
 /// the reply key to receive the count.
 /// </summary>
 public const string Game_Event_Send_GetDiamond_Count = "Game_Event_Send_GetDiamond_Count";
 /// <summary>
 /// Unlike the server keys, its body is a CMD_GR_PlayerAttribute object; BaoFangManager casts
 /// dwAttrValue to int and stores it as the user's diamond count.
 /// </summary>
 public const string Game_Event_Send_Diamond_Count = "Game_Event_Send_Diamond_Count";

 /// <summary>
 /// Sending and getting a location are two keys, one for each direction.
 /// </summary>
 public const string Game_Event_Send_User_Location = "Game_Event_Send_User_Location";
 public const string Game_Event_Get_User_Location = "Game_Event_Get_User_Location";
    #region Common
    /// <summary>
    /// These common keys are not tied to any single game.
    /// </summary>
    public const string Common_Event_CheckLogin = "Common_Event_CheckLogin";
    public const string Common_Event_ExitGame = "Common_Event_ExitGame";
    public const string Common_Event_Standup = "Common_Event_Standup";
    public const string Common_Event_DownLoadFace_Finish = "Common_Event_DownLoadFace_Finish";
    /// <summary>
    /// The value keeps the identifier's exact capitalization, so matching it by string is
    /// case-sensitive.
    /// </summary>
    public const string Common_Event_Check_VerSion = "Common_Event_Check_VerSion"; 
    #endregion

    #region Button点击事件
    public const string Game_Event_OnClick_Ready = "Game_Event_OnClick_Ready";
    public const string Game_Event_OnClick_Invite = "Game_Event_OnClick_Invite";
    /// <summary>
    /// The value is spelled "Dissmission" while the identifier says "Dissmision", so a literal
    /// copied from the identifier will not match.
    /// </summary>
    public const string Game_Event_OnClick_Dissmision = "Game_Event_OnClick_Dissmission";
    /// <summary>
    /// The two exchange-three button keys differ only in their suffix and must stay distinct
    /// strings.
    /// </summary>
    public const string Game_Event_OnClick_Huan3OK = "Game_Event_OnClick_Huan3OK";
    public const string Game_Event_OnClick_Huan3ReChoose = "Game_Event_OnClick_Huan3ReChoose";
    #endregion

    #region Card
    /// <summary>
    /// 更新手上的牌
    /// </summary>
    public const string Game_Event_Card_Update_HandCard = "Game_Event_Card_Update_HandCard";
    /// <summary>
    /// 出牌
    /// </summary>
    public const string Game_Event_Card_OutCard = "Game_Event_Card_OutCard";
    /// <summary>
    /// 抓牌
    /// </summary>
    public const string Game_Event_Card_SendCard = "Game_Event_Card_SendCard";
    /// <summary>
    /// 牌的操作
    /// </summary>
    public const string Game_Event_Card_Operate = "Game_Event_Card_Operate";
    /// <summary>
    /// 移除刚刚出的牌
    /// </summary>
    public const string Game_Event_Card_Remove_OutCard = "Game_Event_Card_Remove_OutCard";
    /// <summary>
    /// 胡牌的结算
    /// </summary>
    public const string Game_Event_Card_HuCard = "Game_Event_Card_HuCard";
    /// <summary>
    /// 出牌
    /// </summary>
    public const string Game_Event_Card_OutCards = "Game_Event_Card_OutCards";
    /// <summary>
    /// 插帧收到抓牌
    /// </summary>
    public const string Game_Event_Card_On_SendCard = "Game_Event_Card_On_SendCard";
    /// <summary>
    /// 插帧收到手上的牌
    /// </summary>
    public const string Game_Event_Card_On_UpdateHandCard = "Game_Event_Card_On_UpdateHandCard";
    /// <summary>
    /// 重连清理
    /// </summary>
    public const string Game_Event_Card_ReConnect_Clear = "Game_Event_Card_ReConnect_Clear";


     
    /// <summary>
    /// 牌的结构体（自己）
    /// </summary>
    public const string Game_Event_Card_HandCard = "Game_Event_Card_HandCard";
    /// <summary>
    /// 牌的结构体（自己）
    /// </summary>
    public const string Game_Event_Card_HandCardData = "Game_Event_Card_HandCardData";

    #endregion

    #region 播放操作动画
    /// <summary>
    /// 抓牌动画
    /// </summary>
    public const string Game_Event_PlayBack_SendCard = "Game_Event_PlayBack_SendCard";
    /// <summary>
    /// 隐藏播放着处理
    /// </summary>
    public const string Game_Event_PlayBack_Clear = "Game_Event_PlayBack_Clear";
    #endregion
    #region SendMsg
    /// <summary>
    /// Sitting down and standing up are separate send keys, and neither is the same string as
    /// Common_Event_Standup.
    /// </summary>
    public const string Game_Event_Send_SitSuccess = "Game_Event_Send_SitSuccess";
    public const string Game_Event_Send_Standup = "Game_Event_Send_Standup";
    public const string Game_Event_Send_UserReady = "Game_Event_Send_UserReady";
    /// <summary>
    /// The exchange-three send key is a different string from the Game_Event_OnClick_Huan3 click
    /// keys.
    /// </summary>
    public const string Game_Event_Send_Huan3 = "Game_Event_Send_Huan3";
    /// <summary>
    /// Click events for playing a card and for an action button use two different keys.
    /// </summary>
    public const string Game_Event_OutCard_OnClick = "Game_Event_OutCard_OnClick";
    public const string Game_Event_Operate_OnClick = "Game_Event_Operate_OnClick";

    #endregion
    #region UI界面显示处理
    /// <summary>
    /// 出牌的选项
    /// </summary>
    public const string Game_Event_Show_TingList0 = "Game_Event_Show_TingList0";
    /// <summary>
    /// 听下去的牌
    /// </summary>
    public const string Game_Event_Show_TingList = "Game_Event_Show_TingList";
    /// <summary>
    /// 显示提示的
    /// </summary>
    public const string Game_Event_Show_Tip = "Game_Event_Show_Tip";
    /// <summary>
    /// 显示牌的操作按钮
    /// </summary>
    public const string Game_Event_Show_Operate_Notify = "Game_Event_Show_Operate_Notify";
    /// <summary>
    /// 显示换三张的按钮
    /// </summary>
    public const string Game_Event_Show_Huan3Button = "Game_Event_Show_Huan3Button";
    /// <summary>
    /// 显示聊天
    /// </summary>
    public const string Game_Event_Show_UserChat = "Game_Event_Show_UserChat";
    /// <summary>
    /// 显示表情
    /// </summary>
    public const string Game_Event_Show_UserEmotion = "Game_Event_Show_UserEmotion";
    
    /// <summary>
    /// This key has no doc comment, and its value repeats the identifier exactly.
    /// </summary>
    public const string Game_Event_Show_Operate_Move = "Game_Event_Show_Operate_Move";

    /// <summary>
    /// 更新桌子上的用户信息
    /// </summary>
    public const string Game_Event_Table_User = "Game_Event_Table_User";
	#endregion
    /// <summary>
    /// 清理场景
    /// </summary>
    public const string Game_Event_ClearScene = "Game_Event_ClearScene";
    /// <summary>
    /// A separate key from Game_Event_ClearScene, so raising one does not raise the other.
    /// </summary>
    public const string Game_Event_Clear_CurOutCard = "Game_Event_Clear_CurOutCard";
   
    /// <summary>
    /// 更新庄家位置
    /// </summary>
    public const string Game_Event_Set_Zhuang_User = "Game_Event_Set_Zhuang_User";
	/// <summary>
	/// 更新剩余牌的张数
	/// </summary>
    public const string Game_Event_Set_LeftCard_Count = "Game_Event_Set_LeftCard_Count";
    /// <summary>
    /// 更改用户状态
    /// </summary>
    public const string Game_Event_Set_TableUser = "Game_Event_Set_TableUser";
    /// <summary>
    /// 设置计时器
    /// </summary>
    public const string Game_Event_Set_Timer_Active = "Game_Event_Set_Timer_Active";
    /// <summary>
    /// 隐藏换三张按钮
    /// </summary>
    public const string Game_Event_Set_Hide_Huan3Btn = "Game_Event_Set_Hide_Huan3Btn";
    /// <summary>
    /// 设置换三张牌
    /// </summary>
    public const string Game_Event_Get_Exchange_Card = "Game_Event_Get_Exchange_Card";
    
    /// <summary>
    /// 计时器开始
    /// </summary>
    public const string Game_Event_Timer_Start = "Game_Event_Timer_Start";
    /// <summary>
    /// 计时器关闭
    /// </summary>
    public const string Game_Event_Timer_Stop = "Game_Event_Timer_Stop";
    /// <summary>
    /// The declaration is split over two lines, but the value is one string that matches its
    /// identifier exactly.
    /// </summary>
    public const string Game_Event_USER_OGGLINE_INFO_ACK =
                    "Game_Event_USER_OGGLINE_INFO_ACK";
    /// <summary>
    /// 设置用户剩余张数
    /// </summary>
    public const string Game_Event_ReConnect_Sice_Count = "Game_Event_ReConnect_Sice_Count";
    /// <summary>
    /// 获取交换牌数据
    /// </summary>
    public const string Game_Event_ReConnect_Get_Huan_Card = "Game_Event_ReConnect_Get_Huan_Card";
    /// <summary>
    /// 确定换牌结果
    /// </summary>
    public const string Game_Event_ReConnect_Que_Ding_Huan_Jia = "Game_Event_ReConnect_Que_Ding_Huan_Jia";


    #region 动画的显示
    /// <summary>
    /// 显示游戏结束面板
    /// </summary>
    public const string Show_Panel_GameEnd = "Show_Panel_GameEnd";
    /// <summary>
    /// 显示摇骰子的动画
    /// </summary>
    public const string Show_Anima_PlaySice = "Show_Anima_Sice";
    /// <summary>
    /// 显示骰子动画
    /// </summary>
    public const string Show_Anima_SiceCount = "Show_Anima_SiceCount";
    /// <summary>
    /// 显示换三张的动画
    /// </summary>
    public const string Show_Anima_Huan3 = "Show_Anima_Huan3";
    /// <summary>
    /// 显示换三张的结果动画
    /// </summary>
    public const string Show_Anima_Huan3Result = "Show_Anima_Huan3Result";
    /// <summary>
    /// 显示确定换张的动画
    /// </summary>
    public const string Show_Anima_QueDingHuanJia = "Show_Anima_QueDingHuanJia";
    /// <summary>
    /// 显示明杠或碰动画
    /// </summary>
    public const string Show_Anima_Operate = "Show_Anima_Operate";
    /// <summary>
    /// 显示胡牌动画
    /// </summary>
    public const string Show_Anima_Hu = "Show_Anima_Hu";
    /// <summary>
    /// 显示花猪的动画
    /// </summary>
    public const string Show_Anima_HuaZhu = "Show_Anima_HuaZhu";

    /// <summary>
    /// 头像动画
    /// </summary>
    public const string Show_Anima_Head = "Show_Anima_Head";
    #endregion
    /// <summary>
    /// 显示剩余牌的张数
    /// </summary>
    public const string Show_Left_Card_Count = "Show_Left_Card_Count";
    /// <summary>
    /// 游戏中聊天数据
    /// </summary>
    public const string Game_Chat_Number = "Game_Chat_Number";
    /// <summary>
    /// 游戏提示item数据
    /// </summary>
    public const string Game_Out_Card_Tip = "Game_Out_Card_Tip";
    /// <summary>
    /// 发起聊天
    /// </summary>
    public const string Send_Game_Chat = "Send_Game_Chat";

    /// <summary>
    /// 用户切到后台
    /// </summary>
    public const string Show_User_Left_Mask = "Show_User_Left_Mask";

    /// <summary>
    /// 用户回到游戏
    /// </summary>
    public const string Show_User_Back_Mask = "Show_User_Back_Mask";
    /// <summary>
    /// 用户第一次回台
    /// </summary>

    public const string First_Login_Show_Sys = "First_Login_Show_Sys";
    /// <summary>
    /// 微信登录后用户信息加工 回连连接大厅服务器
    /// </summary>
    public const string WeChat_Login_ConnetctSerevr = "Android_IOS_Connetct_LoginSerevr";

    /// <summary>
    /// 播放回放的动画
    /// </summary>
    public const string Show_PlayBack_Anima_Huan3 = "Show_PlayBack_Anima_Huan3";
    /// <summary>
    /// 回放角色UI清理
    /// </summary>
    public const string Show_PlayBack_Hide_GameUI = "Show_PlayBack_Hide_GameUI";
    #region 回放的动画
    /// <summary>
    /// 显示换三张的动画
    /// </summary>
    public const string Show_PlayBack_Play_Anima_Huan3 = "Show_PlayBack_Play_Anima_Huan3";
    /// <summary>
    /// 显示换三张的动画
    /// </summary>
    public const string Show_PlayBack_Delete_Anima_Huan3 = "Show_PlayBack_Delete_Anima_Huan3";
    #endregion
    /// <summary>
    /// 更新版本
    /// </summary>
    public const string Notice_UpdataVersion = "Notice_UpdataVersion";
    /// <summary>
    /// 解散游戏面板显示
    /// </summary>
    public const string Dismission_Panel_Visible_True = "Dismission_Panel_Visible_True";
    /// <summary>
    /// 定缺骰子动画
    /// </summary>
    public const string QueDingHuanPaiSiceCount = "QueDingHuanPaiSiceCount";

    /// <summary>
    /// 打开全局结算面板
    /// </summary>
    public const string Show_All_Game_Round_Panel = "Show_All_Game_Round_Panel";
}
