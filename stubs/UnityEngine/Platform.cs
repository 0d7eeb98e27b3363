// Stand-in for the game engine (UnityEngine): application state, scenes, screen, device info,
// preferences kept in a file, resources and web requests (which never leave this machine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Scene loads are queued in pending and carried out by EndOfFrame. A synchronous load runs on
    /// its next call, an asynchronous one after LoadFrames further calls, and Load then destroys
    /// unkept roots and runs the registered build action. PlayerPrefs reads its file on first
    /// access and writes it only on Save, which Quit also calls.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        /// <summary>
        /// This is a fixed folder under the system temp path; Unity gives a path chosen per
        /// platform and app.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        /// <summary>
        /// This is fixed to Android whatever machine runs the code; Unity reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

        /// <summary>Set once the game asks to quit; the host then stops.</summary>
        public static bool quitRequested;

        public static string loadedLevelName { get { return SceneManager.loadedName; } }
        public static int loadedLevel { get { return SceneManager.loadedIndex; } }

        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }

        public static AsyncOperation LoadLevelAsync(int index) { return SceneManager.LoadSceneAsync(SceneManager.NameOf(index)); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            quitRequested = true;
        }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        /// <summary>An asynchronous load takes about a second at the host's 60 frames a second.</summary>
        internal const int LoadFrames = 60;
        internal int framesLeft = LoadFrames;
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
        public static bool supportsAccelerometer;
        public static string graphicsDeviceName = "Stand-in GPU";
        public static int systemMemorySize = 2048;
        public static int processorCount = 4;
    }

    /// <summary>Preferences in memory, written to a file under persistentDataPath by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            var parts = line.Split('\t');
                            if (parts.Length != 3) continue;
                            string key = Unescape(parts[0]), text = Unescape(parts[2]);
                            if (parts[1] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                            else if (parts[1] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                            else values[key] = text;
                        }
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    /// <summary>Registered assets by path, or text files from the game's Resources folder.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Add(string path, Object asset) { assets[path] = asset; }

        /// <summary>
        /// Only registered assets and .txt files, returned as TextAsset, are found here; Unity's
        /// Resources.Load finds any asset type placed in a Resources folder of the project.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(folder, path + ".txt");
            if (!File.Exists(file)) return null;
            var text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            assets[path] = text;
            return text;
        }
    }

    /// <summary>A web request. Nothing here reaches another machine: it ends a frame later with an error.</summary>
    public sealed class WWW
    {
        readonly int endFrame;

        public WWW(string url)
        {
            endFrame = Engine.frame + 1;
        }

        public bool isDone { get { return Engine.frame >= endFrame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? "No network: this stand-in reaches no outside host" : null; } }
        public string text { get { return ""; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are built by code the host registers, in build order.</summary>
    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static AsyncOperation pending;
        internal static string loadedName = "";
        internal static int loadedIndex = -1;

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        internal static string NameOf(int index) { return scenes[index].Key; }

        /// <summary>Loads at the end of the current frame.</summary>
        public static void LoadScene(string name)
        {
            pending = new AsyncOperation { scene = name, framesLeft = 0 };
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            pending = new AsyncOperation { scene = name };
            return pending;
        }

        internal static void EndOfFrame()
        {
            if (pending == null) return;
            var op = pending;
            if (op.framesLeft-- > 0)
            {
                op.progress = Math.Min(0.9f, op.progress + 0.9f / AsyncOperation.LoadFrames);
                return;
            }
            pending = null;
            Load(op.scene);
            op.progress = 1f;
            op.isDone = true;
        }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        static void Load(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            // An unregistered scene throws here; Unity logs an error instead and keeps the current
            // scene.
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (var root in Engine.Roots())
                if (!root.keptOnLoad && root) Engine.DestroyNow(root);
            loadedName = name;
            loadedIndex = index;
            Engine.BuildScene(scenes[index].Value);
        }
    }
}
