// Stand-in for Unity's engine services and value types: Time, Input, Application, Screen, Random,
// Debug, PlayerPrefs (in playerprefs.txt), Resources (the output's Resources folder and the
// host's prefabs), JsonUtility (handed on to Newtonsoft.Json), Color, vectors, yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)PlayerLoop.now; } }
        /// <summary>
        /// Always 1/60 in this stub, unlike Unity, where it is the measured time of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        /// <summary>
        /// Equals game time in this stub, unlike Unity, where it counts real seconds regardless of
        /// timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Input
    {
        internal static KeyCode keyUp;
        public static bool anyKeyDown { get; internal set; }
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }
    }

    public static class Application
    {
        /// <summary>
        /// These are fixed values, whereas Unity reads the platform, bundle identifier, version and
        /// product name from the running build.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "com.example.circlegame"; } }
        public static string version { get { return "1.0.0"; } }
        public static string productName { get { return "CircleGame"; } }
        public static int targetFrameRate;
        /// <summary>Set by the host's net command.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The working directory in this stub, unlike Unity, which gives a per-application data
        /// folder.
        /// </summary>
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(language, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public class Logger
    {
        public LogType filterLogType = LogType.Log;
    }

    public static class Debug
    {
        public static Logger unityLogger = new Logger();
        public static void Log(object message) { Write(LogType.Log, "log: " + message); }
        public static void LogError(object message) { Write(LogType.Error, "error: " + message); }
        static void Write(LogType type, string line)
        {
            if (type <= unityLogger.filterLogType) PlayerLoop.log.Add(line);
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string[]> prefs;
        const string file = "playerprefs.txt";
        static CultureInfo inv = CultureInfo.InvariantCulture;

        // One key a line: key, type letter (i, f or s) and value, separated by tabs.
        static Dictionary<string, string[]> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string[]>();
                    if (File.Exists(file))
                        foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                            prefs[p[0]] = new[] { p[1], p[2] };
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v, inv); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, "f"); return v == null ? defaultValue : float.Parse(v, inv); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(inv)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString(inv)); }
        public static void SetString(string key, string value) { Set(key, "s", value); }
        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static string Get(string key, string type)
        {
            return Prefs.TryGetValue(key, out string[] e) && e[0] == type ? e[1] : null;
        }
        static void Set(string key, string type, string value)
        {
            Prefs[key] = new[] { type, value };
            // Every Set writes the file at once in this stub, whereas Unity's PlayerPrefs writes
            // to disk on Save or on quit.
            Save();
        }
        static void Save()
        {
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value[0] + "\t" + p.Value[1]));
        }
    }

    public static class Resources
    {
        /// <summary>A file under the output's Resources folder (any extension), or a prefab the host registered.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return PlayerLoop.Prefab(path) as T;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (found == null) return null;
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(found) } : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }
    }

    public static class JsonUtility
    {
        // Public and [SerializeField] fields, as Unity's serializer reads them.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(PlayerLoop.IsSerialized).Cast<MemberInfo>().ToList();
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color operator /(Color c, float d) { return new Color(c.r / d, c.g / d, c.b / d, c.a / d); }
        public static Color Lerp(Color from, Color to, float t)
        {
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>Reads a local file; done at once.</summary>
    public class WWW
    {
        /// <summary>
        /// Reads a local file synchronously, so isDone is true at once. Unity's WWW downloads
        /// asynchronously and also accepts web URLs.
        /// </summary>
        public WWW(string url) { text = File.ReadAllText(url.Replace("file://", string.Empty)); }
        public bool isDone { get { return true; } }
        public string text { get; private set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese, English, Unknown }
}
