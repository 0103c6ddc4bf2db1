// Stand-in for UnityEngine (Unity engine): GameObject, its components, finding and primitives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject. It keeps a list of live objects for the static finders, and
    /// objects built inside Resources.Prefab are marked as assets that never join a scene.
    /// Components sit in a list whose first entry is always the Transform.
    /// </summary>
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal SceneData sceneData;
        internal Transform tr;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.assetDepth > 0;
            if (!isAsset)
            {
                sceneData = SceneManager.ForNewObjects;
                live.Add(this);
                Engine.NoteBuilt(this);
            }
            tr = (Transform)Engine.Create(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), this);
            this.components.Add(tr);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public static IEnumerable<GameObject> AllLive => live.Where(g => !g.destroyed).ToList();

        public Transform transform => tr;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Unity throws when a tag that is not defined in the project is assigned, but this stub
        /// accepts any string.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) Engine.Deactivate(this);
            else if (!was && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(tr is RectTransform)) tr = tr.ReplaceWithRect();
                return tr;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            if (type.IsAbstract) { Debug.LogError($"Cannot add component of abstract type {type.Name}"); return null; }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
            var c = Engine.Create(type, this);
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Added(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in tr.children.ToArray())
                foreach (var g in child.go.Subtree(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Subtree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        IEnumerable<GameObject> Ancestry(bool includeInactive)
        {
            for (var t = tr; t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy) yield return t.go;
        }
        public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Ancestry(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        static IEnumerable<GameObject> Active => live.Where(g => !g.destroyed && g.activeInHierarchy);
        public static GameObject Find(string name)
        {
            if (!name.Contains("/")) return Active.FirstOrDefault(g => g.name == name);
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            return Active.Where(g => g.tr.parentT == null && g.name == parts[0])
                .Select(g => g.tr.Find(parts[1])).FirstOrDefault(t => t != null && t.go.activeInHierarchy)?.go;
        }
        /// <summary>
        /// Unity throws for a tag that is not defined, whereas this stub just returns null when no
        /// active object carries the tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            var mesh = new Mesh { name = type.ToString() };
            // Only the cube gets vertices and triangles. The sphere, capsule and cylinder get an
            // empty mesh, unlike Unity's real primitive meshes.
            if (type == PrimitiveType.Cube)
            {
                var v = new List<Vector3>();
                for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                mesh.vertices = v.ToArray();
                mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
            }
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                case PrimitiveType.Capsule: case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                default: go.AddComponent<MeshCollider>().sharedMesh = mesh; break;
            }
            return go;
        }
    }
}
