/*
 * Paged viewer for diamond transfer records, with the outgoing list in Grid under Outpanel and the
 * incoming list in Grid2 under Getpanel. SendReq sends a GET to TransferLog with type 0 or 1 and a
 * page number. OutHttpFinish or GetHttpFinish then rebuilds the matching grid from the reply's
 * count and arrays. Each list keeps its own current page and page total, and the arrow buttons
 * page whichever list's panel is active, so the shared lb_Page label shows the visible list's
 * numbers. Start requests the first outgoing page; the first incoming page is fetched only when
 * its tab opens with an empty grid.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DaimondLog : MonoBehaviour
{
    public GameObject btn_Cancel;

    public GameObject Grid;
    public GameObject Grid2;
    public GameObject btn_left;
    public GameObject btn_right;

    public GameObject btn_Out;
    public GameObject btn_Get;

    public GameObject Outpanel;
    public GameObject Getpanel;


    public GameObject lb_Page;

    /// <summary>
    /// Page state for the outgoing list. Pages start at 1, and allNum stays 1 until a reply with
    /// records arrives.
    /// </summary>
    int curNum = 1;
    int allNum = 1;

    /// <summary>
    /// Page state for the incoming list, kept apart so that switching tabs restores each list's own
    /// page.
    /// </summary>
    int curNum2 = 1;
    int allNum2 = 1;
    // Use this for initialization
    void Start()
    {
        if (btn_Cancel != null)
        {
            UIEventListener.Get(btn_Cancel).onClick = CancelOnClick;
        }
        if (btn_left != null)
        {
            UIEventListener.Get(btn_left).onClick = btn_leftOnClick;
        }
        if (btn_right != null)
        {
            UIEventListener.Get(btn_right).onClick = btn_rightOnClick;
        }
        if (btn_Out != null)
        {
            UIEventListener.Get(btn_Out).onClick = btn_OutOnClick;
        }
        if (btn_Get != null)
        {
            UIEventListener.Get(btn_Get).onClick = btn_GetOnClick;
        }


        SendReq(0, 1);
    }

    private void CancelOnClick(GameObject go)
    {
        UIManage.Instance.HidePanel(this.gameObject);
    }

    //左箭头事件
    private void btn_leftOnClick(GameObject go)
    {
        // Whether Outpanel is active decides which list the arrow pages; in any other state the
        // incoming list is paged.
        if (Outpanel.activeSelf)
        {
            // Stays at page 1: on the first page a click does nothing.
            if (curNum > 1)
            {
                curNum--;
                SendReq(0, curNum);
            }
        }
        else
        {
            if (curNum2 > 1)
            {
                curNum2--;
                SendReq(1, curNum2);
            }
        }
    }
    //右箭头事件
    private void btn_rightOnClick(GameObject go)
    {
        if (Outpanel.activeSelf)
        {
            // Stops at the last page known from the most recent reply for this list.
            if (curNum < allNum)
            {
                curNum++;
                SendReq(0, curNum);
            }
        }
        else
        {
            if (curNum2 < allNum2)
            {
                curNum2++;
                SendReq(1, curNum2);
            }
        }
    }

    private void btn_OutOnClick(GameObject go)
    {
        Outpanel.SetActive(true);
        Getpanel.SetActive(false);
        lb_Page.GetComponent<UILabel>().text = curNum + "/" + allNum;
    }

    private void btn_GetOnClick(GameObject go)
    {
        Outpanel.SetActive(false);
        Getpanel.SetActive(true);
        lb_Page.GetComponent<UILabel>().text = curNum2 + "/" + allNum2;
        // Only an empty grid triggers the first-page request, so later visits keep the rows
        // already shown.
        if (Grid2.transform.childCount == 0)
        {
            SendReq(1, 1);
        }
    }

    private void OutHttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，转账记录查找失败，请稍候再试！", true, "确定");
            return;
        }
        JsonData jd = JsonMapper.ToObject(content);

        int recordCount = (int)jd["count"];

        // With no records, the grid and the page totals keep their old values and only an alert
        // appears.
        if (recordCount == 0)
        {
            UIManage.Instance.ShowAlert(string.Empty, "没有转出记录", true, "确定");
            return;
        }

        // Ceiling of count/10: 25 gives 3 pages, 20 gives 2.
        allNum = recordCount / 10 + 1;

        if (recordCount % 10 == 0)
        {
            allNum = recordCount / 10;
        }
        Debug.Log("总页数：" + allNum);

        lb_Page.GetComponent<UILabel>().text = curNum + "/" + allNum;
        int rowCount;
        // The last page holds the remainder: 25 records on page 3 give 25 % 10 = 5 rows, and 20
        // records on page 2 give 10. Other pages take a full 10, so the reply's arrays must hold
        // at least rowCount entries.
        if (curNum == allNum)
        {
            rowCount = recordCount % 10 == 0 ? 10 : recordCount % 10;
        }
        else
        {
            rowCount = 10;
        }
        // The loop reads index 0 until childCount reaches 0, so it relies on each Destroy call
        // taking that child out of the grid.
        while (Grid.transform.childCount != 0)//把所有的对战列表删除
        {
            NGUITools.Destroy(Grid.transform.GetChild(0));
        }
        for (int i = 0; i < rowCount; i++)
        {
            // SetInfo writes the row text on the loaded prefab before NGUITools.AddChild
            // instantiates it under Grid, so each new row starts with those values.
            GameObject item = Resources.Load("Prefabs/UI/Userinfo/DaimodLogItem") as GameObject;
            item.GetComponent<DiamondLoadItem>().SetInfo((string)jd["arrays"][i]["addtime"], "账号:"  + (string)jd["arrays"][i]["userid"], "转出数量:" + (string)jd["arrays"][i]["Diamond"], "昵称:" + (string)jd["arrays"][i]["accounts"]);
            NGUITools.AddChild(Grid, item);
        }
        // Reposition lays out the new rows at once, and repositionNow asks UIGrid to lay them out
        // again on its next update.
        Grid.GetComponent<UIGrid>().Reposition();
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void GetHttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，转账记录查找失败，请稍候再试！", true, "确定");
            return;
        }
        JsonData jd = JsonMapper.ToObject(content);

        int recordCount = (int)jd["count"];

        if (recordCount == 0)
        {
            UIManage.Instance.ShowAlert(string.Empty, "没有转入记录", true, "确定");
            return;
        }

        // Same page count as the outgoing list: 25 records give 3 pages and 30 give 3.
        allNum2 = recordCount / 10 + 1;

        if (recordCount % 10 == 0)
        {
            allNum2 = recordCount / 10;
        }

        Debug.Log("总页数：" + allNum2);

        lb_Page.GetComponent<UILabel>().text = curNum2 + "/" + allNum2;
        int rowCount;
        if (curNum2 == allNum2)
        {
            rowCount = recordCount % 10 == 0 ? 10 : recordCount % 10;
        }
        else
        {
            rowCount = 10;
        }
        while (Grid2.transform.childCount != 0)//把所有的对战列表删除
        {
            NGUITools.Destroy(Grid2.transform.GetChild(0));
        }
        for (int i = 0; i < rowCount; i++)
        {
            GameObject item = Resources.Load("Prefabs/UI/Userinfo/DaimodLogItem") as GameObject;
            item.GetComponent<DiamondLoadItem>().SetInfo((string)jd["arrays"][i]["addtime"], "来自:" + (string)jd["arrays"][i]["adduser"], "转入数量:" + (string)jd["arrays"][i]["Diamond"], "昵称:" + (string)jd["arrays"][i]["adduserAccounts"]);
            NGUITools.AddChild(Grid2, item);
        }
        // The incoming list is padded with blank rows up to 4. A page with 1 record shows 1 filled
        // row and 3 empty ones; the outgoing list has no such padding.
        if (rowCount < 4)
        {
            int num = 4 - rowCount;
            for (int i = 0; i < num; i++)
            {
                GameObject item = Resources.Load("Prefabs/UI/Userinfo/DaimodLogItem") as GameObject;
                item.GetComponent<DiamondLoadItem>().SetInfo(string.Empty,string.Empty ,string.Empty, string.Empty);
                NGUITools.AddChild(Grid2, item);
            }
        }
        Grid2.GetComponent<UIGrid>().Reposition();
        Grid2.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// 请求钻石转账记录
    /// </summary>
    /// <param name="type">0 转出， 1 转入</param>
    /// <param name="page">页码</param>
    private void SendReq(int type, int page)
    {
        // Both branches call the same endpoint and differ only in the type value and in which
        // callback rebuilds its grid.
        if (type == 0)
        {
            string url = Define.Web_server + "/webservice/TransferLog.aspx";
            Dictionary<string, string> pDict = new Dictionary<string, string>();
            pDict.Add("userid", DataManager.Instance.UserData.userID.ToString());
            pDict.Add("pageid", page.ToString());
            pDict.Add("type", "0");
            pDict.Add("Token", DataManager.Instance.UserData.token);
            HttpManage.Instance.Get(url, pDict, OutHttpFinish);
        }
        else
        {
            string url = Define.Web_server + "/webservice/TransferLog.aspx";
            Dictionary<string, string> pDict = new Dictionary<string, string>();
            pDict.Add("userid", DataManager.Instance.UserData.userID.ToString());
            pDict.Add("pageid", page.ToString());
            pDict.Add("type", "1");
            pDict.Add("Token", DataManager.Instance.UserData.token);
            HttpManage.Instance.Get(url, pDict, GetHttpFinish);
        }
    }
   
}
