/*
 * Greys out a button and shows a one-second countdown while Global.changeTableEanble is false.
 * When the countdown ends it sets the flag to true and restores the normal look.
 */
using UnityEngine;

/// <summary>
/// 倒计时button
/// </summary>
public class TimerButton : MonoBehaviour
{

    [SerializeField]
    private UISprite m_UISprite;

    [SerializeField]
    private UILabel m_UILabel;

    private int time;
    /// <summary>
    /// 倒计时时间，单位秒
    /// </summary>
    [SerializeField]
    private int m_TimeOut=5;

    /// <summary>
    /// 倒计时按钮是否可点击
    /// </summary>
    private bool m_Enable = true;



    void Start()
    {
         m_UILabel.gameObject.SetActive(false);
        m_UILabel.text = time.ToString();
        time = m_TimeOut;
        //判断倒计时是否开启，没开启倒计时按钮设置为不可选中状态
        if (!Global.changeTableEanble)
        {
            setEnableFalse();
        }
    }

    // Update is called once per frame  
    void Update()
    {

    }

    /// <summary>  
    /// 若重复运行自身可实现多（N）次打印  
    /// </summary>  
    void Run()
    {
        Debug.Log(time);
        // Run is invoked once at the start and then every second. With m_TimeOut 5 the label shows
        // 4, 3, 2, 1, and the fifth call, about 4 seconds in, ends the countdown.
        if (time <= 1)
        {
            CancelInvoke("Run");
            Global.changeTableEanble = true;
            setEnableTrue();
        }
        else
        {
            time--;
            m_UILabel.text = time.ToString();
        }

    }

    private void setEnableFalse()
    {
        m_UISprite.spriteName = "game_btn_com_02";
        m_UILabel.gameObject.SetActive(true);
        // time is reset here because the first Run call counts down from it at once.
        time = m_TimeOut;
        //开启倒计时
        InvokeRepeating("Run", 0f, 1f);
    }

    private void setEnableTrue()
    { 
        m_UISprite.spriteName = "game_btn_com_01";
        m_UILabel.gameObject.SetActive(false);
        time = m_TimeOut;
    }

}
