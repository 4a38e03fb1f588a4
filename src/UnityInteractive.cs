/*
 * Connects the game to native iOS in-app purchase functions imported from "__Internal". Start
 * renames this object to "PayObject" so that native callbacks sent by object name can find it.
 * RequestBuy checks CanPurchase before it calls BuyPro. IOSIAPCallBack sorts the result text by
 * substrings and posts any receipt to the Apple pay web service. HttpFinish turns that service's
 * JSON reply into an alert.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using LitJson;

public class UnityInteractive : MonoBehaviour
{
    /// <summary>
    /// "__Internal" binds to functions that are linked statically into the iOS player.
    /// </summary>
    [DllImport("__Internal")]
    private static extern bool CanPurchase();

    [DllImport("__Internal")]
    private static extern void BuyPro(string prodnum);
    /// <summary>
    /// 产品ID
    /// </summary>
    static string product = string.Empty;
    // Use this for initialization
    void Start()
    {
        this.name = "PayObject";
    }

    public static void RequestBuy(string productID)
    {
        if (CanPurchase())
        {
            Debug.Log("can buy.");
            // Kept in the static field before the native purchase starts.
            product = productID;
            BuyPro(product);
        }
        else
        {
            Debug.Log("未知错误");
        }
    }


    /// <summary>
    /// 充值回调
    /// </summary>
    /// <param name="msg"></param>
    private void IOSIAPCallBack(string msg)
    {
        Debug.Log("IOSIAPCallBack:" + msg);
        NGUITools.SetActive(GameObject.Find("mask"), false);
        // The failure words are checked first and are case-sensitive, so a text that holds both
        // "failed" and "cancelled" counts as a failure.
        if (msg.IndexOf("error") != -1 || msg.IndexOf("failed") != -1)
        {
            UIManage.Instance.ShowAlert(string.Empty, "充值失败", true, "确定");
            return;
        }
        else if (msg.IndexOf("cancelled") != -1)
        {
            UIManage.Instance.ShowAlert(string.Empty, "充值取消", true, "确定");
            return;
        }
        else
        {
            // Any text that is not an error or a cancellation counts as the receipt. Its
            // Encoding.Default bytes are Base64-encoded so they travel as a plain form field.
            string receipt = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(msg));
            string url = Define.Web_server + "/webservice/applepay.aspx";
            System.Collections.Generic.Dictionary<string, string> datas = new System.Collections.Generic.Dictionary<string, string>();
            datas.Add("receipt", receipt);
            datas.Add("accounts", DataManager.Instance.UserData.username);
            HttpManage.Instance.Post(url, datas, HttpFinish);
        }
    }

    private void OnResponseBuy(string productID)
    {
        Debug.Log("OnResponseBuy:" + productID);
    }

    /// <summary>
    /// 苹果充值接口回调
    /// </summary>
    /// <param name="status"></param>
    /// <param name="content"></param>
    private void HttpFinish(bool status, string content)
    {
        Log.Debug(content);
        JsonData cmd = JsonMapper.ToObject(content);
        // Code 0 shows success. Any other code shows the server's msg text.
        if ((int)cmd["code"] == 0)
        {
            UIManage.Instance.ShowAlert(string.Empty, "充值成功", true, "确定");
            return;
        }
        UIManage.Instance.ShowAlert(string.Empty, (string)cmd["msg"], true, "确定");


    }
}
