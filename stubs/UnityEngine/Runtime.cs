// Stand-in for the Unity engine's runtime services: Time, Random, Debug, Application, Screen,
// Input, SystemInfo, PlayerPrefs and the Android bridge. Written for this project, headless;
// the settings UNITY_DATA, UNITY_SEED and UNITY_VERSION are read here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, unscaledTime, timeSinceLevelLoad, realtimeSinceStartup;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 1f / 60f;
        public static int frameCount;
    }

    public static class Random
    {
        static System.Random s_Rng = Make();
        static System.Random Make()
        {
            int seed;
            return int.TryParse(Environment.GetEnvironmentVariable("UNITY_SEED"), out seed) ? new System.Random(seed) : new System.Random();
        }
        /// int: max excluded (min when max <= min); float: max included.
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace); }

        static void Write(LogType type, object message, string stack = null)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
            Application.Raise(text, stack ?? Environment.StackTrace, type);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXDashboardPlayer, WindowsEditor, IPhonePlayer, Android, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM, XboxOne }
    public enum SystemLanguage { Chinese, English, Japanese, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static bool s_InLog;
        internal static void Raise(string condition, string stack, LogType type)
        {
            if (logMessageReceived == null || s_InLog) return;
            s_InLog = true;
            try { logMessageReceived(condition, stack, type); } finally { s_InLog = false; }
        }

        /// <summary>
        /// Always reports Android, whatever the host is, where Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return Environment.GetEnvironmentVariable("UNITY_VERSION") ?? "1.0.0"; } }
        public static string identifier { get { return "com.coinpusher.game"; } }
        public static string bundleIdentifier { get { return identifier; } }
        /// <summary>
        /// Fixed to English here, unlike Unity, which reads the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate = 60;
        public static string persistentDataPath
        {
            get
            {
                string p = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_DATA") ?? "playerdata");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Only prints the address and opens nothing, where Unity hands it to the system.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
        public static void Quit() { Console.WriteLine("[Application] Quit"); Engine.Quit(); }
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
        public static string deviceModel { get { return "Headless Player"; } }
    }

    public enum KeyCode { Escape, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0 }

    /// The host sets what is pressed for the frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly bool[] MouseDown = new bool[3], MouseUp = new bool[3];
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>(), KeysUp = new HashSet<KeyCode>();
        public static bool GetMouseButtonDown(int b) { return MouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return MouseUp[b]; }
        public static bool GetKeyDown(KeyCode k) { return KeysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return KeysUp.Contains(k); }
        public static void ClearFrame()
        {
            for (int i = 0; i < 3; i++) { MouseDown[i] = false; MouseUp[i] = false; }
            KeysDown.Clear(); KeysUp.Clear();
        }
    }

    /// Saved key-value store, kept as JSON in persistentDataPath/playerprefs.json and written on Save().
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (s_Data == null)
                    s_Data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return s_Data;
            }
        }
        static void Set(string key, object v) { Data[key] = JsonSerializer.SerializeToElement(v); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string def)
        {
            JsonElement e;
            return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        }
        public static int GetInt(string key, int def)
        {
            JsonElement e;
            return Data.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : def;
        }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// The class name and arguments are ignored and no Java object exists: GetStatic and Call
        /// give back new empty wrappers or default values, with only getPackageName answered (from
        /// Application.identifier), whereas Unity calls into the Java runtime.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }
        public T GetStatic<T>(string field)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("activity") : default(T);
        }
        public T Call<T>(string method, params object[] args)
        {
            if (method == "getPackageName" && typeof(T) == typeof(string)) return (T)(object)Application.identifier;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(method);
            return default(T);
        }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
