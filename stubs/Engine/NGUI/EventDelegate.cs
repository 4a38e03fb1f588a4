// Stands in for NGUI's EventDelegate: a C# callback, or a target component's method called by name
// through reflection with the given argument values (as NGUI's inspector-wired delegates do).
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    /// <summary>Argument values for the method (NGUI keeps them in Parameter objects).</summary>
    public object[] parameters;
    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (target == null) return;
        object[] args = parameters ?? new object[0];
        MethodInfo m = Find(target, methodName, args.Length);
        if (m == null) { Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName); return; }
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list) if (d.mCallback == callback) return d;
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++) list[i].Execute();
    }

    static MethodInfo Find(object target, string name, int argc)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.GetParameters().Length == argc) return m;
        return null;
    }

    /// <summary>
    /// Builds the delegate a view wires by name: method `method` (with `arg` as its one string
    /// argument when given) of the component whose type is named `targetType` (any component
    /// having that method when empty), looked up on `owner`'s object and its parents first, then
    /// anywhere in the scene. Null when `method` is empty or no such component exists.
    /// </summary>
    public static EventDelegate FromView(Component owner, string targetType, string method, string arg)
    {
        if (string.IsNullOrEmpty(method)) return null;
        object[] args = string.IsNullOrEmpty(arg) ? new object[0] : new object[] { arg };
        List<MonoBehaviour> candidates = new List<MonoBehaviour>();
        for (Transform t = owner.transform; t != null; t = t.parent) candidates.AddRange(t.GetComponents<MonoBehaviour>());
        candidates.AddRange(Object.FindObjectsOfType<MonoBehaviour>());
        foreach (MonoBehaviour mb in candidates)
            if ((string.IsNullOrEmpty(targetType) || mb.GetType().Name == targetType) && Find(mb, method, args.Length) != null)
                return new EventDelegate(mb, method, args);
        Debug.LogWarning("EventDelegate: no " + (targetType ?? "component") + "." + method + " for " + owner.name);
        return null;
    }
}
