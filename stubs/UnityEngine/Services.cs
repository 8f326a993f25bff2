// Stand-in of the Unity engine: input, saved prefs, logging, resources and the Android player, with
// only the members the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Insert, Delete, Escape }

    public static class Input
    {
        internal static KeyCode? down;
        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    /// <summary>Saved keys, kept in a file (one "key TAB value" a line) so they last between runs.</summary>
    public static class PlayerPrefs
    {
        /// <summary>Stand-in setting: where the keys are kept.</summary>
        public static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys => keys ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();
        internal static void Reload() => keys = null;
        static void Save() => File.WriteAllLines(file, Keys.Select(p => p.Key + "\t" + p.Value));

        public static int GetInt(string key) => Keys.TryGetValue(key, out string v) ? int.Parse(v) : 0;
        public static void SetInt(string key, int value) => SetString(key, "" + value);
        public static string GetString(string key) => Keys.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value)
        {
            Keys[key] = value;
            Save();
        }
        public static void DeleteAll()
        {
            Keys.Clear();
            Save();
        }
    }

    /// <summary>Prints one line a message to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>A clip named after the placeholder file under Resources/ in the build output
        /// (any extension), else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Path.GetFileName(path);
            return file != "" && Directory.Exists(dir) && Directory.GetFiles(dir, file + ".*").Length > 0
                ? new AudioClip { name = file } : null;
        }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>Android, the game's only target.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    /// <summary>Stand-in of a Java object: the Android activity that hosts the game's ad SDK. Each
    /// call is printed with its arguments; no ad is shown. getChannel answers the GAME_CHANNEL
    /// setting (default "oppo"), UBackPressed false, and UQuitGame ends the game.</summary>
    public class AndroidJavaObject : IDisposable
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();

        public T GetStatic<T>(string fieldName) => (T)(object)activity;
        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("activity " + methodName + "(" + string.Join(", ", args.Select(Show)) + ")");
            if (methodName == "UQuitGame") Host.quit = true;
            if (methodName == "getChannel")
                return (T)(object)(Environment.GetEnvironmentVariable("GAME_CHANNEL") ?? "oppo");
            return default;
        }
        static string Show(object a) => a is string[] s ? "[" + string.Join(", ", s) + "]" : a is AndroidJavaObject ? "activity" : "" + a;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
