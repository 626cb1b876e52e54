// Stand-in for Unity's platform services that the scripts call: PlayerPrefs kept in a file, Social
// on a platform where nobody is signed in, and the Android bridge, which throws off a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>Reads the saved keys from the file (one key and value a line, tab between).</summary>
        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
        }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(v => v.Key + "\t" + v.Value));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
    }

    /// <summary>Social reports on a platform where nobody is signed in: each call prints what it
    /// would report and answers false.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[social] score " + score + " to leaderboard " + board);
            callback(false);
        }

        public static void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            Console.WriteLine("[social] achievement " + achievement + " at " + progress + "%");
            callback(false);
        }

        public static void ShowAchievementsUI() => Console.WriteLine("[social] achievements screen: nobody is signed in");
        public static void ShowLeaderboardUI() => Console.WriteLine("[social] leaderboard screen: nobody is signed in");
    }

    /// <summary>Off Android there is no Java side: making the class throws, as Unity does.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string method, params object[] args) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new Exception("AndroidJavaClass " + className + ": not running on Android");
        public T GetStatic<T>(string field) => default;
    }
}

namespace UnityEngine.SceneManagement { internal static class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal static class Placeholder { } }
