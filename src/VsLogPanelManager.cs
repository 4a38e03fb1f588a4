/*
 * Fills one battle-record row and starts its replay. SetLogInfo writes the room, time, 1-based
 * index and each of four players' nickname, account and score. From the same strings it builds the
 * replay file name and finds the local user's chair. Clicking the playback button looks for that
 * file under persistentDataPath, reads it in a coroutine, hands it to a new playback panel and
 * hides the log panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 对战日志界面显示
/// </summary>
public class VsLogPanelManager : MonoBehaviour {
    public UILabel lb_time;
    public UILabel lb_RoomID;
    public UILabel lb_Index;
    public GameObject btn_PlayBack;
    public GameObject[] Player1Info;
    public GameObject[] Player2Info;
    public GameObject[] Player3Info;
    public GameObject[] Player4Info;
    /// <summary>
    /// Server ID, an underscore and the four account strings run together, e.g. 8_101102103104.
    /// </summary>
    private string filename;
    /// <summary>
    /// Local user's seat, 0 to 3, taken from whichever player slot holds this user's ID.
    /// </summary>
    private ushort ChairID;
    private string roomID;

    private void Start()
    {
        UIEventListener.Get(btn_PlayBack).onClick = CallBack;
    }
    /// <summary>
    /// 更新グリッドアイテム
    /// </summary>
    /// <param name="serverid"></param>
    /// <param name="time"></param>
    ///<param name="player1">玩家1：昵称&账号&分数</param>
    ///<param name="player2">玩家2：昵称&账号&分数</param>
    ///<param name="player3">玩家3：昵称&账号&分数</param>
    ///<param name="player4">玩家4：昵称&账号&分数</param>
    public void SetLogInfo(int Index,string serverid,string time,string player1,string player2,string player3,string player4)
    {
        lb_RoomID.text = "房间号："+ serverid;
        lb_time.text = time;
        lb_Index.text = (Index+1).ToString();
        // Each string must split into at least three parts, and each PlayerNInfo array must hold
        // three labels: index 0 nickname, 1 account, 2 score.
        string[] player1info = player1.Split('&');
        string[] player2info = player2.Split('&');
        string[] player3info = player3.Split('&');
        string[] player4info = player4.Split('&');

        Player1Info[2].GetComponent<UILabel>().text = "分数：" + player1info[2];
        Player1Info[1].GetComponent<UILabel>().text = "账号：" + player1info[1];
        Player1Info[0].GetComponent<UILabel>().text = "昵称：" + player1info[0];

        Player2Info[2].GetComponent<UILabel>().text = "分数：" + player2info[2];
        Player2Info[1].GetComponent<UILabel>().text = "账号："+ player2info[1];
        Player2Info[0].GetComponent<UILabel>().text = "昵称：" + player2info[0];

        Player3Info[2].GetComponent<UILabel>().text = "分数：" + player3info[2];
        Player3Info[1].GetComponent<UILabel>().text = "账号："+player3info[1];
        Player3Info[0].GetComponent<UILabel>().text = "昵称：" + player3info[0];

        Player4Info[2].GetComponent<UILabel>().text = "分数：" + player4info[2];
        Player4Info[1].GetComponent<UILabel>().text = "账号：" + player4info[1];
        Player4Info[0].GetComponent<UILabel>().text = "昵称：" + player4info[0];

        filename = serverid + "_" + player1info[1] + player2info[1] + player3info[1] + player4info[1];

        roomID = serverid;

        // Checked in seat order; if the user matches no slot, ChairID keeps its previous value,
        // which is 0 on a fresh row.
        if (DataManager.Instance.UserData.userID.ToString() == player1info[1])
        {
            ChairID = 0;
        }
        if (DataManager.Instance.UserData.userID.ToString() == player2info[1])
        {
            ChairID = 1;
        }
        if (DataManager.Instance.UserData.userID.ToString() == player3info[1])
        {
            ChairID = 2;
        }
        if (DataManager.Instance.UserData.userID.ToString() == player4info[1])
        {
            ChairID = 3;
        }
    }
    //播放事件
    void CallBack(GameObject go)
    {
        //路径动态：Application.persistentDataPath
        string path = Application.persistentDataPath + "/log0_" + filename+"_1";
        if (File.Exists(path))
        {
            //播放回放日志
            StartCoroutine(GetLog(path));
        }
        else 
        {
            Debug.Log("记录不存在");
            UIManage.Instance.ShowAlert(string.Empty, "记录不存在", true, "确定", null);
        }
    
    }
    IEnumerator GetLog(string path)
    {
        // The seat found in SetLogInfo goes to GameLogic before the playback panel is created.
        GameLogic.SetMeChairTable(1, ChairID);
        var sr = File.OpenText(path);
        yield return sr;

        string log = sr.ReadToEnd();//进行读取
        sr.Close();

        GameObject panel = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/PlayBackPanel", "PlayBackPanel", null);

        // The same path as above without the trailing 1; it is passed with the log text and room
        // ID to the playback panel.
        string pathhead = Application.persistentDataPath + "/log0_" + filename + "_";
        //发送给游戏界面
        panel.GetComponent<PlayerBackPanelManager>().SetInfo(log,roomID,pathhead);
        // Looks up the log panel by its instance name and hides it only when found.
        if (GameObject.Find("VsLogManager(Clone)") != null)
        {
            UIManage.Instance.HidePanel(GameObject.Find("VsLogManager(Clone)"));
        }
    }
}
