// Stand-in for the Unity engine (UnityEngine): Resources. Files under <dataPath>/Resources load as TextAssets;
// anything else is a blank placeholder asset (a GameObject template for prefabs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            var key = (path, type);
            if (s_cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object obj = Create(path, type);
            if (obj != null) s_cache[key] = obj;
            else s_cache.Remove(key);
            return obj;
        }

        private static Object Create(string path, Type type)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            string file = FindFile(path);
            if (file == null && IsAbsent(path))
            {
                return null;
            }
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = last };
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return MakeLaidOut(path, last);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return MakeLaidOut(path, last).GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = last;
            return asset;
        }

        // A blank prefab: a template for Instantiate, never active in the scene.
        // Layout/<path>.txt beside Resources names children the missing prefab holds (one path a line,
        // "a/b"), for code that finds them by going through the children rather than by name: row
        // templates, tab groups. After a colon come the components the node carries ("a/b: UILabel",
        // an input's label; ": T" for the prefab's own root).
        private static GameObject MakeLaidOut(string path, string name)
        {
            GameObject obj = MakePlaceholder(name);
            string layout = Path.Combine(Application.dataPath, "Layout", path + ".txt");
            if (File.Exists(layout))
            {
                foreach (string line in File.ReadAllLines(layout))
                {
                    if (line.Trim().Length == 0) continue;
                    string[] parts = line.Split(':');
                    GameObject node = obj.transform.FindChild(parts[0].Trim(), true).m_game_object;
                    string[] types = parts.Length > 1 ? parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    foreach (string type_name in types)
                    {
                        node.AddComponent(FindComponentType(type_name)).m_laid_out = true;
                    }
                }
            }
            return obj;
        }

        private static Type FindComponentType(string type_name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(type_name) ?? assembly.GetType("UnityEngine." + type_name);
                if (type != null && typeof(Component).IsAssignableFrom(type)) return type;
            }
            throw new ArgumentException("Layout names no component type " + type_name);
        }

        internal static GameObject MakePlaceholder(string name)
        {
            return new GameObject(name) { m_is_asset = true, m_placeholder = true };
        }

        // Resources/absent.txt lists path prefixes of optional art this build lacks (one a line,
        // '#' starts a comment); Load gives null for them, as Unity does for an asset not in the build.
        private static bool IsAbsent(string path)
        {
            string list = Path.Combine(Application.dataPath, "Resources", "absent.txt");
            if (!File.Exists(list)) return false;
            foreach (string line in File.ReadAllLines(list))
            {
                string prefix = line.Trim();
                if (prefix.Length > 0 && !prefix.StartsWith("#") && path.StartsWith(prefix)) return true;
            }
            return false;
        }

        private static string FindFile(string path)
        {
            string root = Path.Combine(Application.dataPath, "Resources");
            string full = Path.GetFullPath(Path.Combine(root, path));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full) && Path.HasExtension(full)) return full;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            var keys = new List<(string, Type)>();
            foreach (var pair in s_cache)
            {
                if (pair.Value == (object)assetToUnload) keys.Add(pair.Key);
            }
            foreach (var k in keys) s_cache.Remove(k);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        internal static void ClearCache() { s_cache.Clear(); }
    }
}
