using UnityEngine;

/// <summary>
/// Receives purchase results sent in from the native side and shows them as alerts.
/// </summary>
public class AndroidCallback : MonoBehaviour
{

	private  string message ="123";
    // Use this for initialization
    void Start()
    {
	   
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 充值回调 
    /// </summary>
    /// <param name="msg"></param>
	public  void MegCallback(string msg)
    {
		// The result "0" counts as success; any other string counts as failure.
		message = msg;
		if(message=="0")
		{		
			UIManage.Instance.ShowAlert(string.Empty ,"充值成功",true,"确定");
		}
		else
		{		
			UIManage.Instance.ShowAlert(string.Empty ,"充值失败",true,"确定");
		}
		// Both outcomes hide the "mask" overlay so the screen accepts input again.
		NGUITools.SetActive(GameObject.Find("mask"), false);
    }


    /// <summary>
    /// 苹果充值回调
    /// </summary>
    /// <param name="msg"></param>
    public void onPaymentCallBack(string msg)
    {
        if (msg == "充值成功")
        {
            UIManage.Instance.ShowAlert(string.Empty, msg, true, "确定");
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, msg, true, "确定"); 
        }
        NGUITools.SetActive(GameObject.Find("mask"), false);
    }

    public void ShowAlert(string msg)
    {
		UIManage.Instance.ShowAlert(string.Empty ,msg,true,"确定");
    }

	/// <summary>
	/// 头像回调 
	/// </summary>
	/// <param name="msg"></param>
	public void HeadImage(string msg)
	{
	}

		
}
