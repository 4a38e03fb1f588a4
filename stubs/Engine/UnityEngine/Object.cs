// Stands in for the Unity engine: UnityEngine.Object and GameObject (scene objects, active state, components).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;
        public virtual string name { get { return objName; } set { objName = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Unity's "fake null": a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) EngineLoop.toDestroy.Add(obj); }
        internal virtual void DestroyNow() { destroyed = true; }
        /// <summary>
        /// Does nothing in this stub, while Unity keeps the target alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Resources.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in EngineLoop.objects.ToArray())
            {
                if (!g.live) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.comps) if (type.IsInstanceOfType(c) && !c.destroyed) r.Add(c);
            }
            return r.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool inScene, activeField = true;
        readonly Transform trans;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            trans = new Transform();
            trans.go = this;
            comps.Add(trans);
            inScene = scene;
            if (scene) EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeField; } }
        public bool activeInHierarchy { get { return !destroyed && activeField && (trans.parentT == null || trans.parentT.go.activeInHierarchy); } }
        internal bool live { get { return inScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeField == value) return;
            EngineLoop.ChangeHierarchy(this, () => activeField = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb && live) mb.Activate();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var r = new List<Component>();
            Collect(this, r, type, includeInactive);
            return r.ToArray();
        }
        static void Collect(GameObject g, List<Component> r, Type type, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            r.AddRange(g.GetComponents(type));
            foreach (var ch in g.trans.children.ToArray()) Collect(ch.go, r, type, inactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!EngineLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject g, string m, object arg)
        {
            bool any = EngineLoop.Send(g, m, arg);
            foreach (var ch in g.trans.children.ToArray()) any |= Broadcast(ch.go, m, arg);
            return any;
        }

        // Active scene objects by name, or by a path "a/b/c" (a leading '/' anchors it at a root).
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            if (rooted) parts = parts.Skip(1).ToArray();
            foreach (var g in EngineLoop.objects.ToArray())
            {
                if (!g.live || g.name != parts[parts.Length - 1]) continue;
                var t = g.trans;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.parentT; if (t == null || t.go.name != parts[i]) break; }
                if (i < 0 && (!rooted || t.parentT == null)) return g;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            var all = new List<GameObject>();
            Subtree(this, all);
            foreach (var g in all)
                foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) mb.Disable();
            foreach (var g in all)
                foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) mb.Message("OnDestroy");
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.comps) c.destroyed = true;
                EngineLoop.objects.Remove(g);
            }
            if (trans.parentT != null) { trans.parentT.children.Remove(trans); trans.parentT = null; }
        }

        internal static void Subtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (var ch in g.trans.children.ToArray()) Subtree(ch.go, list);
        }
    }
}
