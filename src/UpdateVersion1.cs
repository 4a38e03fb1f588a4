/*
 * Update prompt with two buttons. The update button hands the static addrUrl to DownLoadManager to
 * fetch the install package. The other button hides the prompt and sends
 * Common_Event_Check_VerSion through MessageEvent. HideSelf lets other code hide the prompt, and
 * Instance refers to the first instance that woke.
 */
using UnityEngine;

public class UpdateVersion1 : MonoBehaviour
{
    public GameObject UpdateNow;
    public GameObject DontUpdate;
    int Instalupdate = 0;
    public static string addrUrl = string.Empty;

    private static UpdateVersion1 _instance;
    public static UpdateVersion1 Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        } 
    }
    // Use this for initialization
    void Start()
    {
        if (UpdateNow != null)
        {
            UIEventListener.Get(UpdateNow).onClick = CallBackUpdate;
        }
        if (DontUpdate != null)
        {
            UIEventListener.Get(DontUpdate).onClick = CallBackDontUpdate;
        }
    }

    /// <summary>
    /// 提示现在更新事件
    /// </summary>
    /// <param name="bt"></param>
    private void CallBackUpdate(GameObject bt)
    {
        // addrUrl is static and starts empty, so it must be set before this click, and every
        // instance shares that value.
        DownLoadManager.Instance.StartDownLoadInstPag(addrUrl);
    }

    /// <summary>
    /// 提示不需要更新事件
    /// </summary>
    /// <param name="bt"></param>
    private void CallBackDontUpdate(GameObject bt)
    {
        UIManage.Instance.HidePanel(this.gameObject);
        MessageEvent.Instance.SendMessage("Common_Event_Check_VerSion", null);
    }

    /// <summary>
    /// 隐藏此界面
    /// </summary>
    public void HideSelf()
    {
        UIManage.Instance.HidePanel(this.gameObject);
    }

}
