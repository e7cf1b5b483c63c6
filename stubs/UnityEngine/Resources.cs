// Stand-in for the Unity engine (UnityEngine): Resources. Files under <dataPath>/Resources load as TextAssets;
// anything else is a blank placeholder asset (a GameObject template for prefabs), unless the folder's assets.txt
// (one name a line) leaves it out: then the asset is missing.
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
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = last };
            }
            if (file == null && IsUnlisted(path, last))
            {
                return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return MakePlaceholder(last);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return MakePlaceholder(last).GetComponent(type);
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
        internal static GameObject MakePlaceholder(string name)
        {
            return new GameObject(name) { m_is_asset = true, m_placeholder = true };
        }

        private static bool IsUnlisted(string path, string name)
        {
            string list = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? string.Empty, "assets.txt");
            return File.Exists(list) && Array.IndexOf(File.ReadAllLines(list), name) < 0;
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
