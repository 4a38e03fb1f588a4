// Stands in for the WeChat plugin (sign-in and share) on a device where WeChat is not installed:
// Login answers the way the plugin does then, shares only print what would have been shared.
using UnityEngine;

public static class Wechat
{
    /// <summary>Sends "exec=installed&amp;..." (WeChat missing) to WechatCallback of the platform's bridge object.</summary>
    public static void Login()
    {
        string bridge = Application.platform == RuntimePlatform.IPhonePlayer ? "IOSBridge" : "AndroidBridge";
        foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
            if (mb.GetType().Name == bridge)
            {
                mb.gameObject.SendMessage("WechatCallback", "exec=installed&installed=0");
                return;
            }
        Debug.Log("[Wechat] no " + bridge + " in the scene to answer the login");
    }

    public static void Share(string url, string title, string description, string text)
    {
        Debug.Log("[Wechat] share link " + url + " title=" + title + " description=" + description + " text=" + text);
    }

    public static void SharePicture(string file) { Debug.Log("[Wechat] share picture " + file); }

    public static void ShareAiPayPicture(string file) { Debug.Log("[Wechat] share picture (AiPay) " + file); }
}
