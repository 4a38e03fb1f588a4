// Stands in for the Unity engine: Application, Screen, SystemInfo, Debug, PlayerPrefs and the platform enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum Space { Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    static class EngineInit
    {
        // The Unity runtime carries GB2312 (code page 936); .NET needs the code-pages provider for it.
        [ModuleInitializer]
        internal static void Init() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); }
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>UNITY_PERSISTENT_DATA_PATH, else &lt;base dir&gt;/persistent; tests may set their own folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's read-only property, this one has a setter so code can pick the
                // folder, and the getter creates the folder if it is missing.
                string p = dataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
            set { dataPath = value; }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Always Android in this stub, while Unity reports the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = 30;
        public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The game runs in its one scene, "Game".</summary>
        public static string loadedLevelName { get; } = "Game";
        /// <summary>Set by Quit(); the player stops when it sees it.</summary>
        public static bool quitRequested;

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Writes an empty file and ignores superSize, while Unity saves a PNG of the screen.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            string path = Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, new byte[0]);
            Console.WriteLine("CaptureScreenshot: " + path);
        }
        public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, while Unity gives the current screen resolution.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName)).Select(b => b.ToString("x2"))); }
        }
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return "Android OS 8.1.0 / API-27"; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + (message ?? "Null")); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
    }

    // Kept in <persistentDataPath>/playerprefs.txt, one "type<TAB>key<TAB>value" line a key (i, f or s; tabs, newlines and backslashes escaped).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (values != null && loadedFrom == file) return values;
                values = new Dictionary<string, object>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Unescape(p[1]), v = Unescape(p[2]);
                        values[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        static T Get<T>(string key, T def) { return Prefs.TryGetValue(key, out var v) && v is T t ? t : def; }
        /// <summary>
        /// Every set rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Prefs[key] = v; Save(); }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void Save()
        {
            var lines = Prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t"
                + Escape(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(loadedFrom, lines);
        }
        internal static void Reset() { values = null; loadedFrom = null; }
    }
}
