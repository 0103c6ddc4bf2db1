// Stand-in for UnityEngine (Unity engine): Resources (registered assets, TextAssets from files), TextAsset, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's TextAsset, Resources and PlayerPrefs. Resources finds objects registered in
    /// memory, newest first, and then falls back to .json, .txt or .bytes files in a Resources
    /// folder beside the running program, instead of reading built game data.
    /// </summary>
    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Resources has no Prefab or Register in Unity. Here, objects built inside the callback
        /// are flagged as assets and kept out of the scene.
        /// </summary>
        public static T Prefab<T>(Func<T> build) where T : Object
        {
            Engine.assetDepth++;
            try { return build(); }
            finally { Engine.assetDepth--; }
        }

        public static void Register(string path, Object asset) => assets.Add(new KeyValuePair<string, Object>(path, asset));

        static Object Pick(Object asset, Type type) =>
            type.IsInstanceOfType(asset) ? asset : asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;

        static string Folder(string path) { int i = path.LastIndexOf('/'); return i < 0 ? "" : path.Substring(0, i); }

        static TextAsset Text(string file)
        {
            if (!texts.TryGetValue(file, out var t))
                texts[file] = t = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            return t;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            for (int i = assets.Count - 1; i >= 0; i--)
                if (string.Equals(assets[i].Key, path, StringComparison.OrdinalIgnoreCase) && Pick(assets[i].Value, type) is Object found && found) return found;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            var file = textExtensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            return file == null ? null : Text(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            path = path.Trim('/');
            var found = assets.Where(a => string.Equals(Folder(a.Key), path, StringComparison.OrdinalIgnoreCase))
                .Select(a => Pick(a.Value, type)).Where(o => o != null).ToList();
            var dir = Path.Combine(Root, path);
            if (type.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                found.AddRange(Directory.GetFiles(dir).Where(f => textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                    .OrderBy(f => f, StringComparer.Ordinal).Select(Text));
            return found.ToArray();
        }
    }

    public static class PlayerPrefs
    {
        internal static JObject prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        static JObject Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
                return prefs;
            }
        }

        /// <summary>
        /// Unlike Unity, which writes prefs to disk only on Save or at quit, this stub rewrites
        /// prefs.json on every SetString and DeleteKey.
        /// </summary>
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") =>
            Prefs[key] is JValue v && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void Save()
        {
            if (prefs == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, prefs.ToString(Formatting.Indented));
        }
    }
}
