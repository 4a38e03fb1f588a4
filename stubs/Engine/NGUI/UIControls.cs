// Stands in for NGUI's input controls (UIInput, UIButton, UIProgressBar/UISlider, UIToggle) and
// UIGrid. Clicks arrive as the OnClick message sent by UICamera.Click, as in NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>Most characters the input takes (0 = no limit); longer values are cut, as typing would.</summary>
    public int characterLimit;
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (characterLimit > 0 && mValue.Length > characterLimit) mValue = mValue.Substring(0, characterLimit);
        }
    }
}

/// <summary>
/// NGUI's button: runs onClick when clicked. A view wires a method by name, e.g.
/// UIButton(onClickTarget=UIManage; onClickMethod=ShowPanel; onClickArg=Prefabs/UI/Login/FindPasswordPanel)
/// (see EventDelegate.FromView; resolved at the first click).
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string onClickTarget, onClickMethod, onClickArg;
    bool mWired;

    void OnClick()
    {
        if (!mWired)
        {
            mWired = true;
            EventDelegate ed = EventDelegate.FromView(this, onClickTarget, onClickMethod, onClickArg);
            if (ed != null) onClick.Add(ed);
        }
        EventDelegate.Execute(onClick);
    }
}

public class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange is running.</summary>
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    /// <summary>0..1; a change runs onChange (also when set from inside an onChange call).</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = value < 0f ? 0f : value > 1f ? 1f : value;
            if (v == mValue) return;
            mValue = v;
            Notify();
        }
    }

    // NGUI raises onChange once when the bar starts.
    void Start() { Notify(); }

    void Notify()
    {
        UIProgressBar before = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = before; }
    }
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;
    /// <summary>Toggles of one group (non-zero) are exclusive: turning one on turns the others off.</summary>
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive, mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value) Set(value);
        }
    }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick() { if (enabled) value = !value; }

    void Set(bool state)
    {
        if (!mStarted) { mIsActive = startsActive = state; return; }
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (UIToggle t in FindObjectsOfType<UIToggle>())
                if (t != this && t.group == group) t.Set(false);
        mIsActive = state;
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }
}

/// <summary>NGUI's grid: lays its children out in cells, in their child order.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        int x = 0, y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}
