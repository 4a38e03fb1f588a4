/*
 * Reward claim flow against the shengjiliangli endpoint. The search button sends the user's ID and
 * token. On code 0, the reply's arrays are copied into parallel level and amount arrays, Class is
 * set from the first level, and a message box is opened for each entry. Confirming a box calls
 * GetRewardCountEvent, which sends Class and then advances it by one, so successive confirmations
 * claim successive levels. A successful claim reconnects, requests user info and destroys a
 * MessageBox clone.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GetRewardItem : MonoBehaviour
{
    public GameObject btn_Search;
    public GameObject btn_GetReward;
    public UILabel lb_des;

    string[] GetRewardCount;
    string[] UserLevel;
    int Class;

    // Use this for initialization
    void Start()
    {
        if (btn_Search != null)
        {
            UIEventListener.Get(btn_Search).onClick = SearchRewardEvent;
        }
    }

    void Update()
    {

    }

    private void SearchRewardEvent(GameObject btn)
    {
        string url = Define.Web_server + "/webservice/shengjiliangli.aspx";
        Dictionary<string, string> pDict = new Dictionary<string, string>();
        pDict.Add("userid", DataManager.Instance.UserData.userID.ToString());
        pDict.Add("token", DataManager.Instance.UserData.token);
        HttpManage.Instance.Get(url, pDict, SearchRewardHttpFinish);
    }

    private void SearchRewardHttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "领取失败，请稍候再试！", true, "确定");
            return;
        }
        JsonData jd = JsonMapper.ToObject(content);

        if ((int)jd["code"] == 0)
        {
            // count sizes both arrays and bounds the loop, so arrays must have at least count
            // entries.
            int count = (int)jd["count"];

            GetRewardCount = new string[count];
            UserLevel = new string[count];

            for (int i = 0; i < count; i++)
            {
                GetRewardCount[i] = (string)jd["arrays"][i]["shengjiJiangli"];
                UserLevel[i] = (string)jd["arrays"][i]["class"];
            }

            // Class starts from the first entry's level. Levels "3" and "4" give Class 3, so the
            // first confirmation sends 3 and moves Class to 4.
            Class = int.Parse(UserLevel[0]);

            for (int i = 0; i < GetRewardCount.Length; i++)
            {
                UIManage.Instance.ShowMessageBox(
                       string.Empty,
                           "你当前等级是" + UserLevel[i] + "级，可领取的奖励数量是：" + GetRewardCount[i],
                           GetRewardCountEvent, null);
            }

        }
        else 
        {
            UIManage.Instance.ShowAlert(string.Empty, "对不起,你现在还没有奖励可领取", true, "确定");
        }
        
    }

    private void GetRewardCountEvent(GameObject btn)
    {
        string url = Define.Web_server + "/webservice/shengjiliangli.aspx";
        Dictionary<string, string> pDict = new Dictionary<string, string>();
        pDict.Add("userid", DataManager.Instance.UserData.userID.ToString());
        pDict.Add("class", Class.ToString());
        pDict.Add("token", DataManager.Instance.UserData.token);
        // Class advances when the request is sent, not when it succeeds, so the next confirmation
        // sends the next level whatever this reply says.
        Class = Class + 1;
        HttpManage.Instance.Get(url, pDict, GetRewardHttpFinish);
    }

    private void GetRewardHttpFinish(bool success, string content)
    {
        if (!success)
        {
            UIManage.Instance.ShowAlert(string.Empty, "领取奖励失败，请稍候再试！", true, "确定");
            return;
        }
        JsonData jd = JsonMapper.ToObject(content);

        if ((int)jd["code"] == 0)
        {
            UIManage.Instance.ShowAlert(string.Empty, (string)jd["msg"], true, "确定");
            SocketManage.Instance.ConnectLoginServer();
            SendUtilsPlatform.SendRequestUserInfo();
            // GameObject.Find returns a single MessageBox clone, so only that one box is
            // destroyed.
            NGUITools.Destroy(GameObject.Find("MessageBox(Clone)"));
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, (string)jd["msg"], true, "确定");
        }
    }
}
