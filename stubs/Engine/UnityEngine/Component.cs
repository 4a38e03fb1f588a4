// Stands in for the Unity engine: Component, Behaviour, MonoBehaviour (lifecycle, Invoke, coroutines) and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }

        internal override void DestroyNow()
        {
            // Destroying a Transform is silently skipped here; Unity also refuses it, but logs an
            // error saying the game object should be destroyed instead.
            if (destroyed || this is Transform) return;
            if (this is MonoBehaviour mb) { mb.Disable(); if (mb.awoken) mb.Message("OnDestroy"); }
            destroyed = true;
            go?.comps.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set { if (enabledField != value) { enabledField = value; EnabledChanged(); } }
        }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableLive;

        // Calls a message method (private too) with no arguments; an IEnumerator result runs as a coroutine.
        internal void Message(string method)
        {
            var m = EngineLoop.Methods(GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m != null && EngineLoop.Call(this, m, null) is IEnumerator e) StartCoroutine(e);
        }

        // The object became active in the scene (or the component was added to an active object).
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.behaviours.Add(this);
                Message("Awake");
                if (destroyed || !go.live) return;
            }
            if (enabledField && !enableLive) { enableLive = true; Message("OnEnable"); }
        }
        internal void Disable()
        {
            EngineLoop.StopCoroutines(this);
            if (enableLive) { enableLive = false; Message("OnDisable"); }
        }
        internal override void EnabledChanged()
        {
            if (!awoken || destroyed || !go.live) return;
            if (enabledField) Activate();
            else if (enableLive) { enableLive = false; Message("OnDisable"); }
        }

        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = Math.Max(repeatRate, 0.001f) }); }
        public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return EngineLoop.invokes.Any(i => i.owner == (object)this && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            EngineLoop.ChangeHierarchy(go, () =>
            {
                parentT?.children.Remove(this);
                parentT = p;
                p?.children.Add(this);
            });
            if (!worldPositionStays) return;
            position = wp;
            rotation = wr;
            var ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        // Finds a child by name or by a path "a/b/c" below this transform; inactive children included.
        public Transform Find(string n)
        {
            var parts = n.Split(new[] { '/' }, 2);
            foreach (var c in children)
            {
                if (c.go.name != parts[0]) continue;
                var r = parts.Length == 1 ? c : c.Find(parts[1]);
                if (r != null) return r;
            }
            return null;
        }
        public Transform FindChild(string n) { return Find(n); }

        /// <summary>
        /// This multiplies the scales down the parent chain axis by axis and ignores rotation.
        /// Under a rotated, non-uniformly scaled parent it therefore differs from Unity, which
        /// derives lossyScale from the world matrix.
        /// </summary>
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        /// <summary>
        /// relativeTo is ignored, so the rotation is always applied about the local axes. That
        /// matches Unity for Space.Self, but for Space.World Unity rotates about the world axes
        /// instead.
        /// </summary>
        public void Rotate(float x, float y, float z, Space relativeTo) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
    }
}
