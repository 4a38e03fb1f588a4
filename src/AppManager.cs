/*
 * Bootstraps the app and its managers. Start sets up the device, keeps the screen awake, caps the
 * frame rate at 30 and builds the OGDFFrame around a CmdDispatch. If a "Manager" object exists, it
 * also runs InitManager, which attaches the managers to this object, registers for five messages
 * and opens the login panel. Unity's FixedUpdate, Update and OnDestroy are passed on to the frame.
 * Of the registered messages, only the version-control one does any work: it copies server
 * settings and picks a forced update, a prompted update or a normal login.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class AppManager : MonoBehaviour, DFICommand
{
    /// <summary>
    /// Created in Start and driven every frame by the Unity callbacks below.
    /// </summary>
    private OGDFFrame m_OGDF;

    private CmdDispatch m_Dispatch;

    /// <summary>
    /// These names go to RegMultiCmd, and Execute switches on the same strings, so the two lists
    /// must stay in step.
    /// </summary>
    private string[] m_Events = new string[]{
      "Init_Check_IP",
      "Init_Check_Update",
      "Socket_Event_Connect_Error",
      "MDM_GP_LOGIN_SUB_GP_VERSION_CONTROL",
      "Notice_UpdataVersion",
    };
    // Use this for initialization
    void Start()
    {
		Device.Run();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.targetFrameRate = 30;

        m_Dispatch = new CmdDispatch();

        m_OGDF = new OGDFFrame(m_Dispatch);

        // Without an object named "Manager" in the scene, only the frame is set up and no manager,
        // message or UI is created.
        GameObject mgrObj = GameObject.Find("Manager");

        if (mgrObj != null)
        {   
            //初始化管理器（泛化）
            StartCoroutine(InitManager());
        }
        
    }


    /// <summary>
    /// 初始化游戏数据 成本比较高
    /// </summary>
    /// <returns></returns>
    IEnumerator InitManager()
    {
       
        // Keeps this object and every component added below alive across scene loads.
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<MessageEvent>();
        gameObject.AddComponent<UIManage>();
        gameObject.AddComponent<SocketManage>();
        gameObject.AddComponent<DataManager>();
        gameObject.AddComponent<AudioListener>();
        // The first AudioSource is passed to SoundManager.Init as music and the second as sound,
        // so the order of these two lines matters.
        AudioSource music = gameObject.AddComponent<AudioSource>();
        AudioSource sound = gameObject.AddComponent<AudioSource>();
        SoundManager soundManager = gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<HttpManage>();
        gameObject.AddComponent<DownLoadManager>();
        gameObject.AddComponent<RoomManager>();
        gameObject.AddComponent<BaoFangManager>();
        gameObject.AddComponent<LocationHelp>();
        
        soundManager.Init(music, sound);
        gameObject.AddComponent<GotyeManager>();

        // Message registration, the loading screen and the login panel come only after this yield,
        // once all components above have been added.
        yield return new WaitForEndOfFrame();

        MessageEvent.Instance.RegMultiCmd(this, m_Events);
        UIManage.Instance.ShowLoading(0);

        GameObject login = Resources.Load("Prefabs/UI/Login/LoginPanel")as GameObject;
        // The loaded prefab is instantiated under the scene object named "UI Root".
        NGUITools.AddChild(GameObject.Find("UI Root"), login);

    }


    // Update is called once per frame
    void FixedUpdate()
    {
        m_OGDF.FixedUpdate();
    }

    void Update()
    {
        m_OGDF.Update();
    }

    void OnDestroy()
    {
        m_OGDF.OnDestroy();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        
        // Losing focus sends "{8}" and regaining it sends "{9}" through Send_Game_Chat, and only
        // when MessageEvent exists.
        if (!focusStatus)
        {
            string message = "{8}";
            if (MessageEvent.Instance != null)
            {
                MessageEvent.Instance.SendMessage("Send_Game_Chat", message);
            }
        }
        else
        {
            string message = "{9}";
            if (MessageEvent.Instance != null)
            {
                MessageEvent.Instance.SendMessage("Send_Game_Chat", message);
            }
        }
    }

    void OnApplicationQuit()
    {
     
    }



    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case "Init_Check_IP":
                break;
            case "Init_Check_Update":
                break;
            case "Socket_Event_Connect_Error":
                break;
            case "MDM_GP_LOGIN_SUB_GP_VERSION_CONTROL":
                // Body must be a CMD_GP_Version here; any other type makes the cast throw.
                VersionControl((CMD_GP_Version)message.Body);
                break;
            case "Notice_UpdataVersion":
                break;
            default:
                break;
        }
    }

    //处理登录版本的消息
    void VersionControl(CMD_GP_Version Version)
    {
        Global.ServerContral = (int)Version.dwServerContral;
        Debug.Log("Version.dwServerContral = " + Version.dwServerContral);
        // The URL bytes are turned into text with Utility's platform encoding before being stored
        // for the update panel.
        UpdateVersion1.addrUrl = Utility.GetPlatfromEncodingString(Version.szUrlContent);
        Global.isActivityTime = Version.bNewVersion;
        UpdataVersion(Version.cbAllowConnect);
    }

    void UpdataVersion(byte AllowConnect)
    {
        // 2 opens the forced-update panel UpdateVer1 and 1 opens the prompt panel UpdateVer2; any
        // other value, e.g. 0, sends Common_Event_Check_VerSion to continue the normal login.
        if (AllowConnect == 2)
        {
            Debug.Log("-----------强制更新了-------------");
            UIManage.Instance.ShowPanel("Prefabs/UI/UpdateVer/UpdateVer1");
        }
        else if (AllowConnect == 1)
        {
            Debug.Log("-----------提示更新了-------------");
            UIManage.Instance.ShowPanel("Prefabs/UI/UpdateVer/UpdateVer2");
        }
        else
        {
            Debug.Log("-----------正常登录-------------");
            MessageEvent.Instance.SendMessage("Common_Event_Check_VerSion", null);
        }
    }
}
