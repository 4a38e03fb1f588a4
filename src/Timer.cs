/*
 * A countdown and turn indicator reached through the static Instance, which Awake sets so the last
 * awakened Timer wins. TimeUpdate runs every 0.1 s and counts down the label; AnimateRun runs
 * every 0.3 s and blinks the active seat's Point and shows its background. StartTimer sets the
 * seat and duration, and expiry runs Stop, which fires the callback.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    public delegate void TimerEndEventHandler();
    private static Timer _instance;
    
    public GameObject number;

    /// <summary>
    /// Seconds left, or -1 when stopped. Inside this class the name hides UnityEngine.Time.
    /// </summary>
    private float Time;//倒计时
    public GameObject[] Point;
    public GameObject[] PointBg;

    private TimerEndEventHandler CallBackFunc;
    /// <summary>
    /// -1 means no seat; AnimateRun ignores any value outside 0–3. Stop leaves it set, so that seat
    /// keeps blinking.
    /// </summary>
    private int Player = -1;
    public static Timer Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        Stop();
        InvokeRepeating("TimeUpdate", 0, 0.1f);
        InvokeRepeating("AnimateRun",0f,0.3f);
    }

    void OnGUI()
    {
    }

    void OnDestroy()
    {
        ///时间清零
        CancelInvoke("TimeUpdate");
    }

    void AnimateRun()
    {
        if (Player < 0 || Player > 3)
            return;

        if (Point[Player] == null)
            return;
        Point[Player].SetActive(!Point[Player].activeSelf);
        PointBg[0].SetActive(Player == 0);
        PointBg[1].SetActive(Player == 1);
        PointBg[2].SetActive(Player == 2);
        PointBg[3].SetActive(Player == 3);
    }
    /// <summary>
    /// 计时器更新时调用的回调函数，可实现计时器倒计时功能
    /// </summary>
    /// 
    void TimeUpdate()
    {
        if (Time < 0.0f)
            return;
        Time -= 0.1f;
        // Shows the whole seconds rounded up, so 2.95 displays 3.
        number.GetComponent<UILabel>().text = ((int)Time + 1).ToString();
        if (Time < 0)
            Stop();
    }

    /// <summary>
    /// 开始计时
    /// </summary> 
    /// <param name="time">倒计时时间，单位秒</param>
    /// <param name="func">计时器计时结束调用的回调函数</param>
    public void StartTimer(int player, float time, TimerEndEventHandler func = null)
    {
        // StopTimer clears the callback first, so replacing a running timer never fires the old
        // callback.
        StopTimer();
        if (func == null)
        { }
        CallBackFunc = func;

        number.GetComponent<UILabel>().text = time.ToString();

        Player = player;
        // Only seat 0 uses the given time; other seats always count 15 s, even though the label
        // was just set to time.
        Time = player == 0 ? time : 15;
    }

    /// <summary>
    /// 让计时归零，并停止計時行为
    /// </summary>
    public void StopTimer()
    {
        CallBackFunc = null;
        Stop();
    }

    void Stop()
    {
        // -1 makes TimeUpdate return early until StartTimer sets a new time.
        Time = -1;
        TimerEndEventHandler func = CallBackFunc;
        CallBackFunc = null;
        number.GetComponent<UILabel>().text = "0";
        foreach (GameObject p in Point)
        {
            p.SetActive(false);
        }
        // Called last, so that a callback starting the next timer keeps that timer's callback and count.
        if (func != null)
        {
            func();
        }
        else
        { }
    }

    public float GetTime()
    {
        return Time;
    }
}
