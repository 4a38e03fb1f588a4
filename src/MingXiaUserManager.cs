/*
 * Lists users page by page. SearchUser sends a GET to the mingxiaUserid service with a page number
 * and the user's id and token, and HttpFinish rebuilds Grid with one UserItem per row of the JSON
 * reply. Pages hold ten rows, and the arrow buttons move curPage within 1..AllPage and search
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MingXiaUserManager : MonoBehaviour {

	public GameObject Grid,btn_Left,btn_Right,Page;
	private int curPage = 1, AllPage = 1;

	// Use this for initialization
	void Start () {
		if (btn_Left != null)
		{
			UIEventListener.Get(btn_Left).onClick = LeftOnClickEvent;
		}
		if (btn_Right != null)
		{
			UIEventListener.Get(btn_Right).onClick = RightOnClickEvent;	
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The reply uses curPage, not this argument, to size the page and fill the label, so callers
	/// keep the two in step.
	/// </summary>
	public void SearchUser(int Page)
	{
		string url = Define.Web_server + "/webservice/mingxiaUserid.aspx";
		Dictionary<string,string>param = new Dictionary<string, string>();
		param.Add("page", Page.ToString());
		param.Add("myid", DataManager.Instance.UserData.userID.ToString());
		param.Add("token", DataManager.Instance.UserData.token);
		HttpManage.Instance.Get(url, param, HttpFinish);
	}

	void HttpFinish(bool success, string content)
	{
		// On network failure the grid is left as it was and the alert appends the returned
		// content.
		if (!success)
		{
			UIManage.Instance.ShowAlert(string.Empty, "由于网络原因，成员查找失败，请稍候再试！www download fail,"+content
							, true, "确定", null);
			return;
		}
		while (Grid.transform.childCount>0)
		{
			NGUITools.Destroy(Grid.transform.GetChild(0));
		}
		JsonData json = JsonMapper.ToObject(content);
		if ((int)json["code"] == 0)
		{
			int allcount = (int)json["allcount"];
			if (allcount == 0)
			{
				return;	
			}
			// Ceiling division: 31 rows give 4 pages, and the last page then holds 31 % 10 = 1
			// row.
			if (allcount % 10 == 0)
			{
				AllPage = allcount / 10;	
			}
			else
			{
				AllPage = allcount / 10 + 1;
			}
			int count;
			if (curPage == AllPage)
			{
				count = allcount % 10 == 0 ? 10 : allcount % 10;
			}
			else
			{
				count = 10;
			}
            Page.GetComponent<UILabel>().text = curPage.ToString() + " / " + AllPage.ToString();		
			for (int i = 0; i < count; ++i)
			{
				string userid = (string)json["arrays"][i]["userid"];
				string accounts = (string)json["arrays"][i]["accounts"];
                GameObject userItem = Resources.Load("Prefabs/UI/Userinfo/UserItem") as GameObject;
                userItem = NGUITools.AddChild(Grid, userItem);
                // SetInfo takes the account name first and the id second.
                userItem.GetComponent<UserItem>().SetInfo(accounts, userid);
                Grid.GetComponent<UIGrid>().Reposition();
                Grid.GetComponent<UIGrid>().repositionNow = true;
			}
		}
		else
		{
			UIManage.Instance.ShowAlert(string.Empty, json["msg"].ToString(), true, "确定", null);
		}
	}

	void LeftOnClickEvent (GameObject btn)
	{
		if (curPage > 1)
		{
			curPage -= 1;
			SearchUser(curPage);	
		}
	}
	
	void RightOnClickEvent (GameObject btn)
	{
		if (curPage < AllPage)
		{
			curPage += 1;
			SearchUser(curPage);	
		}
	}

}
