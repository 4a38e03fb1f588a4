/*
 * Holds the platform protocol's command and record-tag numbers, plus static handlers that turn
 * reply packets into client state. Each OnMain* method receives one main command's packets and
 * switches on cmdCommand.wSubCmdID, so a sub-command number only has meaning together with its
 * main command. Handlers decode payloads with StructBase types, write results into the shared
 * DataManager.Instance singleton, and notify other code through string-keyed MessageEvent
 * messages. Logon success is the one reply with a variable tail: a fixed struct followed by
 * tagDataDescribe-framed records, which the handler walks until the bytes run out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using OGDF.NET;

/// <summary>
/// Static-only holder; the constants are main command (MDM_*), sub-command (SUB_*), result (ERC_*)
/// and record tag (DTP_*) numbers.
/// </summary>
class CmdPlatform
{
    #region ********************general protocol


    /* 大厅版本 */
    public const int VER_PLAZA_LOW = 11;
    /* 大厅版本 */
    public const int VER_PLAZA_HIGH = 6;
    /* 大厅版本 */
    public const int VER_PLAZA_FRAME = 393227;

    /// <summary>
    /// Logon result codes; 0x00 is success and the nonzero codes distinguish why an account logon
    /// failed.
    /// </summary>
    public const int ERC_GP_LOGON_SUCCESS = 0x00;		  //登录成功
    public const int ERC_GP_ACCOUNTS_NOT_EXIST = 0x01;//游戏帐号不存在
    public const int ERC_GP_LONG_NULLITY = 0x02;      //游戏帐号不能为空
    public const int ERC_GP_PASSWORD_ERCOR = 0x03;    //密码不正确


    //********银行命令

    public const int MDM_GP_BANK = 110;	//	银行命令	
    /// <summary>
    /// Sub-commands of MDM_GP_BANK. The numbers overlap with other groups, for example 142 here and
    /// SUB_GP_UPLOAD_FACE_RESULT under MDM_GP_USER; this works because each main command is
    /// dispatched to its own handler switch.
    /// </summary>
    public const int SUB_GP_USER_SCORE_REQ = 140;	//	银行命令S-C	
    public const int SUB_GP_USER_SCORE_RETURN = 141;	//	银行命令S-C	
    public const int SUM_GP_BANK_OPERATE_REQ = 450;	//	银行命令C-S	
    public const int SUM_GP_BANK_OPERATE_RESURT = 460;	//	银行命令S-C	
    /// <summary>
    /// Sent by SendRequestUserInfo under MDM_GP_BANK with a CMD_Diamond_Req payload.
    /// </summary>
    public const int SUB_GP_USER_DIAMOND_REQ = 142;	//	钻石命令S-C	

    //金币领取命令
    public const int MDM_GP_LOWPRO = 120;
    /// <summary>
    /// Requests and replies alternate: 2 and 4 are the replies OnMainLowPro switches on.
    /// </summary>
    public const int SUB_GP_LOWPRO_GET = 1;
    public const int SUB_GP_LOWPRO_RETURN = 2;
    public const int SUB_GP_LOWPRO_INFO_REQ = 3;
    public const int SUB_GP_LOWPRO_INFO_RETURN = 4;
    

    //登陆信息

    public const int MDM_GP_LOGON = 101;						//广场登录
    /// <summary>
    /// SendLoginCmd uses SUB_GP_LOGON_ACCOUNTS; its value equals MDM_GP_LOGON, but the two are
    /// passed to SendData as separate arguments.
    /// </summary>
    public const int SUB_GP_LOGON_ACCOUNTS = 101;						//帐号登录
    public const int SUB_GP_LOGON_USERID = 102;						//I D 登录
    public const int SUB_GP_REGISTER_ACCOUNTS = 103;						//注册用户
    public const int SUB_GP_UPLOAD_CUSTOM_FACE = 104;						//上传头像
    public const int SUB_GP_LOGON_FORUMID = 105;						//论坛登录
    public const int SUB_GP_MODIFY_LOGON_PWD = 106;						//修改签名

    /// <summary>
    /// OnMainLogon decodes these: 110 carries CMD_GP_LogonSuccess plus tagged records, and 111
    /// carries a CMD_GP_LogonError.
    /// </summary>
    public const int SUB_GP_LOGON_SUCCESS = 110;						//登录成功
    public const int SUB_GP_LOGON_ERROR = 111;						//登录失败

    /// <summary>
    /// 112 is relayed as the MDM_GP_LOGON_SUB_GP_LOGON_FINISH event, and 114 carries a mail group
    /// that is split into single messages.
    /// </summary>
    public const int SUB_GP_LOGON_FINISH = 112;
    public const int SUB_GP_MODIFY_RESULT = 113;						//修改签名
    public const int SUB_GP_MAIL_MESSAGE = 114;						//邮件
    public const int SUB_GP_MAIL_OPERATE = 115;						//领取操作(删除和领取)

    /// <summary>
    /// Values 120–122 coincide with SUB_GP_LIST_TYPE through SUB_GP_LIST_STATION, but they belong
    /// to the MDM_GP_LOGON group.
    /// </summary>
    public const int SUB_GP_SIGN_STATUS = 120;
    public const int SUB_GP_SIGN_REQUEST = 121;
    public const int SUB_GP_SIGN_RETURN = 122;

    public const int SUB_GP_NEWSIGN_STATUS = 125;
    public const int SUB_GP_NEWSIGN_REQUEST = 126;
    public const int SUB_GP_NEWSIGN_RETURN = 127;
    
    // 范围命令 SUB_GP_LIST_KIND
    public const int MDM_GP_SERVER_LIST = 102;

    //列表数据
    public const int SUB_GP_LIST_TYPE = 120;						//种类列表
    /// <summary>
    /// Each list reply is a run of fixed-size records parsed in OnMainServerList;
    /// SUB_GP_LIST_SERVER is also the request sub-command in SendRequestGamelist.
    /// </summary>
    public const int SUB_GP_LIST_KIND = 121;						//类型列表
    public const int SUB_GP_LIST_STATION = 122;						//站点列表
    public const int SUB_GP_LIST_SERVER = 123;						//房间列表
    public const int SUB_GP_LIST_FINISH = 124;						//发送完成
    /// <summary>
    /// Unlike the others in this group, 125 carries a single CMD_GP_ListConfig rather than repeated
    /// records.
    /// </summary>
    public const int SUB_GP_LIST_CONFIG = 125;						//列表配置

    //系统命令

    public const int MDM_GP_SYSTEM = 103;						//系统命令
    public const int SUB_GP_VERSION = 130;						//版本消息
    public const int SUB_SP_SYSTEM_MSG = 131;						//系统消息


    //用户头像命令
    public const int MDM_GP_USER = 104;						//用户服务
    /// <summary>
    /// User-service sub-commands under MDM_GP_USER; OnMainUser also accepts
    /// CmdBaofang.SUB_GP_USER_OGGLINE_INFO_ACK in this group.
    /// </summary>
    public const int SUB_GP_USER_UPLOAD_FACE = 140;						//上传头像
    public const int SUB_GP_USER_DOWNLOAD_FACE = 141;						//下载头像
    public const int SUB_GP_UPLOAD_FACE_RESULT = 142;						//上传结果
    public const int SUB_GP_DELETE_FACE_RESULT = 143;						//删除结果
    public const int SUB_GP_CUSTOM_FACE_DELETE = 144;						//删除头像
    public const int SUB_GP_MODIFY_INDIVIDUAL = 145;						//资料修改
    public const int SUB_GP_MODIFY_INDIVIDUAL_RESULT = 146;						//资料修改


    //系统命令
    public const int MDM_GP_UPDATE = 105;						//系统命令
    /// <summary>
    /// SendCheckUpdate sends 154 with a CMD_GP_CheckUpdate; the 155 reply carries the
    /// CMD_GP_Version that OnCheckUpdate forwards.
    /// </summary>
    public const int SUB_GP_CHECK_UPDATE_REQ = 154;						//请求更新
    public const int SUB_GP_CHECK_UPDATE_ASK = 155;						//询问更新

    //彩票
    public const int SUB_GP_EXCHANGELOTTERY = 109;

    //数值定义

    public const int DTP_NULL = 0;			//位置标识
    public const int SUB_GP_GLOBAL_MESSAGE_REQUEST = 131;						//喇叭喊话
    public const int SUB_GP_GLOBAL_MESSAGE_RETURN = 132;

    //***************定义数据宏


    public const int DTP_USER_ID = 1;			//用户信息
    /// <summary>
    /// Tags carried in tagDataDescribe.wDataDescribe, grouped by range: 1–13 account values,
    /// 100–110 room and seat state, 200–215 game statistics, 300–305 group and relation values, and
    /// 1000 and up client-side values.
    /// </summary>
    public const int DTP_GAME_ID = 2;			//用户信息
    public const int DTP_USER_ACCOUNTS = 3;			//账号昵称
    public const int DTP_USER_PASS = 4;			//密码
    public const int DTP_USER_GENDER = 5;			//用户性别
    public const int DTP_USER_FACE = 6;			//用户头像
    public const int DTP_USER_RIGHT = 7;			//用户权限
    public const int DTP_MASTER_RIGHT = 8;			//管理权限
    public const int DTP_UNDER_WRITE = 9;			//个性签名
    public const int DTP_LOVE_LINESS = 10;			//魅力数值
    public const int DTP_INSURE_PASS = 11;			//银行密码

    /// <summary>
    /// OnMainLogon stores 12 and also copies it into UserData.username.
    /// </summary>
    public const int DTP_USER_REGACCOUNTS = 12;			// 注册账号
    public const int DTP_USER_FACE_URL = 13;			// 头像URL

    public const int DTP_USER_STATUS = 100;			//桌子状态
    public const int DTP_USER_TABLE = 101;			//桌子位置
    public const int DTP_USER_CHAIR = 102;			//椅子位置
    public const int DTP_USER_PING = 103;			//用户延时
    public const int DTP_USER_INDEX = 104;			//用户索引
    public const int DTP_USER_ROUND = 105;			//用户轮数
    public const int DTP_LOOK_ON_USER = 106;			//旁观用户
    public const int DTP_MEMBER_ORDER = 107;			//会员等级
    public const int DTP_USER_RELATION = 108;			//关系信息
    public const int DTP_GAME_STATUS = 109;           //游戏状态
    public const int DTP_MASTER_ORDER = 110;			//管理等级

    public const int DTP_USER_WIN = 200;			//胜利局数
    public const int DTP_USER_LOST = 201;			//失败局数
    public const int DTP_USER_DRAW = 202;			//和局局数
    public const int DTP_USER_FLEE = 203;			//断线局数
    public const int DTP_WIN_RATE = 204;			//胜利比例
    public const int DTP_LOST_RATE = 205;			//失败比例
    public const int DTP_DRAW_RATE = 206;			//和局比例
    public const int DTP_FLEE_RATE = 207;			//断线比例
    public const int DTP_USER_TAX = 208;			//总计服务
    public const int DTP_INSURE_SCORE = 209;			//银行金币
    public const int DTP_GAME_GOLD = 210;
    public const int DTP_USER_SCORE = 211;			//用户积分
    public const int DTP_USER_PLAY_COUNT = 212;			//用户局数
    public const int DTP_USER_EXPERIENCE = 213;			//用户经验
    public const int DTP_GAME_LEVEL = 214;			//游戏等级
    public const int DTP_COMMUNITY_LEVEL = 215;			//社区等级

    public const int DTP_USER_GROUP_ID = 300;			//社团索引
    public const int DTP_USER_GROUP_NAME = 301;			//社团名字
    public const int DTP_USER_NOTE = 302;			//用户附注
    public const int DTP_USER_DESCRIBE = 303;			//个人描述
    public const int DTP_USER_COMPANION = 304;			//用户关系
    public const int DTP_USER_TEL = 305;						//保险柜密码

    /// <summary>
    /// 1004 frames the channel byte appended by CMD_GP_LogonByAccounts.ToArray.
    /// </summary>
    public const int DTP_COMPUTER_ID = 1000;			//机器标识
    public const int DTP_STATION_PAGE = 1001;			//游戏主页
    public const int DTP_OPTION_BUFFER = 1002;			//功能选项
    public const int DTP_SOURCE_IP = 1003;			//五点IP地址
    public const int DTP_CHANNEL_ID = 1004;

    #endregion


    #region msg
    public const int MAX_MAIL_MSG = 30;            //消息长度
    #endregion



    //登陆处理
    public static void OnMainLogon(CmdCommand cmdCommand, byte[] data)
    {
        // Unknown sub-commands fall through the switch with no effect.
        switch (cmdCommand.wSubCmdID)
        {
            case SUB_GP_LOGON_SUCCESS://登录成功
                {
                    // The payload goes through CmdStruct.PolishingStruct with the fixed size
                    // before Init, and the returned array is reused below for the tagged tail.
                    data = CmdStruct.PolishingStruct(data, CMD_GP_LogonSuccess.Size);
                    CMD_GP_LogonSuccess cmdLogonSuccess = new CMD_GP_LogonSuccess();
                    cmdLogonSuccess.Init(data);

                    // Each of the 33 token bytes is cast to one char, so the string is always 33
                    // characters, including any trailing zero bytes; a byte above 0x7F becomes the
                    // matching Latin-1 code point rather than decoded text.
                    string token = string.Empty;
                    for (int i = 0; i < 33; ++i)
                    {
                        token += (char)cmdLogonSuccess.szToken[i];
                    }

                    // UserData is the shared instance, so each logon success overwrites the values
                    // stored by an earlier one.
                    UserData userData = DataManager.Instance.UserData;
                    userData.token = token;

                    userData.faceID = cmdLogonSuccess.wFaceID;
                    // cbGender 0 maps to GENDER_FEMALE; every other value, for example 1 or 2,
                    // maps to GENDER_MANKIND.
                    userData.gender = cmdLogonSuccess.cbGender == 0 ? GameGender.GENDER_FEMALE : GameGender.GENDER_MANKIND;
                    userData.member = cmdLogonSuccess.cbMember;
                    userData.userID = cmdLogonSuccess.dwUserID;
                    userData.gameID = cmdLogonSuccess.dwGameID;
                    userData.experience = cmdLogonSuccess.dwExperience;
                    userData.loveliness = cmdLogonSuccess.lLoveliness;
                    userData.userClassLevel = cmdLogonSuccess.cUserClassLevel;
                    userData.ticketCount = cmdLogonSuccess.nTicketCount;
                    // Names differ between the struct and UserData here: gameGold takes
                    // lGamePoint, tourist takes cbAccountType, and realname takes cbCertiStatus.
                    userData.gameGold = cmdLogonSuccess.lGamePoint;
                    userData.tourist = cmdLogonSuccess.cbAccountType;
                    userData.realname = cmdLogonSuccess.cbCertiStatus;
                    userData.gameScore = cmdLogonSuccess.lGameScore;
                    userData.winCount = cmdLogonSuccess.lWinCount;
                    userData.lostCount = cmdLogonSuccess.lLostCount;
                    userData.drawcount = cmdLogonSuccess.lDrawCount;
                    userData.fleeCount = cmdLogonSuccess.lFleeCount;

                    // The tagged tail begins right after the 119 fixed bytes. For example, a
                    // header with wDataSize 5 and tag DTP_USER_ACCOUNTS (3) sets dtp_user_accounts
                    // from the next 5 bytes, and the pass then consumes 4 + 5 = 9 bytes.
                    var dataList = new List<byte>(data);
                    dataList.RemoveRange(0, CMD_GP_LogonSuccess.Size);
                    // Fewer than 4 remaining bytes ends the walk, because no complete header is
                    // left.
                    while (dataList.Count >= tagDataDescribe.Size)
                    {

                        var dataDescribe = new tagDataDescribe();
                        // Init receives all remaining bytes but reads only the two header words
                        // from the front.
                        dataDescribe.Init(dataList.ToArray());

                        // A header whose declared payload runs past the end stops the walk, and
                        // the rest is left unread.
                        if (tagDataDescribe.Size + dataDescribe.wDataSize > dataList.Count)
                            break;

                        var dataBuffer = new byte[dataDescribe.wDataSize];
                        // The payload starts at offset 4, just past the header, within the current
                        // remaining bytes.
                        Memory.CopyMemory(dataList.ToArray(), tagDataDescribe.Size,
                            dataBuffer, 0, dataDescribe.wDataSize);



                        // Only the listed tags are stored. Any other tag, including DTP_SOURCE_IP,
                        // is still removed at the end of the pass, so the next header stays
                        // aligned.
                        switch (dataDescribe.wDataDescribe)
                        {
                            case DTP_USER_ACCOUNTS:			//用户昵称
                                {
                                    userData.dtp_user_accounts = Utility.GetPlatfromEncodingString(dataBuffer);
                                    break;
                                }
                            case DTP_USER_PASS:				//用户密码
                                {
                                    userData.dtp_user_pass = Utility.GetPlatfromEncodingString(dataBuffer);
                                    break;
                                }
                            case DTP_INSURE_PASS:			//银行密码
                                {
                                    userData.dtp_insure_pass = Utility.GetPlatfromEncodingString(dataBuffer);
                                    break;
                                }
                            case DTP_UNDER_WRITE:			//个性签名
                                {
                                    userData.dtp_under_write = Utility.GetPlatfromEncodingString(dataBuffer);
                                    break;
                                }
                            case DTP_USER_GROUP_NAME:		//社团名字
                                {
                                    userData.dtp_user_group_name = Utility.GetPlatfromEncodingString(dataBuffer);
                                    break;
                                }
                            case DTP_USER_TEL:				//保险柜密码
                                {
                                    userData.dtp_user_tel = Utility.GetPlatfromEncodingString(dataBuffer);
                                    break;
                                }
                            case DTP_STATION_PAGE:			//游戏主页
                                {
                                    userData.dtp_station_page = Utility.GetPlatfromEncodingString(dataBuffer);
                                    break;
                                }
                            case DTP_USER_REGACCOUNTS:			// 注册账号
                                {
                                    userData.dtp_regist_acounts = Utility.GetPlatfromEncodingString(dataBuffer);
                                    userData.username = userData.dtp_regist_acounts;
                                    break;
                                }
                            case DTP_SOURCE_IP:				//五点IP地址
                                {
                                    break;
                                }
                            case DTP_USER_RIGHT:			//用户权限
                                {
                                    // Payloads shorter than 4 bytes leave UserRight unchanged;
                                    // BitConverter reads in the machine's byte order.
                                    if (dataBuffer.Length >= sizeof(int))
                                        DataManager.Instance.UserData.UserRight = BitConverter.ToInt32(dataBuffer, 0);
                                    break;
                                }
                            case DTP_INSURE_SCORE:			//银行金币
                                {
                                    // At least 8 bytes are needed for the Int64; otherwise
                                    // BankGold keeps its previous value.
                                    if (dataBuffer.Length >= sizeof(long))
                                        DataManager.Instance.UserData.BankGold = BitConverter.ToInt64(dataBuffer, 0);
                                    break;
                                }
                            case DTP_USER_FACE_URL:			//头像URL 
                                {
                                    DataManager.Instance.UserData.FaceUrl = Utility.GetPlatfromEncodingString(dataBuffer);
                                    Debug.Log("登录头像URL：" + Utility.GetPlatfromEncodingString(dataBuffer));
                                    break;
                                }
                            default:
                                break;
                        }

                        // Header and payload are removed together; a wDataSize of 0 still advances
                        // by 4 bytes, so every pass makes progress.
                        dataList.RemoveRange(0, tagDataDescribe.Size + dataDescribe.wDataSize);
                    }


                    break;
                }
            case SUB_GP_LOGON_ERROR:		//登录失败
                {
                    // Any exception while decoding is logged through Log.Debug and not propagated;
                    // in that case no error event is sent.
                    try
                    {
                        data = CmdStruct.PolishingStruct(data, CMD_GP_LogonError.Size);
                        CMD_GP_LogonError cmdLogonError = new CMD_GP_LogonError();
                        cmdLogonError.Init(data);

                        // The 128 description bytes are converted with the platform text encoding
                        // and published as the payload of MDM_GP_LOGON_SUB_GP_LOGON_ERROR.
                        var error = Utility.GetPlatfromEncodingString(cmdLogonError.szErrorDescribe);
                            
                        MessageEvent.Instance.SendMessage("MDM_GP_LOGON_SUB_GP_LOGON_ERROR", error);

                    }
                    catch (Exception e)
                    {
                        Log.Debug(e.Message);
                    }

                  
                    break;
                }
            case SUB_GP_LOGON_ACCOUNTS:				//帐号登录
                {
                    break;
                }

            case SUB_GP_LOGON_FINISH:				//登录完成
                {
                    MessageEvent.Instance.SendMessage("MDM_GP_LOGON_SUB_GP_LOGON_FINISH", null);
                    break;
                }
            case SUB_GP_LOGON_USERID:			//I D登录
                {
                    break;
                }

            case SUB_GP_NEWSIGN_STATUS:					//签到视图
                {
                    break;
                }
            case SUB_GP_NEWSIGN_RETURN:					//签到视图
                {
                    break;
                }
            case SUB_GP_MAIL_MESSAGE:					//邮件消息
                {
                    // The group carries a count (num) and a byte buffer (msg) of back-to-back
                    // CMD_Mail_Message records.
                    data = CmdStruct.PolishingStruct(data, CMD_Mail_MessageGroup.Size);
                    CMD_Mail_MessageGroup mail = new CMD_Mail_MessageGroup();
                    mail.Init(data);
                    List<byte> messageByte = new List<byte>(mail.msg);

                    // Runs at most num times, since i counts from 1 to num, and stops sooner once
                    // fewer than one record's bytes remain; with num 3 but only two records in
                    // msg, it stores two.
                    for (int i = 1; i <= mail.num && messageByte.Count >= CMD_Mail_Message.Size; i++)
                    {
                        CMD_Mail_Message message = new CMD_Mail_Message();
                        message.Init(messageByte.ToArray());


                        // Messages reach MailData.SetMail in buffer order.
                        DataManager.Instance.MailData.SetMail(message);

                        messageByte.RemoveRange(0, CMD_Mail_Message.Size);
                    }
                }
                break;

            case SUB_GP_MAIL_OPERATE:					//领取操作(删除和领取)
                {
                    break;
                }
            case SUB_GP_MODIFY_RESULT://密码修改结果
                {
                    break;
                }
            case SUB_GP_GLOBAL_MESSAGE_RETURN:
                {
                    break;
                }
        }
    }

    public static void OnMainServerList(CmdCommand cmdCommand, byte[] data)
    {
        // Kind, station and type records are merged into existing dictionaries, while server
        // records replace the whole server map.
        switch (cmdCommand.wSubCmdID)
        {
            case SUB_GP_LIST_CONFIG:
                {
                    // The config payload goes to Init without the PolishingStruct step used for
                    // logon replies, and the new object replaces DataManager.Instance.ListConfig
                    // outright.
                    CMD_GP_ListConfig config = new CMD_GP_ListConfig();
                    config.Init(data);
                    DataManager.Instance.ListConfig = config;
                    break;
                }
            case SUB_GP_LIST_FINISH:
                {
                    // The finish packet's payload is ignored; only the List_Event_List_Finish
                    // event is raised.
                    MessageEvent.Instance.SendMessage("List_Event_List_Finish", null);
                    break;
                }
            case SUB_GP_LIST_KIND:		//种类列表
                {
                    // Treats the payload as consecutive 210-byte tagGameKind records; RemoveRange
                    // throws if a trailing piece shorter than one record remains.
                    var dataList = new List<byte>(data);

                    while (dataList.Count > 0)
                    {
                        var gameKind = new tagGameKind();
                        gameKind.Init(dataList.ToArray());

                        // Upsert by wKindID, so the newest record for an ID wins, including a
                        // later record in the same packet.
                        if (DataManager.Instance.listGameKind.ContainsKey(gameKind.wKindID))
                            DataManager.Instance.listGameKind[gameKind.wKindID] = gameKind;
                        else
                            DataManager.Instance.listGameKind.Add(gameKind.wKindID, gameKind);

                        dataList.RemoveRange(0, tagGameKind.Size);
                    }

                    break;
                }
            case SUB_GP_LIST_SERVER:	//房间列表
                {
                    var dataList = new List<byte>(data);

                    Dictionary<int, List<tagGameServer>> listGameServer = DataManager.Instance.listGameServer;
                    // The map is cleared before parsing, so it holds only the servers from this
                    // packet; servers from an earlier SUB_GP_LIST_SERVER packet are dropped.
                    listGameServer.Clear();

                    while (dataList.Count > 0)
                    {
                        var gameServer = new tagGameServer();
                        gameServer.Init(dataList.ToArray());

                        // Servers are grouped into per-kind lists in arrival order, with no
                        // de-duplication by wServerID.
                        if (listGameServer.ContainsKey(gameServer.wKindID))
                        {
                            listGameServer[gameServer.wKindID].Add(gameServer);
                        }
                        else
                        {
                            listGameServer.Add(gameServer.wKindID, new List<tagGameServer>() { gameServer });
                        }
                        Log.Debug("****************************************************************************************");
                        // dwServerAddr is cast to int for Utility.Int2IP; these log lines change
                        // no state.
                        Log.Debug("======================gameServer.dwServerAddr======================:" + Utility.Int2IP((int)gameServer.dwServerAddr));
                        Log.Debug("======================gameServer.wServerPort======================:" + gameServer.wServerPort);
                        Log.Debug("======================gameServer.wKindID============:" + gameServer.wKindID);
                        Log.Debug("======================gameServer.cbRoomLev============:" + gameServer.cbRoomLev);
                        Log.Debug("======================gameServer.wServerType============:" + gameServer.wServerType);
                        Log.Debug("======================gameServer.szServerName============:" + Utility.GetPlatfromEncodingString(gameServer.szServerName));
                        Log.Debug("======================gameServer.wServerID============:" + gameServer.wServerID);
                        Log.Debug("======================gameServer.wStationID============:" + gameServer.wStationID);

                        Log.Debug("****************************************************************************************");
                        // Advances by one tagGameServer.Size record per pass, in the same way as
                        // the other list cases.
                        dataList.RemoveRange(0, tagGameServer.Size);
                    }

                    break;
                }

            case SUB_GP_LIST_STATION:	//站点信息
                {
                    var dataList = new List<byte>(data);

                    // The same upsert pattern, keyed by wStationID, using 40-byte records.
                    while (dataList.Count > 0)
                    {
                        var gameStation = new tagGameStation();
                        gameStation.Init(dataList.ToArray());

                        if (DataManager.Instance.listGameStation.ContainsKey(gameStation.wStationID))
                            DataManager.Instance.listGameStation[gameStation.wStationID] = gameStation;
                        else
                            DataManager.Instance.listGameStation.Add(gameStation.wStationID, gameStation);

                        dataList.RemoveRange(0, tagGameStation.Size);
                    }

                    break;
                }
            case SUB_GP_LIST_TYPE:			//类型列表
                {
                    var dataList = new List<byte>(data);

                    // The same upsert pattern, keyed by wTypeID, using 36-byte records.
                    while (dataList.Count > 0)
                    {
                        var gameType = new tagGameType();
                        gameType.Init(dataList.ToArray());

                        if (DataManager.Instance.listGameType.ContainsKey(gameType.wTypeID))
                            DataManager.Instance.listGameType[gameType.wTypeID] = gameType;
                        else
                            DataManager.Instance.listGameType.Add(gameType.wTypeID, gameType);
                        Log.Debug("================gameType.szTypeName============" + Utility.GetPlatfromEncodingString(gameType.szTypeName));
                        Log.Debug("================gameType.wSortID============" + gameType.wSortID);
                        Log.Debug("================gameType.wTypeID============" + gameType.wTypeID);
                        dataList.RemoveRange(0, tagGameType.Size);
                    }

                    break;
                }
            default:
                break;
        }
    }

    //系统消息
    public static void OnMainSystem(CmdCommand cmdCommand, byte[] data)
    {
        switch (cmdCommand.wSubCmdID)
        {
            case SUB_GP_VERSION:				//系统消息
                {
                    break;
                }
        }
    }

    //系统消息
    public static void OnCheckUpdate(CmdCommand cmdCommand, byte[] data)
    {
        // Only sub-command 155 is handled; the decoded CMD_GP_Version object itself, not the raw
        // bytes, is the event payload.
        switch (cmdCommand.wSubCmdID)
        {
            case SUB_GP_CHECK_UPDATE_ASK:				//系统消息
                {
                        CMD_GP_Version cmd = new CMD_GP_Version();
                        // The raw payload is given to Init without the PolishingStruct step used
                        // for logon replies.
                        cmd.Init(data);
                        Debug.Log("发送更新消息了");
                        MessageEvent.Instance.SendMessage("MDM_GP_LOGIN_SUB_GP_VERSION_CONTROL", cmd);

                    break;
                }
        }
    }

    //用户服务
    public static void OnMainUser(CmdCommand cmdCommand, byte[] data)
    {
        // Only the offline-user info acknowledgement produces an event; the other listed
        // sub-commands just break.
        switch (cmdCommand.wSubCmdID)
        {
            case SUB_GP_MODIFY_INDIVIDUAL_RESULT: //修改个人信息
                break;
            case SUB_GP_USER_DOWNLOAD_FACE://下载头像
                break;
            case SUB_GP_UPLOAD_FACE_RESULT://修改头像结果
                break;
            case SUB_GP_DELETE_FACE_RESULT://删除头像结果
                break;
            // Answers the request that SendUserOffline sends and forwards the raw bytes without
            // decoding.
            case CmdBaofang.SUB_GP_USER_OGGLINE_INFO_ACK://查询离线用户信息返回
                MessageEvent.Instance.SendMessage("Game_Event_USER_OGGLINE_INFO_ACK", data);
                break;
            default:
                break;
        }
    }

    //银行服务
    public static void OnMainBank(CmdCommand cmdCommand, byte[] data)
    {
        switch (cmdCommand.wSubCmdID)
        {
            case SUM_GP_BANK_OPERATE_RESURT://银行操作结果
                break;
            case SUB_GP_USER_SCORE_RETURN:
                {
                    // Decoded into CMD_GP_UserScore and sent as an object through
                    // MDM_GP_BANK_SUB_GP_USER_SCORE_RETURN.
                    CMD_GP_UserScore cmd = new CMD_GP_UserScore();
                    cmd.Init(data);
                    MessageEvent.Instance.SendMessage("MDM_GP_BANK_SUB_GP_USER_SCORE_RETURN", cmd);
                }
                break;
        }
    }
    //金币领取服务
    public static void OnMainLowPro(CmdCommand cmdCommand, byte[] data)
    {
        switch (cmdCommand.wSubCmdID)
        {
            case SUB_GP_LOWPRO_RETURN:
                break;
            case SUB_GP_LOWPRO_INFO_RETURN:
                break;
        }
    }




}
