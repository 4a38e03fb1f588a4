/*
 * Creates and removes NGUI prefabs loaded from Resources under the object named UI Root, through
 * one shared instance. Panels, scenes and main groups are kept in lists, and showing a new one
 * destroys the earlier ones of that kind first. Dialogs such as the tip, message box and mask are
 * found again by name, using the (Clone) suffix Unity gives to copies. Panels go inside a shared
 * Mask(Clone) and scenes inside a SceneUIRoot(Clone) container, and hiding either one removes its
 * container too. The hide methods call Resources.UnloadUnusedAssets after destroying objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManage :MonoBehaviour
{
    private static UIManage _instance;

    public static UIManage Instance
    {
        get { return _instance; }
    }

    Coroutine WaitCor;
    private GameObject loadingPanel;
    

    List<GameObject> messageBoxList = new List<GameObject>();
    List<GameObject> panelList = new List<GameObject>();
    List<GameObject> alertList = new List<GameObject>();

    List<GameObject> sceneList = new List<GameObject>();
    List<GameObject> pfbList = new List<GameObject>();

    List<GameObject> mainGroupList = new List<GameObject>();
    public MainGroup CurrentGroup;



    private GameObject mUIRoot;
	public GameObject UIRoot {
		
		get {
			// The lookup repeats whenever the cached root is missing or destroyed, since a
			// destroyed Unity object compares equal to null.
			if(mUIRoot == null) {
				mUIRoot = GameObject.Find("UI Root");
			}
			return mUIRoot;
		}
	}

    void Awake() {
        // Only the first UIManage to wake becomes the instance; later ones leave it unchanged.
        if (_instance == null)
        {
            _instance = this;
        }

    }

    // Use this for initialization
    void Start()
    {
        Log.Debug("UI Manager Start");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init()
    {
        
    }

    public GameObject ShowPrefabs(string prefab, string panelname, GameObject parent = null)
    {     
        // Returns null without creating anything when an object named panelname plus (Clone)
        // already exists, so callers must handle null. The other overload has no such check.
        if (GameObject.Find(panelname + "(Clone)") != null)
            return null;

        GameObject obj = Resources.Load<GameObject>(prefab);
        if (parent == null)
        {
            parent = UIRoot;
        }
        obj = NGUITools.AddChild(parent, obj);
        return obj;
    }

    public GameObject ShowPrefabs(string prefab, GameObject parent = null)
    {
        GameObject obj = Resources.Load<GameObject>(prefab);
        if (parent == null)
        {
            parent = UIRoot;
        }
        obj = NGUITools.AddChild(parent, obj);
        return obj;
    }

    public void HidePrefabs(GameObject panel)
    {
        NGUITools.Destroy(panel);
        Resources.UnloadUnusedAssets();
    }


    #region Panel

    /// <summary>
    /// Shows the panel.
    /// </summary>
    public void ShowPanel(string prefab)
    {
        // Only one panel is kept: every earlier panel is destroyed before the new one is added.
        if (panelList.Count > 0)
        {
            foreach (var go in panelList)
            {
                NGUITools.Destroy(go);
            }
            Resources.UnloadUnusedAssets();
            panelList.Clear();
        }

        // FindChild searches only the direct children of the UI root.
        Transform maskTran =  UIRoot.transform.FindChild("Mask(Clone)");
        GameObject mask = null;
        if (maskTran == null)
        {
            mask = Resources.Load<GameObject>("Prefabs/UI/Mask");
            mask = NGUITools.AddChild(UIRoot, mask);
        }
        else
        {
            mask = GameObject.Find("Mask(Clone)");
        }

        GameObject pfb = Resources.Load<GameObject>(prefab);
        // The panel is parented to the mask, so destroying the mask in HidePanel also removes any
        // panel still under it.
        pfb = NGUITools.AddChild(mask, pfb);
        panelList.Add(pfb);
    }

    /// <summary>
    /// Hides the panel.
    /// </summary>
    /// <param name="panel">Panel.</param>
    public void HidePanel(GameObject panel)
    {
        // Remove does nothing when the object was never in panelList, as with the tip that
        // CommonTipManager closes.
        panelList.Remove(panel);
        NGUITools.Destroy(panel);

        Transform maskTran = UIRoot.transform.FindChild("Mask(Clone)");
        if (maskTran != null)
        {
            NGUITools.Destroy(maskTran.gameObject);
        }

        Resources.UnloadUnusedAssets();
    }

    public void ShowCommonTip(string title, string problem, string solution, string btnname, UIEventListener.VoidDelegate okFunc)
    {
        if (UIRoot != null)
        {
            // The tip is not kept in any list; HideCommonTip finds it by name.
            GameObject alert = Resources.Load<GameObject>("Prefabs/UI/CommonTip");
            alert = NGUITools.AddChild(UIRoot, alert);
            alert.GetComponent<CommonTipManager>().SetLableInfo(title, problem, solution, btnname, okFunc);
        }

    }

    public void HideCommonTip()
    {
        // GameObject.Find returns one match, so with several tips open each call removes only one.
        if (GameObject.Find("CommonTip(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("CommonTip(Clone)"));
        }

        Resources.UnloadUnusedAssets();
    }

    public void ShowMessageBox(string title, string content, UIEventListener.VoidDelegate okFunc, UIEventListener.VoidDelegate cancelFunc)
    {
        if (UIRoot != null)
        {
            GameObject alert = Resources.Load<GameObject>("Prefabs/UI/MessageBox");
            alert = NGUITools.AddChild(UIRoot, alert);

            UIMessagebox controller = alert.GetComponent<UIMessagebox>();
            controller.Content = content;
            // A null cancelFunc makes the cancel button close the box, while a null okFunc leaves
            // the OK button's handler unchanged.
            controller.SetCancelClickFunc(cancelFunc);
            controller.SetOkBtnClickFunc(okFunc);
        }
    }

    public void HideMessageBox()
    {
        if (GameObject.Find("MessageBox(Clone)") != null)
        {
            NGUITools.Destroy(GameObject.Find("MessageBox(Clone)"));
        }


        Resources.UnloadUnusedAssets();
    }

    public void ShowAlert(string title, string content, bool okBtn = true, string okBtnStr = "确定", UIEventListener.VoidDelegate okFunc = null)
    {
        // Each call adds another alert; HideAlert removes the exact object passed to it.
        GameObject alert = Resources.Load<GameObject>("Prefabs/UI/AlertPrefab");
        alert = NGUITools.AddChild(UIRoot, alert);

        AlertController controller = alert.GetComponent<AlertController>();
        controller.SetAlert(title, content, okBtn, okBtnStr, okFunc);
    }

    public void HideAlert(GameObject alert)
    {
        NGUITools.Destroy(alert);
        Resources.UnloadUnusedAssets();
    }

    #endregion



    public void ShowMainGroup(MainGroup groupEnum)
    {
        // Earlier groups are destroyed first, so only one main group exists at a time.
        if (mainGroupList.Count > 0)
        {
            foreach (var go in mainGroupList)
            {
                NGUITools.Destroy(go);
            }

            mainGroupList.Clear();
            Resources.UnloadUnusedAssets();
        }
        
        GameObject group = null;
        // Each case records the chosen group in CurrentGroup before loading. The two match groups
        // come from the Match folder and the rest from Main.
        switch (groupEnum)
        {
            case MainGroup.GameGroup:
                CurrentGroup = MainGroup.GameGroup;
                group = Resources.Load("Prefabs/UI/Main/GameGroup") as GameObject;
                break;

            case MainGroup.RoomGroup:
                CurrentGroup = MainGroup.RoomGroup;
                group = Resources.Load("Prefabs/UI/Main/RoomGroup") as GameObject;
                break;

            case MainGroup.MatchGroup:
                CurrentGroup = MainGroup.MatchGroup;
                group = Resources.Load("Prefabs/UI/Match/MatchGroup") as GameObject;
                break;

            case MainGroup.TailorGroup :
                CurrentGroup = MainGroup.TailorGroup;
                group = Resources.Load("Prefabs/UI/Main/TailorGroup") as GameObject;
                break;

            case MainGroup.MatchListGroup:
                CurrentGroup = MainGroup.MatchListGroup;
                group = Resources.Load("Prefabs/UI/Match/MatchListGroup") as GameObject;
                break;
        }

        group = NGUITools.AddChild(UIRoot, group);
        mainGroupList.Add(group);
    }

    public void ShowScene(string sceneName)
    {
        if (sceneList.Count > 0)
        {
            foreach (var go in sceneList)
            {
                NGUITools.Destroy(go);
            }

            sceneList.Clear();
            Resources.UnloadUnusedAssets();
        }

        // The SceneUIRoot(Clone) container is created on first use and reused while it exists;
        // each scene prefab is added inside it.
        Transform sceneTran = UIRoot.transform.FindChild("SceneUIRoot(Clone)");
        GameObject scene = null;
        if (sceneTran == null)
        {
            scene = Resources.Load("Prefabs/UI/Common/SceneUIRoot") as GameObject;
            scene = NGUITools.AddChild(UIRoot, scene);
        }
        else
        {
            scene = sceneTran.gameObject;
        }
        // sceneName is a Resources path, not a Unity scene name.
        GameObject pfb = Resources.Load(sceneName) as GameObject;
        pfb = NGUITools.AddChild(scene, pfb);
        sceneList.Add(pfb);
    }

    public void HideScene(GameObject scene)
    {
        sceneList.Remove(scene);
        NGUITools.Destroy(scene);

        Transform sceneTran = UIRoot.transform.FindChild("SceneUIRoot(Clone)");
        if (sceneTran != null)
        {
            // Destroying the container also removes any other scene still inside it.
            NGUITools.Destroy(sceneTran.gameObject);
        }

        Resources.UnloadUnusedAssets();
    }

    #region Loading

    public void ShowLoading(float outtime = 0)
    {
        // Only one loading panel exists at a time. A call while it is still alive does nothing and
        // ignores the new outtime.
        if (loadingPanel == null)
        {
            loadingPanel = Resources.Load("Prefabs/UI/Common/Loading") as GameObject;
            loadingPanel = NGUITools.AddChild(UIRoot, loadingPanel);

            // An outtime of 0 keeps the prefab's TimeOutDestroy value. The prefab must carry a
            // TimeOutDestroy component.
            if (outtime != 0)
            {
                loadingPanel.GetComponent<TimeOutDestroy>().Time = outtime;                
            }

        }
    }

    public void LoadingOutTime()
    {
    }

    public void HideLoading()
    {
        // If TimeOutDestroy has already removed the panel, the field compares equal to null and
        // nothing happens.
        if (loadingPanel != null)
        {
            NGUITools.Destroy(loadingPanel);
            Resources.UnloadUnusedAssets();
        }
    }

    public GameObject ShowMask()
    {
        // Reuses any object named Mask(Clone) anywhere in the hierarchy, so ShowPanel's mask is
        // shared with callers of this method.
        GameObject mask = GameObject.Find("Mask(Clone)");

        if (mask == null)
        {
            mask = Resources.Load<GameObject>("Prefabs/UI/Mask");
            mask = NGUITools.AddChild(UIRoot, mask);
        }

        return mask;
    }

    public void HideMask()
    {
        GameObject mask = GameObject.Find("Mask(Clone)");
        if (mask != null)
        {
            NGUITools.Destroy(mask);
            Resources.UnloadUnusedAssets();
        }
    }

    #endregion

    #region SysMSG

    /// <summary>
    /// 系统公告消息
    /// </summary>
    /// <param name="msg"></param>
    public void ShowSysMsg(string msg)
    {
        MsgPanelManager.Instance.AddMsg(msg);
    }

    #endregion

    #region 聊天

    public void ShowChatPanel()
    {
        GameObject chat = Resources.Load("Prefabs/UI/GameChat/GameChatPanel") as GameObject;
        // The chat panel is not kept in any list.
        NGUITools.AddChild(UIRoot, chat);
    }


    #endregion



    public void ClearTransformChild(GameObject go)
    {
        if (go != null)
        {
            // The loop relies on NGUITools.Destroy detaching the child from go right away. A
            // destroy that left childCount unchanged would keep the loop on the same child.
            while (go.transform.childCount > 0)
            {
                NGUITools.Destroy(go.transform.GetChild(0).gameObject);
            }
        }

        Resources.UnloadUnusedAssets();
    }

    public bool IsHaveGameObject()
    {
        // True when an object named GamePanel(Clone) exists anywhere in the hierarchy.
        return GameObject.Find("GamePanel(Clone)")!=null;
    }
}
