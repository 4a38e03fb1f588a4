// Stands in for the iTween animation library: MoveTo only. The component added to the moved object
// eases it to the target over "time" seconds after "delay" on the frame loop, then sends
// "oncomplete" (with "oncompleteparams") to "oncompletetarget" or to the object itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCirc }

    Vector3 mFrom, mTo;
    bool mLocal, mMoving;
    float mTime, mDelay, mElapsed;
    EaseType mEase;
    string mOnComplete;
    GameObject mTarget;
    object mParams;

    /// <summary>Keys (any case): position (Vector3 or Transform), x, y, z, islocal, time, delay,
    /// easetype, oncomplete, oncompletetarget, oncompleteparams. A new MoveTo replaces a running one.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Hashtable a = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) a[e.Key.ToString()] = e.Value;
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.Begin(a);
    }

    void Begin(Hashtable a)
    {
        mLocal = a["islocal"] is bool && (bool)a["islocal"];
        mTime = a.Contains("time") ? Convert.ToSingle(a["time"]) : 1f;
        mDelay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        mEase = a["easetype"] is EaseType ? (EaseType)a["easetype"]
            : a["easetype"] is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)a["easetype"], true) : EaseType.linear;
        mOnComplete = a["oncomplete"] as string;
        mTarget = a["oncompletetarget"] as GameObject ?? gameObject;
        mParams = a["oncompleteparams"];
        Vector3 to = Current();
        object p = a["position"];
        if (p is Vector3) to = (Vector3)p;
        else if (p is Transform) to = mLocal ? ((Transform)p).localPosition : ((Transform)p).position;
        if (a.Contains("x")) to.x = Convert.ToSingle(a["x"]);
        if (a.Contains("y")) to.y = Convert.ToSingle(a["y"]);
        if (a.Contains("z")) to.z = Convert.ToSingle(a["z"]);
        mTo = to;
        mElapsed = 0f;
        mMoving = false;
    }

    Vector3 Current() { return mLocal ? transform.localPosition : transform.position; }

    void Update()
    {
        if (mTarget == null) return;
        mElapsed += Time.deltaTime;
        if (mElapsed < mDelay) return;
        if (!mMoving) { mMoving = true; mFrom = Current(); }
        float f = mTime > 0f ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
        float k = mEase == EaseType.easeInCirc ? 1f - Mathf.Sqrt(1f - f * f) : f;
        Vector3 pos = mFrom + (mTo - mFrom) * k;
        if (mLocal) transform.localPosition = pos; else transform.position = pos;
        if (f < 1f) return;
        GameObject target = mTarget;
        mTarget = null;
        if (!string.IsNullOrEmpty(mOnComplete) && target != null)
            target.SendMessage(mOnComplete, mParams, SendMessageOptions.DontRequireReceiver);
    }
}
