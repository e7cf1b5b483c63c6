// Stand-in for the Unity engine (UnityEngine): Application (folders of this machine), Screen and PlayerPrefs (a JSON file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        // All folders lie under GAME_DATA_DIR (default ./data); dataPath is that folder, holding Resources/.
        private static string Dir(string sub)
        {
            string root = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (string.IsNullOrEmpty(root)) root = Path.Combine(Directory.GetCurrentDirectory(), "data");
            string path = Path.GetFullPath(sub == null ? root : Path.Combine(root, sub));
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static string dataPath { get { return Dir(null); } }
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string streamingAssetsPath { get { return Dir("StreamingAssets"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }

        // A mobile game: the code's touch branches are its real ones (Input has no touches here).
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0.0";
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }

        /// <summary>
        /// This only writes the address to standard error and opens nothing, where Unity hands the
        /// address to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.Error.WriteLine("[OpenURL] " + url); }
        /// <summary>
        /// This only writes a line to standard error; the process keeps running, where Unity ends
        /// the player.
        /// </summary>
        public static void Quit() { Console.Error.WriteLine("[Quit]"); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 960;
        public static float dpi { get; set; } = 320f;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_store;
        private static string s_file;

        // Loaded from playerprefs.json in persistentDataPath (again when that folder changes).
        private static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_store == null || s_file != file)
                {
                    s_file = file;
                    s_store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return s_store;
            }
        }

        public static void Save()
        {
            Store s = Data;
            File.WriteAllText(s_file, JsonSerializer.Serialize(s));
        }

        public static bool HasKey(string key)
        {
            Store s = Data;
            return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Store s = Data;
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            s_store = new Store();
            s_file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            Save();
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        /// <summary>
        /// Every set, and every delete below, writes the whole JSON file at once, where Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Set(key).ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Set(key).floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Set(key).strings[key] = value; Save(); }

        private static Store Set(string key)
        {
            Store s = Data;
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
            return s;
        }
    }
}
