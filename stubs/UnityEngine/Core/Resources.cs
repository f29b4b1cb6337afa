// Stand-in for Unity's Resources: data files from the build's Resources folder, prefabs from the start's table,
// and a blank placeholder of the asked type for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
        public byte[] bytes { get; internal set; } = new byte[0];
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".txt", ".json", ".bytes", ".xml", ".csv", "" };

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = path + "|" + type.FullName;
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            // A path with no file and no prefab gives a blank placeholder here (null only for a
            // TextAsset or an abstract type), unlike Unity, which returns null.
            Object result = LoadFile(path, type) ?? Engine.Prefab(path, type) ?? Placeholder(path, type);
            cache[key] = result;
            return result;
        }

        internal static void ClearCache() { cache.Clear(); }

        /// <summary>
        /// Always an empty array in this stub, unlike Unity, which loads every asset under the
        /// path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static Object[] LoadAll(string path, Type type) { return new Object[0]; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
        /// <summary>
        /// Does nothing here, while Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        static Object LoadFile(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in extensions)
            {
                string file = Path.Combine(Folder, path + ext);
                if (!File.Exists(file)) continue;
                byte[] bytes = File.ReadAllBytes(file);
                return new TextAsset { name = Path.GetFileName(path), bytes = bytes, text = System.Text.Encoding.UTF8.GetString(bytes) };
            }
            return null;
        }

        /// <summary>Missing art: a blank object of the asked type, named after its path; asked for no type, what the
        /// path's folder holds (a texture under Textures/, else a prefab).</summary>
        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(TextAsset)) return null;
            string name = Path.GetFileName(path);
            if (type == typeof(Object) && path.StartsWith("Textures/")) type = typeof(Texture);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = Engine.NewAsset(name);
                if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform)) return go.AddComponent(type);
                return type == typeof(Transform) ? go.transform : (Object)go;
            }
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
