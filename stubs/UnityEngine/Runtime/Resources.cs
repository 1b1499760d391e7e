// Stands in for UnityEngine.Resources: views, text files and blank placeholder art from the "Resources" folder beside the binaries.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExts = { ".txt", ".xml", ".json", ".csv", ".bytes" };
        static Dictionary<string, string> files;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        // Files by lower-cased "path/without.extension" + extension, so that lookups ignore case like the real player.
        static string FindFile(string key, string ext)
        {
            if (files == null)
            {
                files = new Dictionary<string, string>();
                if (Directory.Exists(Root))
                    foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
                        files[Path.GetRelativePath(Root, f).Replace('\\', '/').ToLowerInvariant()] = f;
            }
            return files.TryGetValue(key + ext, out string file) ? file : null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            bool any = type == typeof(Object);
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Object view = Cached("view:" + key, () =>
                {
                    string file = FindFile(key, ".prefab");
                    return file == null ? null : ViewLoader.Build(File.ReadAllText(file), Path.GetFileName(path));
                });
                if (view != null) return type == typeof(GameObject) || any ? view : ((GameObject)view).GetComponent(type);
                // Unity returns null for a missing asset; here a missing GameObject outside
                // localuiprefab/ gets a blank placeholder instead.
                if (type == typeof(GameObject) && !key.StartsWith("localuiprefab/")) return Blank(key, path);
                if (!any) { Debug.LogWarning("Resources.Load: no view " + path); return null; }
            }
            if (any || type == typeof(TextAsset))
            {
                Object text = Cached("text:" + key, () =>
                {
                    foreach (string ext in textExts)
                    {
                        string file = FindFile(key, ext);
                        if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                    }
                    return null;
                });
                if (text != null || !any) return text;
                type = key.Contains("shader") || key.Contains("material") ? typeof(Material)
                    : key.StartsWith("music/") || key.Contains("sound") ? typeof(AudioClip) : null;
                if (type == null) return key.StartsWith("localuiprefab/") ? null : Blank(key, path);
            }
            // Any other type is created empty even with no file behind it, where Unity would
            // return null.
            return Cached(type.FullName + ":" + key, () =>
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                return asset;
            });
        }

        // Missing art (a model or effect prefab) is a blank placeholder object; UI views must exist.
        static Object Blank(string key, string path)
        {
            return Cached("view:" + key, () => new GameObject(Path.GetFileName(path)) { isPrefabAsset = true });
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (cache.TryGetValue(key, out Object o) && o != null) return o;
            return cache[key] = make();
        }

        /// <summary>
        /// Does nothing and returns no AsyncOperation, unlike Unity's.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
