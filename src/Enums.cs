/// <summary>
/// Main command ids, one set for both sockets, so they are unique across the servers.
/// </summary>
public enum CMD_MDM
{
    KERNEL = CmdFrame.MDM_KN_COMMAND,
    LOGON = CmdPlatform.MDM_GP_LOGON,
    SERVER_LIST = CmdPlatform.MDM_GP_SERVER_LIST,
    SYSTEM = CmdPlatform.MDM_GP_SYSTEM,
    USER = CmdPlatform.MDM_GP_USER,
    CHECKUPDATE = CmdPlatform.MDM_GP_UPDATE,
    BANK = CmdPlatform.MDM_GP_BANK,
    LOWPRO = CmdPlatform.MDM_GP_LOWPRO,
    GP_PROP = CmdFrame.MDM_GP_PROP,
    GR_LOGON = 201,
    GR_USER = 202,
    GR_INFO = 203,
    GR_STATUS = 204,
    GR_MANAGE = 205,
    GR_SYSTEM = 206,
    GR_HONGBAO = 207,
    GR_MATCH = 208,
    GR_MATCH_T = 209,
    GF_GAME = CmdFrame.MDM_GF_GAME,
    GF_FRAME = CmdFrame.MDM_GF_FRAME,
    GF_PRESENT = CmdFrame.MDM_GF_PRESENT,
}

public enum MainCmdGameRoom
{
    MDM_GR_LOGON = (int)CMD_MDM.GR_LOGON,
    MDM_GR_USER = (int)CMD_MDM.GR_USER,
}

public enum ConnectStatu { NONE, Free, WaitConnect, Connect, Login, Sit }

public enum GameServerType { Gold, Match, MatchT, Tailor, Free, PrivateRoom }

/// <summary>
/// The user states of CmdGlobal under the names the room code reads.
/// </summary>
public enum UserStatus
{
    US_NULL = CmdGlobal.US_NULL,
    US_FREE = CmdGlobal.US_FREE,
    US_READY = CmdGlobal.US_READY,
    US_PLAYING = CmdGlobal.US_PLAY,
}

public enum emUserStatus
{
    USER_STATUS_NULL = CmdGlobal.US_NULL,
    USER_STATUS_FREE = CmdGlobal.US_FREE,
    USER_STATUS_SIT = CmdGlobal.US_SIT,
    USER_STATUS_READY = CmdGlobal.US_READY,
    USER_STATUS_PLAYING = CmdGlobal.US_PLAY,
    USER_STATUS_OFFLINE = CmdGlobal.US_OFFLINE,
}

public enum TableChair { INVALID_TABLE = CMD.INVALID_TABLE }

/// <summary>
/// Code pages.
/// </summary>
public enum GameEncoding { GB_2312 = 936 }

/// <summary>
/// The device kind sent in the logon and update requests (dwDeviceType).
/// </summary>
public enum DeviceType { Android = 1 }

/// <summary>
/// Channel ids (Global.ChannelID); 1 is also the literal the views test for the review mode.
/// </summary>
public enum ChannelIDCode { CIC360 = 1 }

/// <summary>
/// Emote numbers; an emote goes out as "{number + 10}" and plays Emotion(number).
/// </summary>
public enum ChatID { Cid_1, Cid_2, Cid_3, Cid_4, Cid_5, Cid_6, Cid_7, Cid_8, Cid_9, Cid_10, Cid_11, Cid_12 }

/// <summary>
/// Indexes into GameChatPanelManager.btn_Emotion.
/// </summary>
public enum ChatBtnID { btn_1, btn_2, btn_3, btn_4, btn_5, btn_6, btn_7, btn_8, btn_9, btn_10, btn_11, btn_12 }

/// <summary>
/// Round-end checks as GameUIManager numbers them: 1 for the flower-pig scores, 2 for the
/// ready-hand (da jiao) scores.
/// </summary>
public enum CHATYPE { HUAZHU = 1, DAJIAO = 2 }

/// <summary>
/// As the logon reply's cbGender: 0 female, otherwise male.
/// </summary>
public enum GameGender { GENDER_FEMALE, GENDER_MANKIND }

public enum MainGroup { GameGroup, RoomGroup, MatchGroup, TailorGroup, MatchListGroup }

/// <summary>
/// A switch starts ON (the default value).
/// </summary>
public enum UIOnOffSwitchButtonState { ON, OFF }

/// <summary>
/// 0 (unnamed) means no error.
/// </summary>
public enum LocationError { ERROR_NOT_ENABLED = 1, ERROR_TIMEOUT, ERROR_FAILED }

public class GameTableView
{
    /// <summary>
    /// The operate codes of a meld (GameLogic.WIK_*).
    /// </summary>
    public enum OperateType
    {
        OperateType_PENG = GameLogic.WIK_PENG,
        OperateType_GANG = GameLogic.WIK_GANG,
    }
}

/// <summary>
/// A purchasable item shown in a pay list.
/// </summary>
public interface IPayVO
{
}
