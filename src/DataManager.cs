/*
 * Keeps the client's shared data on one MonoBehaviour reached through the static Instance: the
 * logged-in user, mail, the current game's and room's player tables, and four int-keyed
 * dictionaries of received list data. Other scripts read and fill these members directly.
 * ClearData empties only those four dictionaries.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 数据管理类
/// </summary>
public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first DataManager to run Awake; any later copy leaves it unchanged.
    /// </summary>
    private static DataManager _instance;               //DataManager单例
    private UserData _userData;                         //玩家数据
    private MailData _mailData;                         //邮件数据

    /// <summary>
    /// 获取配置
    /// </summary>
    private CMD_GP_ListConfig listConfig = new CMD_GP_ListConfig();
    /// <summary>
    /// 获取配置
    /// </summary>
    public CMD_GP_ListConfig ListConfig { get { return listConfig; } set { listConfig = value; } }

    /*************获取的消息**********/
    /// <summary>
    /// 游戏种类
    /// </summary>
    public Dictionary<int,tagGameKind> listGameKind = new Dictionary<int,tagGameKind>();
    /// <summary>
    /// 游戏房间（条件——每个桌子）
    /// </summary>
    public Dictionary<int, List<tagGameServer>> listGameServer = new Dictionary<int, List<tagGameServer>>();
    /// <summary>
    /// 游戏站点
    /// </summary>
    public Dictionary<int, tagGameStation> listGameStation = new Dictionary<int, tagGameStation>();
    /// <summary>
    /// 游戏类型
    /// </summary>
    public Dictionary<int, tagGameType> listGameType = new Dictionary<int, tagGameType>();
    /*************获取的消息**********/

    //游戏数据
    private GameData gameData = new GameData();
    //房间数据
    private RoomData roomData = new RoomData();

    public static DataManager Instance              //DataManager的实例 
    {
        get { return _instance; }
    }

    /// <summary>
    /// Null until Start runs, because the object is created there rather than in a field
    /// initializer, so code that reads it from another Awake gets null.
    /// </summary>
    internal UserData UserData                      //获取玩家数据      
    {
        get { return _userData; }
    }

    internal MailData MailData                      //获取邮件数据
    {
        get { return _mailData; }
    }

    /// <summary>
    /// Has a setter, so the whole GameData can be replaced as well as reset in place; RoomData
    /// below works the same way.
    /// </summary>
    internal GameData GameData                      //获取游戏数据      
    {
        get { return gameData; }
        set { gameData = value; }
    }

    internal RoomData RoomData
    {
        get { return roomData; }
        set { roomData = value; }
    }


    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    void Start()
    {
        Log.Debug("Data Manager Start");
        _userData = new UserData();
        _mailData = new MailData();
    }

    void Update()
    {
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void ClearData() {
        // User, mail, game and room data survive this call; only the list dictionaries are
        // emptied.
        listGameKind.Clear();
        listGameServer.Clear();
        listGameStation.Clear();
        listGameType.Clear();
    }
}
