/*
 * Downloads remote files with Unity's WWW inside coroutines and stores them under
 * Application.persistentDataPath, which Start copies into headpath. Avatar images are saved as
 * head<UserID>.jpg, and a "Common_Event_DownLoadFace_Finish" message then carries the user id;
 * WaitLoadByID later reads that same path back into a UITexture. The package path writes the
 * downloaded bytes to a fixed .apk file, opens it through a file URL and quits the application.
 * While that download runs, Update pushes its progress to BarManager every frame. Both paths build
 * their file names from headpath, so they rely on Start having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DownLoadManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance whose Awake runs becomes the singleton; later copies leave it
    /// unchanged.
    /// </summary>
    static DownLoadManager _instance;

    // 下载代理
    private WWW PackageWWW = null;
    /// <summary>
    /// Empty until Start runs; every saved or read file path is this prefix plus a fixed name.
    /// </summary>
    private string headpath = string.Empty;

    /**********************  Instance  **********************/
    public static DownLoadManager Instance
    {
        get { return _instance; }
    }
    /********************** Mono Behaviour **********************/
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    void Start()
    {
        headpath = Application.persistentDataPath;
    }

    // Update is called once per frame
    void Update()
    {
        // Progress is forwarded only while a package request exists and is unfinished; a
        // successful download sets PackageWWW back to null.
        if ((PackageWWW != null) && (!PackageWWW.isDone) && (BarManager.Instance != null))
        {
            BarManager.Instance.SetBar(PackageWWW.progress);
        }
    }

    void OnDestroy()
    {
    }

    void OnGUI()
    {
    }
    /********************** Public Functions **********************/
    public void StartDownLoadFace(string headUrl, uint UserID)
    {
        StartCoroutine(DownloadFace(headUrl, UserID));
    }

    IEnumerator DownloadFace(string headUrl, uint UserID)
    {
        WWW www = new WWW(headUrl);
        // Yielding the WWW suspends the coroutine until the request has finished.
        yield return www;

        byte[] bytes = www.bytes;
        if (bytes == null || bytes.Length == 0 || www == null)
        {
        }
        else
        {
            // Example: UserID 42 is written to headpath + "/head42.jpg", the same path
            // WaitLoadByID builds for user 42.
            Debug.Log("下载头像完成：" + headpath + "/head" + UserID.ToString() + ".jpg");
            File.WriteAllBytes(headpath + "/head" + UserID.ToString() + ".jpg", bytes);
            // Listeners are notified only after the file is on disk, so WaitLoadByID can read it
            // from then on.
            MessageEvent.Instance.SendMessage("Common_Event_DownLoadFace_Finish", UserID);
        }
    }

    public IEnumerator WaitLoadByID(uint userid, GameObject headimg)
    {
        // Waits one frame before checking for the file.
        yield return null;
        string path = headpath + "/head" + userid + ".jpg";
        // If no avatar file exists yet, the UITexture keeps whatever texture it had.
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            // A 1x1 texture is enough as a start, because LoadImage resizes it to the decoded
            // image's size.
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(bytes);
            headimg.GetComponent<UITexture>().mainTexture = texture;
        }
    }

    /* 下载安装包 */
    public void StartDownLoadInstPag(string url)
    {
        // 安装包更新,重新启动游戏
        if (url != string.Empty)
        {
            // 显示进度条
            UIManage.Instance.ShowPanel("Prefabs/UI/Common/LoadBar");

            // The LoadBar panel shown above is what Update's progress and the failure branch below
            // act on.
            StartCoroutine(DownLoadInstPag(url));
        }
        else
        {
            UIManage.Instance.ShowAlert(string.Empty, "数据提取出错，请重启游戏", true, "确定", null);
        }
    }
    private IEnumerator DownLoadInstPag(string url)
    {
        // Kept in the field rather than a local so Update can read its progress while the
        // coroutine waits.
        PackageWWW = new WWW(url);
        yield return PackageWWW;
        byte[] bytes = PackageWWW.bytes;
        if (bytes == null || bytes.Length == 0 || PackageWWW == null)
        {
            // On failure, the LoadBar clone created by StartDownLoadInstPag is removed before the
            // alert appears.
            if (GameObject.Find("LoadBar(Clone)") != null)
            {
                NGUITools.Destroy(GameObject.Find("LoadBar(Clone)"));
            }
            UIManage.Instance.ShowAlert(string.Empty, "下载失败,请重新登录!", true, "确定", null);
        }
        else
        {
            // The package is written first, then the bar is hidden, the file is opened by URL, the
            // field is cleared and the application quits.
            File.WriteAllBytes(headpath + "/lorlelix.apk", bytes);

            // 隐藏进度条
            if (BarManager.Instance != null)
            {
                BarManager.Instance.HideSelf();
            }

            OpenPackage();
            PackageWWW = null;
            Application.Quit();
        }
    }
    private void OpenPackage()
    {
        Application.OpenURL("file://" + headpath + "/lorlelix.apk");
    }
}
