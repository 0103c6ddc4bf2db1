// Stand-in for UnityEngine (Unity engine): Material, Shader. Properties are kept by name; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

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
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) { ids[name] = id = names.Count; names.Add(name); }
            return id;
        }

        internal static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";

        public int renderQueue => 2000;
        public bool isSupported => true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        readonly HashSet<string> keywords = new HashSet<string>();
        static readonly string[] known = { "_Color", "_MainTex", "_Mode", "_SrcBlend", "_DstBlend", "_ZWrite", "_Cutoff", "_Glossiness", "_Metallic", "_EmissionColor" };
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
        public string[] shaderKeywords { get => keywords.ToArray(); set { keywords.Clear(); keywords.UnionWith(value); } }

        public bool HasProperty(string n) => floats.ContainsKey(n) || colors.ContainsKey(n) || vectors.ContainsKey(n) || textures.ContainsKey(n) || known.Contains(n);
        public bool HasProperty(int id) => HasProperty(Shader.IDToName(id));

        public void SetFloat(string n, float v) => floats[n] = v;
        public void SetFloat(int id, float v) => SetFloat(Shader.IDToName(id), v);
        public float GetFloat(string n) => floats.TryGetValue(n, out float v) ? v : 0f;
        public float GetFloat(int id) => GetFloat(Shader.IDToName(id));
        public void SetInt(string n, int v) => floats[n] = v;
        public void SetInt(int id, int v) => SetInt(Shader.IDToName(id), v);
        public int GetInt(string n) => (int)GetFloat(n);
        public int GetInt(int id) => GetInt(Shader.IDToName(id));
        public void SetColor(string n, Color v) => colors[n] = v;
        public void SetColor(int id, Color v) => SetColor(Shader.IDToName(id), v);
        public Color GetColor(string n) => colors.TryGetValue(n, out var v) ? v : vectors.TryGetValue(n, out var w) ? (Color)w : new Color(0, 0, 0, 0);
        public Color GetColor(int id) => GetColor(Shader.IDToName(id));
        public void SetVector(string n, Vector4 v) => vectors[n] = v;
        public void SetVector(int id, Vector4 v) => SetVector(Shader.IDToName(id), v);
        public Vector4 GetVector(string n) => vectors.TryGetValue(n, out var v) ? v : colors.TryGetValue(n, out var c) ? (Vector4)c : Vector4.zero;
        public Vector4 GetVector(int id) => GetVector(Shader.IDToName(id));
        public void SetTexture(string n, Texture t) => textures[n] = t;
        public void SetTexture(int id, Texture t) => SetTexture(Shader.IDToName(id), t);
        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
        public Texture GetTexture(int id) => GetTexture(Shader.IDToName(id));

        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        public void SetOverrideTag(string tag, string val) { if (string.IsNullOrEmpty(val)) tags.Remove(tag); else tags[tag] = val; }
        public string GetTag(string tag, bool searchFallbacks) => GetTag(tag, searchFallbacks, "");
        public string GetTag(string tag, bool searchFallbacks, string defaultValue) => tags.TryGetValue(tag, out var v) ? v : defaultValue;
        public void CopyPropertiesFromMaterial(Material m)
        {
            foreach (var p in m.floats) floats[p.Key] = p.Value;
            foreach (var p in m.colors) colors[p.Key] = p.Value;
            foreach (var p in m.vectors) vectors[p.Key] = p.Value;
            foreach (var p in m.textures) textures[p.Key] = p.Value;
            keywords.UnionWith(m.keywords);
        }
    }
}
