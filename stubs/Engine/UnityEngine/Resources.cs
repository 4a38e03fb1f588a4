// Stands in for the Unity engine: Resources (views parsed from Resources/<path>.txt, blank art and sound) and Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// A path with no view file gives a blank 2×2 texture here, while Unity returns null for a
        /// missing asset.
        /// </summary>
        public static Object Load(string path) { return (Object)View(path) ?? new Texture2D(2, 2) { name = Path.GetFileName(path) }; }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            // This check runs before any file is looked up. A request for Texture2D, or for
            // Object, since Texture2D is assignable to it, always gets a blank 2×2 texture, even
            // when a view exists at that path, and never the null Unity gives for a missing asset.
            if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(2, 2) { name = Path.GetFileName(path) };
            // Every AudioClip request succeeds with a silent clip that keeps the path for its play
            // message, while Unity returns null when no clip exists.
            if (type.IsAssignableFrom(typeof(AudioClip))) return new AudioClip { name = Path.GetFileName(path), path = path };
            var view = View(path);
            if (view == null || type.IsAssignableFrom(typeof(GameObject))) return view;
            return typeof(Component).IsAssignableFrom(type) ? view.GetComponent(type) : null;
        }
        public static void UnloadUnusedAssets() { }

        // The inert template of a view file (not in the scene; no Awake), cached by lower-cased path.
        static GameObject View(string path)
        {
            string key = path.ToLowerInvariant();
            if (cache.TryGetValue(key, out var g) && g) return g;
            string file = FindFile(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".txt");
            if (file == null) return null;
            return cache[key] = ParseView(File.ReadAllLines(file), file);
        }

        static string FindFile(string dir, string rel)
        {
            foreach (var part in rel.Split('/', '\\'))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.EnumerateFileSystemEntries(dir).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return File.Exists(dir) ? dir : null;
        }

        // One object a line, children indented by two spaces:  name [(inactive)] [: Comp, Comp(field=value; field2=value)]
        internal static GameObject ParseView(string[] lines, string file)
        {
            var stack = new List<GameObject>();
            var named = new List<Tuple<Component, string, string[], string>>();
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd(), text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                if (depth > stack.Count || (depth == 0 && stack.Count > 0)) throw new FormatException(file + ":" + (n + 1) + ": bad indentation");
                int colon = text.IndexOf(':');
                string head = (colon < 0 ? text : text.Substring(0, colon)).Trim();
                var g = new GameObject(head, false);
                if (head.EndsWith("(inactive)")) { g.activeField = false; g.name = head.Substring(0, head.Length - 10).Trim(); }
                if (depth > 0) { g.transform.parentT = stack[depth - 1].transform; stack[depth - 1].transform.children.Add(g.transform); }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(g);
                if (colon < 0) continue;
                foreach (var spec in Split(text.Substring(colon + 1), ','))
                {
                    int p = spec.IndexOf('(');
                    string tn = (p < 0 ? spec : spec.Substring(0, p)).Trim();
                    var type = ResolveType(tn) ?? throw new FormatException(file + ":" + (n + 1) + ": unknown component " + tn);
                    var c = type == typeof(Transform) ? g.transform : g.AddComponent(type);
                    if (p < 0) continue;
                    foreach (var a in Split(spec.Substring(p + 1, spec.LastIndexOf(')') - p - 1), ';'))
                    {
                        int eq = a.IndexOf('=');
                        if (eq < 0) throw new FormatException(file + ":" + (n + 1) + ": expected field=value in " + a);
                        string value = a.Substring(eq + 1).Trim();
                        if (value.StartsWith("@")) named.Add(Tuple.Create(c, a.Substring(0, eq).Trim(), value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => x.TrimStart('@')).ToArray(), file + ":" + (n + 1)));
                        else SetMember(c, a.Substring(0, eq).Trim(), value, file + ":" + (n + 1));
                    }
                }
            }
            if (stack.Count == 0) throw new FormatException(file + ": empty view");
            var root = stack[0];
            var all = new List<GameObject>();
            GameObject.Subtree(root, all);
            foreach (var g in all)
                foreach (var c in g.comps.Where(c => !(c is Transform)))
                    Bind(c, root);
            foreach (var r in named) BindNamed(r.Item1, root, r.Item2, r.Item3, r.Item4);
            return root;
        }

        // Splits at separators outside parentheses and quotes.
        static IEnumerable<string> Split(string s, char sep)
        {
            int depth = 0, start = 0;
            bool quote = false;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i == s.Length || (s[i] == sep && depth == 0 && !quote))
                {
                    var part = s.Substring(start, i - start).Trim();
                    if (part.Length > 0) yield return part;
                    start = i + 1;
                }
                else if (s[i] == '"') quote = !quote;
                else if (!quote && s[i] == '(') depth++;
                else if (!quote && s[i] == ')') depth--;
            }
        }

        static Type ResolveType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            var asms = AppDomain.CurrentDomain.GetAssemblies()
                .OrderBy(a => a.GetName().Name == "Game" ? 0 : a.GetName().Name == "UnityEngine" ? 1 : 2);
            foreach (var a in asms)
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
                if (t != null) break;
            }
            return types[name] = t;
        }

        static void SetMember(object c, string member, string value, string where)
        {
            if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\"")) value = value.Substring(1, value.Length - 2);
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, Fields);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
                var p = t.GetProperty(member, Fields);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType)); return; }
            }
            throw new FormatException(where + ": " + c.GetType().Name + " has no field " + member);
        }

        static object Convert(string s, Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            var f = t == typeof(Vector3) || t == typeof(Color)
                ? s.Split(',', ' ').Where(x => x.Length > 0).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).Concat(new[] { 0f, 0f, 0f, 1f }).ToArray() : null;
            if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (t == typeof(Color)) return new Color(f[0], f[1], f[2], s.Split(',').Length > 3 ? f[3] : 1f);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static bool Engine(Type t) { return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object); }
        static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        // Binds the component's public / [SerializeField] GameObject/Transform/component fields (and arrays of them) to objects of the view named after them.
        static void Bind(Component c, GameObject root)
        {
            // Unity sets such references only from the prefab's saved data. This stub fills them
            // by object name instead. For example, a Transform[] field named spawns takes spawns0,
            // spawns1 and so on, stops at the first name with no match, and is left untouched if
            // even spawns0 is missing.
            for (var t = c.GetType(); !Engine(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (IsRef(f.FieldType)) { var o = Lookup(c.gameObject, root, f.Name, f.FieldType); if (o != null) f.SetValue(c, o); }
                    else if (f.FieldType.IsArray && IsRef(f.FieldType.GetElementType()))
                    {
                        var et = f.FieldType.GetElementType();
                        var items = new List<object>();
                        for (object o; (o = Lookup(c.gameObject, root, f.Name + items.Count, et)) != null;) items.Add(o);
                        if (items.Count == 0) continue;
                        var arr = Array.CreateInstance(et, items.Count);
                        for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                        f.SetValue(c, arr);
                    }
                }
        }

        // A field written field=@name (an array: field=@name0 @name1 ...) is bound to the objects of those names, as a prefab's inspector references are.
        static void BindNamed(Component c, GameObject root, string member, string[] names, string where)
        {
            FieldInfo f = null;
            for (var t = c.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(member, Fields);
            if (f == null) throw new FormatException(where + ": " + c.GetType().Name + " has no field " + member);
            var et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            var arr = Array.CreateInstance(et, names.Length);
            for (int i = 0; i < names.Length; i++) arr.SetValue(Lookup(c.gameObject, root, names[i], et) ?? throw new FormatException(where + ": no " + names[i] + " for " + member), i);
            f.SetValue(c, f.FieldType.IsArray ? arr : arr.GetValue(0));
        }

        static object Lookup(GameObject self, GameObject root, string name, Type type)
        {
            foreach (var g in Bfs(self).Skip(1).Concat(Bfs(root)))
            {
                if (g.name != name) continue;
                object o = type == typeof(GameObject) ? g : (object)g.GetComponent(type);
                if (o != null) return o;
            }
            return null;
        }
        static IEnumerable<GameObject> Bfs(GameObject g)
        {
            var q = new Queue<GameObject>();
            q.Enqueue(g);
            while (q.Count > 0)
            {
                var x = q.Dequeue();
                yield return x;
                foreach (var ch in x.transform.children) q.Enqueue(ch.go);
            }
        }

        // Instantiate: a deep copy of the tree, each component's fields copied with references into the source tree remapped into the copy.
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) { var o = (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null); o.destroyed = false; return o; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            var all = new List<GameObject>();
            GameObject.Subtree(copy, all);
            EngineLoop.ChangeHierarchy(copy, () => { foreach (var g in all) { g.inScene = true; EngineLoop.objects.Add(g); } });
            return (Object)map[original];
        }

        static GameObject Copy(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, false) { activeField = s.activeField };
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            foreach (var c in s.comps.Where(c => !(c is Transform) && !c.destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                g.comps.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in s.transform.children.Where(ch => !ch.destroyed))
            {
                var cc = Copy(ch.go, map);
                cc.transform.parentT = g.transform;
                g.transform.children.Add(cc.transform);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            // Unity copies only serialized fields. Here, private unserialized fields holding value
            // types, strings or Unity objects are copied too, so the clone keeps the original's
            // runtime values for them instead of its initial values.
            for (var t = src.GetType(); !Engine(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !Own(f, f.GetValue(src)))
                        f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        // A private, unserialized collection or object (a Dictionary, an ArrayList...) is not copied, as Unity does not: the copy keeps the one its constructor made rather than sharing the original's.
        static bool Own(FieldInfo f, object v) { return !f.IsPublic && !f.IsDefined(typeof(SerializeField)) && v != null && !(v is Object) && !(v is string) && !v.GetType().IsValueType; }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < r.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
                return r;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(vt);
                foreach (var x in (IList)v) r.Add(Remap(x, map));
                return r;
            }
            // Other reference values, such as a public Dictionary, end up shared by the original
            // and the copy. Unity does not copy such unserialized fields, so its copy keeps the
            // one its constructor made.
            return v;
        }
    }
}
