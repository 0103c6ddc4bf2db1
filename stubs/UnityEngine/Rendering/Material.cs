// Stand-in for UnityEngine (Unity engine): Material, Shader. Properties are kept by name; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> names = new List<string>();

        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any name gives a shader, created and cached on first request. Unity's Shader.Find
            // returns null for a shader it does not know.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) { ids[name] = id = names.Count; names.Add(name); }
            return id;
        }

        internal static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";

        /// <summary>
        /// This is a fixed value for every shader, unlike Unity, where the queue comes from the
        /// shader's own tags.
        /// </summary>
        public int renderQueue => 2000;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        readonly HashSet<string> keywords = new HashSet<string>();
        int queue = -1;
        internal Component owner;

        public Material(Shader shader) { this.shader = shader; name = ""; colors["_Color"] = Color.white; }

        public Material(Material source)
        {
            shader = source.shader; name = source.name; queue = source.queue;
            floats = new Dictionary<string, float>(source.floats); colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors); textures = new Dictionary<string, Texture>(source.textures);
            tags = new Dictionary<string, string>(source.tags); keywords = new HashSet<string>(source.keywords);
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public int renderQueue { get => queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; set => queue = value; }

        public void SetFloat(string n, float v) => floats[n] = v;
        public void SetInt(string n, int v) => floats[n] = v;
        public void SetColor(string n, Color v) => colors[n] = v;
        public void SetColor(int id, Color v) => SetColor(Shader.IDToName(id), v);
        public Color GetColor(string n) => colors.TryGetValue(n, out var v) ? v : vectors.TryGetValue(n, out var w) ? (Color)w : new Color(0, 0, 0, 0);
        public void SetTexture(string n, Texture t) => textures[n] = t;
        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;

        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public void SetOverrideTag(string tag, string val) { if (string.IsNullOrEmpty(val)) tags.Remove(tag); else tags[tag] = val; }
    }
}
