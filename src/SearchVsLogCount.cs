/*
 * Popup that asks the server for one player's match count on a given date. The confirm button
 * checks both inputs and sends a GET to the TodayDZJL service with the caller's id and token. The
 * reply is shown in an alert, and then the popup destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SearchVsLogCount : MonoBehaviour {

	public UIInput Time,UserID;

	public GameObject btn_Sure,btn_Cancel;

	// Use this for initialization
	void Start () {
		if (btn_Sure != null)
		{
			UIEventListener.Get(btn_Sure).onClick = SearchOnClickEvent;	
		}
		if (btn_Cancel != null)
		{
			UIEventListener.Get(btn_Cancel).onClick = CancelOnClickEvent;	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SearchOnClickEvent (GameObject btn)
	{
		// Both fields are required; an empty user id is reported before an empty date, and nothing
		// is sent.
		if (UserID.value == null || UserID.value == string.Empty)
		{
			UIManage.Instance.ShowAlert(string.Empty, "请输入查询用户ID"
							, true, "确定", null);
			return;
		}
		if (Time.value == null || Time.value == string.Empty)
		{
			UIManage.Instance.ShowAlert(string.Empty, "请输入查询日期"
							, true, "确定", null);
			return;
		}
		string url = Define.Web_server + "/webservice/TodayDZJL.aspx";
		Dictionary<string, string>param = new Dictionary<string, string>();
		param.Add("userid",DataManager.Instance.UserData.userID.ToString());
		param.Add("chaUserid",UserID.value);
		param.Add("dttime",Time.value);
		param.Add("FromToken",DataManager.Instance.UserData.token);
		HttpManage.Instance.Get(url, param, HttpFinishVsLog);
	}

	void HttpFinishVsLog(bool success, string content)
	{
		// On network failure the popup stays open, so the query can be retried.
		if (!success)
		{
			UIManage.Instance.ShowAlert(string.Empty, "由于网络问题，对战局数查找失败，请稍候再试！www download fail，"+content
							, true, "确定", null);
			return;
		}
		JsonData json = JsonMapper.ToObject(content);
		if ((int)json["code"] == 0)
		{
			// On code 0 the arrays field holds a single integer rather than a list.
			UIManage.Instance.ShowAlert(string.Empty, "该玩家今日的对战局数是：" + (int)json["arrays"]
							, true, "确定", null);	
		}
		else
		{
			UIManage.Instance.ShowAlert(string.Empty, json["msg"].ToString()
							, true, "确定", null);	
		}

		// Runs for both success and server error codes, so the popup closes after either alert.
		CancelOnClickEvent(this.gameObject);
	}

	void CancelOnClickEvent (GameObject btn)
	{
		NGUITools.Destroy(this.gameObject);
	}
}
