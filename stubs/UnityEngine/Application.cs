// Stand-in for Unity's player services: Debug, PlayerPrefs (kept in a file), Application,
// Resources, Screen, SystemInfo and the inspector attributes. The settings it reads are named in
// the README: UNITY_PERSISTENT_DATA_PATH, UNITY_APP_IDENTIFIER and UNITY_RESOURCES_PATH.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        // Unity's log goes to the player log, not the screen: here it is standard error.
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        static string s_sPersistentDataPath;

        /// <summary>Setting UNITY_PERSISTENT_DATA_PATH (a host may also set it); the folder is made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string s = s_sPersistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(s);
                return s;
            }
            // Unity's persistentDataPath is read-only; this one can be set, and setting it drops
            // the cached prefs so that they are read again from the new folder.
            set
            {
                s_sPersistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        /// <summary>Setting UNITY_APP_IDENTIFIER.</summary>
        public static string identifier
        {
            // Without the setting, a fixed identifier is returned rather than the id the app was
            // built with.
            get { return Environment.GetEnvironmentVariable("UNITY_APP_IDENTIFIER") ?? "com.example.menu"; }
        }

        /// <summary>
        /// The platform is always Android, whatever machine this runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void OpenURL(string url) { AndroidDevice.OpenURL(url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_dicInts;
        static Dictionary<string, string> s_dicStrings;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Forget() { s_dicInts = null; s_dicStrings = null; }

        static void Load()
        {
            if (s_dicInts != null) return;
            s_dicInts = new Dictionary<string, int>();
            s_dicStrings = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            Stored s = JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath));
            s_dicInts = s.Ints ?? s_dicInts;
            s_dicStrings = s.Strings ?? s_dicStrings;
        }

        class Stored
        {
            public Dictionary<string, int> Ints { get; set; }
            public Dictionary<string, string> Strings { get; set; }
        }

        public static int GetInt(string key) { Load(); return s_dicInts.TryGetValue(key, out int v) ? v : 0; }
        public static string GetString(string key) { Load(); return s_dicStrings.TryGetValue(key, out string v) ? v : ""; }
        // Each change is written at once, as Unity does on quit, so a stopped host loses nothing.
        public static void SetInt(string key, int value) { Load(); s_dicInts[key] = value; Save(); }
        public static void SetString(string key, string value) { Load(); s_dicStrings[key] = value; Save(); }

        public static void Save()
        {
            Load();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new Stored { Ints = s_dicInts, Strings = s_dicStrings }));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The Resources folder: setting UNITY_RESOURCES_PATH, or a host's choice.</summary>
        public static string directory = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") ?? "Resources";

        /// <summary>The asset at that path, without its extension, or null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string sDir = Path.GetDirectoryName(Path.Combine(directory, path));
            // Only TextAsset can be loaded, and any other type gives null, while Unity's
            // Resources.Load loads any kind of asset.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(sDir)) return null;
            foreach (string f in Directory.GetFiles(sDir, Path.GetFileName(path) + ".*"))
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) } as T;
            }
            return null;
        }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4 }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-" + Environment.MachineName.GetHashCode().ToString("x8"); } }
        public static string deviceModel { get { return "Stand-in Android device"; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
