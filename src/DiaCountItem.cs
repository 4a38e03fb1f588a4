/*
 * Lookup panel that queries the server about the user ID typed into sUserID. The search button
 * sends that ID to the Accounts endpoint and shows the returned diamond count. The other button
 * sends the current user's ID and token, plus the typed ID, to the TodayDZJL endpoint and shows a
 * count from the reply. Both paths stop with an alert on an empty or null ID before any request,
 * and each reply is shown in an alert.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DiaCountItem : MonoBehaviour
{

    public UIInput sUserID;
    public UIInput TimeInp;
    public GameObject btn_Search;
    public GameObject btn_KaiFangSearch;

    // Use this for initialization
    void Start()
    {
        if (btn_Search != null)
        {
            UIEventListener.Get(btn_Search).onClick = SearchEvent;
        }
        if (btn_KaiFangSearch != null)
        {
            UIEventListener.Get(btn_KaiFangSearch).onClick = KaiFangSearchEvent;
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// 搜索钻石数量
    /// </summary>
    /// <param name="btn"></param>
    private void SearchEvent(GameObject btn)
    {
        if (sUserID.value == string.Empty || sUserID.value == null)
        {
            UIManage.Instance.ShowAlert(string.Empty, "用户ID不能为空！", true, "确定");
            return;
        }
        //发送刷新钻石的请求
        string uID =sUserID.value;
        RequestUserDisCount(uID);
    }
    /// <summary>
    /// 发送请求用户数量
    /// </summary>
    private void RequestUserDisCount(string uID)
    {
        string url = Define.Web_server + "/webservice/Accounts.aspx";
        Dictionary<string, string> pDict = new Dictionary<string, string>();
        pDict.Add("userid", uID);
        pDict.Add("Diamond", "1");
        // The reply's msg carries the count when code is 0 and a message otherwise, so both
        // branches below display msg.
        HttpManage.Instance.Get(url, pDict, DiaCountHttpFinish);
    }
    private void DiaCountHttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "网络太差，查找失败，请稍候再试！ www download fail " + content, true, "确定");
            return;
        }
        JsonData jd = JsonMapper.ToObject(content);

        if ((int)jd["code"] == 0)
        {
            string diamondCount = (string)jd["msg"];
            UIManage.Instance.ShowAlert(string.Empty, "该玩家的钻石数量为：" + diamondCount, true, "确定");
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, (string)jd["msg"], true, "确定");
        }
    }

    /// <summary>
    /// 搜索玩家开房次数
    /// </summary>
    /// <param name="btn"></param>
    private void KaiFangSearchEvent(GameObject btn)
    {
        if (sUserID.value == string.Empty || sUserID.value == null)
        {
            UIManage.Instance.ShowAlert(string.Empty, "用户ID不能为空！", true, "确定");
            return;
        }

        string url = Define.Web_server + "/webservice/TodayDZJL.aspx";
        Dictionary<string, string> pDict = new Dictionary<string, string>();
        // Unlike the diamond search, this request names the caller by its own ID and token and
        // sends the searched ID as chaUserid.
        pDict.Add("userid", DataManager.Instance.UserData.userID.ToString());
        pDict.Add("type", "xueliu");
        pDict.Add("chaUserid", sUserID.value);
        pDict.Add("FromToken", DataManager.Instance.UserData.token);
        HttpManage.Instance.Get(url, pDict, KaifangHttpFinish);
    }
    /// <summary>
    /// 返回开放次数请求
    /// </summary>
    /// <param name="success"></param>
    /// <param name="content"></param>
    private void KaifangHttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，查找失败，请稍候再试！ www doanload fail " + content, true, "确定");
            return;
        }
        JsonData jd = JsonMapper.ToObject(content);
        // Code -2 is shown the same way as 0, with arrays read as a single integer rather than a
        // list; any other code shows msg.
        if ((int)jd["code"] == 0 || (int)jd["code"] == -2)
        {
            UIManage.Instance.ShowAlert(string.Empty, "该玩家的开放次数为：" + (int)jd["arrays"], true, "确定");
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, jd["msg"].ToString(), true, "确定");
        }
    }
}
