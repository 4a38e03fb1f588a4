/*
 * Runs a paged search panel. The search button, or another panel, calls StartSearch, which clears
 * Grid and sends a GET to the mingxiaqunzhu service with the page, the user's id and token, and
 * optional user id and date filters. HostHttpFinish parses the JSON reply, works out the page
 * count at ten rows per page, and adds one Hostitem prefab per row. curPage and allPage are shared
 * by the reply handler and the arrow buttons, which move one page and search again.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Diagnostics;

public class HostPanelManager : MonoBehaviour {
	public UIInput ipt_ID, ipt_StartTime, ipt_EndTime;
	public GameObject btn_Search, Grid;
	/// <summary>
	/// The arrow checks keep curPage within 1..allPage; allPage is recomputed on every non-empty
	/// reply.
	/// </summary>
	int curPage = 1, allPage = 1;

	public GameObject btn_Leftpage,btn_Rightpage,PageLabel;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(btn_Search).onClick = SearchOnClick;
        UIEventListener.Get(btn_Leftpage).onClick = btn_LeftOnClick;
        UIEventListener.Get(btn_Rightpage).onClick = btn_RightOnClick;
	}

	void SearchOnClick(GameObject go)
	{
		curPage = 1;
		StartSearch(1);
	}


	/// <summary>
	/// The reply handler sizes the page and fills the label from curPage, not from this argument,
	/// so callers set curPage to match first.
	/// </summary>
	public void StartSearch(int page)
	{
		while (Grid.transform.childCount>0)
		{
			NGUITools.Destroy(Grid.transform.GetChild(0));
		}
		string url = Define.Web_server+"/webservice/mingxiaqunzhu.aspx";
		Dictionary<string,string>param = new Dictionary<string, string>();
		param.Add("page", page.ToString());
		param.Add("myid", DataManager.Instance.UserData.userID.ToString());
		if(!string.IsNullOrEmpty(ipt_ID.value))
		{
			param.Add("userid", ipt_ID.value);
		}
		// Dates filter only when both are filled in; with either one blank, no range is sent.
		// Equal dates stop with an alert and send nothing.
		if(!string.IsNullOrEmpty(ipt_StartTime.value)&&!string.IsNullOrEmpty(ipt_EndTime.value))
		{
            if (ipt_StartTime.value == ipt_EndTime.value)
            {
                UIManage.Instance.ShowAlert(string.Empty, "开始日期和结束日期不能相同！请重新输入", true, "确定", null);
                return;
            }
			param.Add("rbeg", ipt_StartTime.value);
			param.Add("rend", ipt_EndTime.value);
		}
		param.Add("token", DataManager.Instance.UserData.token);
		
		HttpManage.Instance.Get(url, param, HostHttpFinish);
	}

	void HostHttpFinish(bool success, string content)
	{
		// Cleared again on reply, so only this reply's rows remain in the grid.
		while (Grid.transform.childCount>0)
		{
			NGUITools.Destroy(Grid.transform.GetChild(0));
		}
        // Any exception while reading the reply or building rows, such as text that is not JSON or
        // a missing key, ends in the catch's generic alert.
        try
        {
            UIManage.Instance.HideLoading();
            JsonData json = JsonMapper.ToObject(content);
            if ((int)json["code"] == 0)
            {
                int allcount = (int)json["allcount"];
                if (allcount == 0)
                {
                    // With no rows the grid stays empty and the page label keeps its old text.
                    return;
                }
                // Ceiling of allcount / 10: 23 rows give 3 pages, 20 rows give 2.
                allPage = allcount % 10 == 0 ? (allcount / 10) : (allcount / 10 + 1);
                PageLabel.GetComponent<UILabel>().text = curPage + "/" + allPage;

                int count;

                // Only the last page can be short: 23 rows on page 3 give 3 items, while 20 rows
                // on page 2 give a full 10.
                if (curPage == allPage)
                {
                    count = allcount % 10 == 0 ? 10 : allcount % 10;
                }
                else
                {
                    count = 10;
                }
                for (int i = 0; i < count; i++)
                {
                    string detail = (string)json["arrays"][i]["detail"];
                    string paydate = (string)json["arrays"][i]["paydate"];
                    string paymoney = (string)json["arrays"][i]["paymoney"];
                    GameObject hostitem = UIManage.Instance.ShowPrefabs(
                        "Prefabs/UI/Userinfo/Hostitem", Grid);
                    hostitem.GetComponent<HostItem>().SetInfo(detail, paydate, paymoney);
                }
                Grid.GetComponent<UIGrid>().Reposition();
                Grid.GetComponent<UIGrid>().repositionNow = true;
            }
            else
            {
                UIManage.Instance.ShowAlert(string.Empty, (string)json["msg"], true, "确定", null);
            }
        }
        catch (System.Exception)
        {
            UnityEngine.Debug.Log("查询失败");
            UIManage.Instance.ShowAlert(string.Empty, "查询失败", true, "确定", null);
        }
        

		
	}

	void btn_LeftOnClick(GameObject go)
	{
		if (curPage > 1)
		{
			curPage--;
			StartSearch(curPage);
		}
	}

	void btn_RightOnClick(GameObject go)
	{
		if (curPage < allPage)
		{
			curPage++;
			StartSearch(curPage);
		}
	}
}
