/*
 * Settings panel that shows buttons by context, applies volume sliders and on/off switches to
 * SoundManager, and handles leaving the room, switching account and opening the VIP panel. Start
 * shows btn_DisGame and hides the exchange-account and exit-room buttons when GameManager.Instance
 * exists. It shows the group owner button when that holds and the user has right bit 128. It then
 * wires the buttons and subscribes to every active UISlider in the scene. Slider values are saved
 * in PlayerPrefs as MusicVolume and SoundVolume, and switch states are restored from EfSound and
 * BgSound.
 */
using UnityEngine;

public class SettingPanelManager : MonoBehaviour
{
    //开关
    public GameObject  musicbtnonoff;
    public GameObject soundbtnonoff;

    //功能按钮
    public GameObject btn_DisGame;//解散房间
    public GameObject btn_ExitGame;//退出房间
    public GameObject btn_ExchangeAccount;//切换账号

    //群主操作
    public GameObject btn_qunzhuOperate;

    //退出游戏
    public GameObject btn_exit;

    bool MusicTouch;
    bool SoundTouch;

    void Start()
    {
        //在游戏界面
        if (GameManager.Instance != null)
        {
            btn_DisGame.SetActive(true);
            btn_ExchangeAccount.SetActive(false);
            btn_ExitGame.SetActive(false);
        }

        //群主
        if ((DataManager.Instance.UserData.UserRight & 128) != 0 && GameManager.Instance!=null)
            {
                btn_qunzhuOperate.SetActive(true);
            }

        if (btn_DisGame != null)
        {
            UIEventListener.Get(btn_DisGame).onClick = DisGameEvent;
        }
        if (btn_ExitGame != null)
        {
            UIEventListener.Get(btn_ExitGame).onClick = ExitGameEvent;
        }
        if (btn_ExchangeAccount != null)
        {
            UIEventListener.Get(btn_ExchangeAccount).onClick = ExchangeAccountEvent;
        }
        if (btn_exit != null)
        {
            UIEventListener.Get(btn_exit).onClick = ExitEvent;
        }
        if (btn_qunzhuOperate != null)
        {
            UIEventListener.Get(btn_qunzhuOperate).onClick = QunZhuOperateEvent;
        }
        // FindObjectsOfType returns sliders from the whole scene, not only this panel's, so
        // OnSliderValueChange filters them by parent name.
        UISlider[] sliders = FindObjectsOfType<UISlider>();
        foreach (var slider in sliders)
        {
            EventDelegate.Add(slider.onChange, OnSliderValueChange);
        }
        if (musicbtnonoff != null)
        {
            UIEventListener.Get(musicbtnonoff).onClick = MusicBtnOnOff;
        }
        if (soundbtnonoff != null)
        {
            UIEventListener.Get(soundbtnonoff).onClick = SoundBtnOnOff;
        }
        SetSoundButtonState();
    }

    //背景音乐调节
    private void OnSliderValueChange()
    {
        // UIProgressBar.current is the slider raising the change. Its parent's name, MusicControl
        // or SoundControl, selects the channel, and any other slider is ignored.
        Transform trans = UIProgressBar.current.transform;
        if (trans.parent.name.Equals("MusicControl"))
        {
            Debug.Log("调背景音乐大小:" + trans.GetComponent<UISlider>().value);
            // The first change event per channel only restores the saved PlayerPrefs volume to the
            // slider and SoundManager; later events apply and save new values. A key never saved
            // reads as 0.
            if (!MusicTouch)
            {
                MusicTouch = true;
                Debug.Log("Music:" + PlayerPrefs.GetFloat("MusicVolume"));
                trans.GetComponent<UISlider>().value = PlayerPrefs.GetFloat("MusicVolume");
                SoundManager.Instance.MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
                return;
            }
            SoundManager.Instance.MusicVolume = trans.GetComponent<UISlider>().value;
            PlayerPrefs.SetFloat("MusicVolume", trans.GetComponent<UISlider>().value);
            return;
        }
        else if (trans.parent.name.Equals("SoundControl"))
        {           
            if (!SoundTouch)
            {
                trans.GetComponent<UISlider>().value = PlayerPrefs.GetFloat("SoundVolume");
                SoundManager.Instance.SoundVolume = PlayerPrefs.GetFloat("SoundVolume");
                SoundTouch = true;
                return;
            }
            SoundManager.Instance.SoundVolume = trans.GetComponent<UISlider>().value;
            PlayerPrefs.SetFloat("SoundVolume", trans.GetComponent<UISlider>().value);
            Debug.Log("调音效大小:" + trans.GetComponent<UISlider>().value);
        }
        return;
    }

    //解散房间
    private void DisGameEvent(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        // The dissolve request goes out as a MessageEvent message, and the panel hides right
        // after.
        MessageEvent.Instance.SendMessage("Game_Event_OnClick_Dissmission", null);
        UIManage.Instance.HidePanel(this.gameObject);
    }

    //退出游戏
    private void ExitGameEvent(GameObject btn)
    {
        Application.Quit();        
    }

    //切换账号
    private void ExchangeAccountEvent(GameObject btn)
    {
        Global.IsChangeID = true;
        SoundManager.Instance.PlayButtonSound();
        SocketManage.Instance.CloseSoket(SocketCode.LoginSever);    
        UIManage.Instance.HidePanel(this.gameObject);
        GameObject mainPanel = GameObject.Find("MainPanel(Clone)");
        if (mainPanel != null)
        {
            NGUITools.Destroy(mainPanel);
        }
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Login/LoginPanel", "LoginPanel", null);
    }

    //退出
    private void ExitEvent(GameObject btn)
    {
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.HidePanel(this.gameObject);
    }


    //群主操作
    private void QunZhuOperateEvent(GameObject btn)
    {
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Userinfo/VIPPanel", "VIPPanel", null);
        NGUITools.Destroy(GameObject.Find("Mask(Clone)"));
    }

    //音效开关
    private void SoundBtnOnOff(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        UIOnOffSwitchButton state = soundbtnonoff.GetComponent<UIOnOffSwitchButton>();
        // SetSoundOn gets true only for the ON state, so any other state turns sound effects off;
        // the music switch below works the same way.
        SoundManager.Instance.SetSoundOn(state.State == UIOnOffSwitchButtonState.ON);
        if (state.State == UIOnOffSwitchButtonState.OFF)
        {
            Debug.Log("关闭音效");
        }
    }

    //背景音乐开关
    private void MusicBtnOnOff(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        UIOnOffSwitchButton state = musicbtnonoff.GetComponent<UIOnOffSwitchButton>();
        SoundManager.Instance.SetMusicOn(state.State == UIOnOffSwitchButtonState.ON);
        if (state.State == UIOnOffSwitchButtonState.OFF)
        {
            Debug.Log("关闭音乐");

        }
    }

    

    //记录开关
    private void SetSoundButtonState()
    {
        UIOnOffSwitchButton m_SoundBtn = soundbtnonoff.GetComponent<UIOnOffSwitchButton>();
        UIOnOffSwitchButton m_MusicBtn = musicbtnonoff.GetComponent<UIOnOffSwitchButton>();

        // A stored -1 flips the switch once from its initial state. Any other value, including 0
        // for a key never saved, leaves it unchanged.
        if (PlayerPrefs.GetInt("EfSound") == -1)
        {
            m_SoundBtn.ChangeState();
        }
        if (PlayerPrefs.GetInt("BgSound") == -1)
        {
            m_MusicBtn.ChangeState();
        }
    }

}
