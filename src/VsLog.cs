/*
 * Shows the current user's battle records. Start sends the user ID and token to the record web
 * service, and HttpFinish parses the reply into fourteen parallel string arrays, one slot per
 * record. UpdateGrid then builds one VsLogPanelManager row for each record. After a reply with
 * code 0, a second request fetches today's game count, which HttpFinishVsLogCount writes into
 * lb_VsLogCount. The exit button plays a sound and hides this panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 对战日志
/// </summary>
public class VsLog : MonoBehaviour
{
    /// <summary>
    /// Parent for the row items; when null, no rows are built.
    /// </summary>
    public GameObject grid;
    public GameObject btn_Exit;
    public UILabel lb_VsLogCount;
    /// <summary>
    /// 房间号
    /// </summary>
    private string[] ServerID;
    /// <summary>
    /// 保存时间
    /// </summary>
    private string[] RecordDate;
    /// <summary>
    /// 玩家1
    /// </summary>
    private string[] Player1;
    /// <summary>
    /// 分数1
    /// </summary>
    private string[] Score1;
    /// <summary>
    /// 用户id1
    /// </summary>
    private string[] UserID1;
    /// <summary>
    /// 玩家2
    /// </summary>
    private string[] Player2;
    /// <summary>
    /// 分数2
    /// </summary>
    private string[] Score2;
    /// <summary>
    /// 用户id2
    /// </summary>
    private string[] UserID2;
    /// <summary>
    /// 玩家3
    /// </summary>
    private string[] Player3;
    /// <summary>
    /// 分数3
    /// </summary>
    private string[] Score3;
    /// <summary>
    /// 用户id3
    /// </summary>
    private string[] UserID3;
    /// <summary>
    /// 玩家4
    /// </summary>
    private string[] Player4;
    /// <summary>
    /// 分数4
    /// </summary>
    private string[] Score4;
    /// <summary>
    /// 用户id4
    /// </summary>
    private string[] UserID4;

    /// <summary>
    /// Number of records in the last reply; it sets the length of every array below and bounds the
    /// loops in HttpFinish and UpdateGrid.
    /// </summary>
    private int count;
    private void Start()
    {
        if (btn_Exit != null)
        {
            UIEventListener.Get(btn_Exit).onClick = callback;
        }
        //加载对战日志
        string url = Define.Web_server + "/webservice/dzjl.aspx";

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("userid", DataManager.Instance.UserData.userID.ToString());
        parameters.Add("token", DataManager.Instance.UserData.token);

        // The reply arrives later in HttpFinish; nothing below waits for it.
        HttpManage.Instance.Get(url, parameters, HttpFinish);
    }

    private void OnGUI()
    {
    }
    /// <summary>
    /// Reads a fixed file from streamingAssets and logs its text split first on '#' and then on
    /// '&amp;', so 'a&amp;b#c' logs a, b and c.
    /// </summary>
    IEnumerator ShowPlaybackLog()
    {
        //获取文本
        var sr = File.OpenText(Application.streamingAssetsPath + "/log0_307615_1_307822307825307815307816");
        // Yielding the reader, an object Unity does not treat as a wait instruction, only delays
        // the read by one frame.
        yield return sr;
        string log = sr.ReadToEnd();//进行读取
        string[] logs = log.Split('#');
        for (int i = 0; i < logs.Length; i++)
        {
            string[] texts = logs[i].Split('&');
            for (int n = 0; n < texts.Length; n++)
            {
                Debug.Log(texts[n]);
            }
            
        }
    }
    /// <summary>
    /// 请求对战日志回调
    /// </summary>
    /// <param name="success"></param>
    /// <param name="content"></param>
    private void HttpFinish(bool success, string content)
    {
        // Hidden before any check, so the loading view closes on success and failure alike.
        UIManage.Instance.HideLoading();

        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "由于网络问题，对战记录加载失败，请稍候再试！", true, "确定", null);
            return;
        }
        JsonData jd = LitJson.JsonMapper.ToObject(content);
        int code = (int)jd["code"];

        // Any nonzero code shows the server's msg text and stops here, so the daily count is not
        // requested.
        if (code != 0)
        {
            UIManage.Instance.ShowAlert(string.Empty,(string)jd["msg"],true,"确定", null);
            return;
        }
        try
        {
            count = (int)jd["count"];
            // The arrays are reallocated on every reply, so data from an earlier reply does not
            // carry over.
            ServerID=new string[count];
            RecordDate = new string[count];
            Player1 = new string[count];
            Score1 = new string[count];
            UserID1 = new string[count];
            Player2 = new string[count];
            Score2 = new string[count];
            UserID2 = new string[count];
            Player3 = new string[count];
            Score3 = new string[count];
            UserID3 = new string[count];
            Player4 = new string[count];
            Score4 = new string[count];
            UserID4 = new string[count];
            for (int i = 0; i < count; i++)
            {
                // Player n takes its name from Accounts for the first player and from
                // Accounts(n-1) for the rest, its score from GameScore n and its ID from UserID n.
                // For example, record 0's second player reads Accounts1, GameScore2 and UserID2.
                ServerID[i] = (string)jd["arrays"][i]["TableID"];
                RecordDate[i] = (string)jd["arrays"][i]["RecordDate"];
                Player1[i] = (string)jd["arrays"][i]["Accounts"];
                Score1[i] = (string)jd["arrays"][i]["GameScore1"];
                UserID1[i] = (string)jd["arrays"][i]["UserID1"];
                Player2[i] = (string)jd["arrays"][i]["Accounts1"];
                Score2[i] = (string)jd["arrays"][i]["GameScore2"];
                UserID2[i] = (string)jd["arrays"][i]["UserID2"];
                Player3[i] = (string)jd["arrays"][i]["Accounts2"];
                Score3[i] = (string)jd["arrays"][i]["GameScore3"];
                UserID3[i] = (string)jd["arrays"][i]["UserID3"];
                Player4[i] = (string)jd["arrays"][i]["Accounts3"];
                Score4[i] = (string)jd["arrays"][i]["GameScore4"];
                UserID4[i] = (string)jd["arrays"][i]["UserID4"];
            }
            Debug.Log("提取信息成功");
            UpdateGrid();
        }
        catch (System.Exception ex)
        {
            // A missing field, a non-string value or fewer entries than count lands here. The
            // message is logged and UpdateGrid is skipped, but the count request below still runs.
            Log.Debug(ex.Message);
        }
        SearchVsLogCount();
    }
    /// <summary>
    /// 更新grid的列表
    /// </summary>
    private void UpdateGrid()
    {
        if (grid != null)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject Bill = Resources.Load("Prefabs/UI/VsLog/VsLogItem") as GameObject;
                //实例化一个item
                Bill = NGUITools.AddChild(grid,Bill);
                var item = Bill.GetComponent<VsLogPanelManager>();

                // Joined as name&ID&score, the order SetLogInfo splits back apart, e.g.
                // A&1001&-50.
                string player1 = Player1[i] + "&" + UserID1[i] + "&" + Score1[i];
                string player2 = Player2[i] + "&" + UserID2[i] + "&" + Score2[i];
                string player3 = Player3[i] + "&" + UserID3[i] + "&" + Score3[i];
                string player4 = Player4[i] + "&" + UserID4[i] + "&" + Score4[i];

                // Passes the 0-based index; the row shows it plus one.
                item.SetLogInfo(i, ServerID[i], RecordDate[i], player1, player2, player3, player4);
                grid.GetComponent<UIGrid>().repositionNow = true;
                grid.GetComponent<UIGrid>().Reposition();
            }
        }
    }
    /// <summary>
    /// 点击处理
    /// </summary>
    /// <param name="go"></param>
    private void callback(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        // Hides this panel's own GameObject.
        UIManage.Instance.HidePanel(gameObject);
    }
    /// <summary>
    /// 请求对战局数
    /// </summary>
    void SearchVsLogCount()
    {
        // Local date in yyyy-MM-dd form, so the count follows the device's day.
        string dateTimeNow = System.DateTime.Now.ToString("yyyy-MM-dd");
        string url = Define.Web_server + "/webservice/TodayDZJL.aspx";

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("userid", DataManager.Instance.UserData.userID.ToString());
        parameters.Add("dttime", dateTimeNow);
        // This service takes the token under FromToken, while the record request in Start sends it
        // as token.
        parameters.Add("FromToken", DataManager.Instance.UserData.token);

        HttpManage.Instance.Get(url, parameters, HttpFinishVsLogCount);
    }
    /// <summary>
    /// 请求对战局数回调
    /// </summary>
    /// <param name="success"></param>
    /// <param name="content"></param>
    void HttpFinishVsLogCount(bool success, string content)
    {
        if (!success)
        {
            return;
        }

        JsonData jd = LitJson.JsonMapper.ToObject(content);
        int code = (int)jd["code"];

        // Codes 0 and -2 both show the count; any other code, like a failed request, leaves the
        // label as it was.
        if (code == 0 || code == -2) 
        {
            lb_VsLogCount.text = "今日对战局数：" + (int)jd["arrays"] + " 局";
            return;
        }
    }
}
