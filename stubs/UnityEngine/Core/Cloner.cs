// Stand-in for UnityEngine (Unity engine): Object.Instantiate — copies object trees and serialized fields, remapping references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Instantiate by copying the object tree first and then its fields by reflection,
    /// pointing references into the copy where the target was copied. Activation runs only after
    /// the whole tree and its fields are copied.
    /// </summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly Stubs = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original is Component oc ? oc.go : original as GameObject;
            if (src == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            GameObject root;
            Engine.holdDepth++;
            try
            {
                root = CopyTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, typeof(Component), map);
                var t = root.tr;
                if (parent != null && !worldStays) t.SetParent(parent, false);
                else
                {
                    if (src.tr.parentT != null) { t.position = src.tr.position; t.rotation = src.tr.rotation; }
                    if (parent != null) t.SetParent(parent, true);
                }
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            finally { Engine.holdDepth--; }
            Engine.Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.tr is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag;
            g.layer = src.layer;
            g.SetActive(src.activeSelf);
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.CopyPose(src.tr);
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = Engine.Create(c.GetType(), g);
                g.components.Add(n);
                map[c] = n;
                if (n is Behaviour b) b.enabled = ((Behaviour)c).enabled;
                if (n is MonoBehaviour mb) Engine.Added(mb);
            }
            foreach (var child in src.tr.children)
            {
                var cg = CopyTree(child.go, map);
                cg.tr.parentT = g.tr;
                g.tr.children.Add(cg.tr);
            }
            return g;
        }

        static Object CloneAsset(Object original)
        {
            var copy = original.ShallowCopy();
            CopyFields(original, copy, typeof(Object), new Dictionary<Object, Object>());
            copy.destroyed = copy.dying = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != stop && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(object); t = t.BaseType)
            {
                bool all = t.Assembly == Stubs;
                foreach (var f in t.GetFields(Fields))
                {
                    if (!all && (f.IsInitOnly || !(f.IsPublic && !f.IsDefined(typeof(System.NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false)))) continue;
                    if (Copy(f.FieldType, f.GetValue(from), map, all, depth, out var v)) f.SetValue(to, v);
                }
            }
        }

        static bool Copy(Type type, object v, Dictionary<Object, Object> map, bool all, int depth, out object r)
        {
            r = v;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v is Object o && map.TryGetValue(o, out var m)) r = m;
                return true;
            }
            if (type.IsValueType || type == typeof(string)) return true;
            if (depth > 10) return false;
            var elem = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                // Nested arrays and lists are copied here, though Unity does not serialize them.
                if (!Copy(elem, null, map, all, depth + 1, out _)) return false;
                // A null list or array stays null, whereas Unity's serializer gives the copy an
                // empty one.
                if (v == null) return true;
                var src = (IList)v;
                IList dst = type.IsArray ? Array.CreateInstance(elem, src.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < src.Count; i++)
                {
                    Copy(elem, src[i], map, all, depth + 1, out var e);
                    if (type.IsArray) dst[i] = e; else dst.Add(e);
                }
                r = dst;
                return true;
            }
            if (all && type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>) || type.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                if (v != null) r = Activator.CreateInstance(type, v);
                return true;
            }
            if (type.IsInterface || type == typeof(object) || !type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace?.StartsWith("System") == true) return false;
            // A null serializable class field stays null, whereas Unity's serializer fills it with
            // a new instance.
            if (v == null) return true;
            var copy = v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(v.GetType(), true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
            CopyFields(v, copy, typeof(object), map, depth + 1);
            r = copy;
            return true;
        }
    }
}
