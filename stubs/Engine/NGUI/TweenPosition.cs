// Stands in for NGUI's TweenPosition: moves localPosition between from and to over duration
// (linear) after PlayForward/PlayReverse, then runs onFinished. A view may wire onFinished by name:
// TweenPosition(onFinishedTarget=UIOnOffSwitchButton; onFinishedMethod=OnTweenFinished).
using System.Collections.Generic;
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public string onFinishedTarget, onFinishedMethod;
    float mFactor, mDirection;
    bool mWired;

    public void PlayForward() { mDirection = 1f; }
    public void PlayReverse() { mDirection = -1f; }

    void Update()
    {
        if (mDirection == 0f) return;
        mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? mDirection * Time.deltaTime / duration : mDirection));
        transform.localPosition = Vector3.Lerp(from, to, mFactor);
        if (mDirection > 0f ? mFactor < 1f : mFactor > 0f) return;
        mDirection = 0f;
        if (!mWired)
        {
            mWired = true;
            EventDelegate ed = EventDelegate.FromView(this, onFinishedTarget, onFinishedMethod, null);
            if (ed != null) onFinished.Add(ed);
        }
        EventDelegate.Execute(onFinished);
    }
}
