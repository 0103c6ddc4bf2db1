// Stand-in for UnityEngine (Unity engine): Transform and RectTransform (hierarchy and pose math).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Transform hierarchy and RectTransform layout, with local pose values
    /// composed up the parent chain. Unlike Unity's Space, this enum has no World member, and Turn
    /// treats any value other than Self as world space. Reparenting and rect changes send
    /// OnTransformChildrenChanged and OnRectTransformDimensionsChange messages through Engine.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal virtual Vector3 GetLocalPosition() => lp;
        internal virtual void SetLocalPosition(Vector3 v) => lp = v;

        public Vector3 localPosition { get => GetLocalPosition(); set => SetLocalPosition(value); }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + lr * Vector3.Scale(ls, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (v - localPosition), ls);
        }

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) =>
            Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            Engine.Message(parentT.go, "OnTransformChildrenChanged");
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot set the parent of a transform to itself or a child"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            var old = parentT;
            if (old != null) old.children.Remove(this);
            if (p == null && old != null) go.sceneData = old.root.go.sceneData;
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
                position = wp;
            }
            if (old != null) Engine.Message(old.go, "OnTransformChildrenChanged");
            if (p != null) Engine.Message(p.go, "OnTransformChildrenChanged");
            if (this is RectTransform rt) rt.DimensionsChanged();
            bool now = go.activeInHierarchy;
            if (was && !now) Engine.Deactivate(go);
            else if (!was && now) Engine.Activate(go);
        }

        internal void CopyPose(Transform from)
        {
            lp = from.lp; lr = from.lr; ls = from.ls;
            if (this is RectTransform a && from is RectTransform b) a.CopyRect(b);
        }

        internal RectTransform ReplaceWithRect()
        {
            var rt = (RectTransform)Engine.Create(typeof(RectTransform), go);
            rt.CopyPose(this);
            rt.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = rt;
            foreach (var c in children) { c.parentT = rt; rt.children.Add(c); }
            go.components[0] = rt;
            destroyed = true;
            return rt;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);
        Vector2 anchored, size = new Vector2(100, 100);
        float z;

        RectTransform ParentRect => parentT as RectTransform;
        Vector2 AnchorReference
        {
            get
            {
                var r = ParentRect.rect;
                return new Vector2(r.x + r.width * Mathf.Lerp(aMin.x, aMax.x, piv.x), r.y + r.height * Mathf.Lerp(aMin.y, aMax.y, piv.y));
            }
        }
        internal override Vector3 GetLocalPosition()
        {
            if (ParentRect == null) return base.GetLocalPosition();
            var a = AnchorReference + anchored;
            return new Vector3(a.x, a.y, z);
        }
        internal override void SetLocalPosition(Vector3 v)
        {
            z = v.z;
            if (ParentRect == null) { base.SetLocalPosition(v); anchored = new Vector2(v.x, v.y); }
            else anchored = new Vector2(v.x, v.y) - AnchorReference;
        }

        public Vector2 anchoredPosition
        {
            get => ParentRect == null ? (Vector2)base.GetLocalPosition() : anchored;
            set { anchored = value; if (ParentRect == null) base.SetLocalPosition(new Vector3(value.x, value.y, z)); }
        }
        public Vector2 anchorMin { get => aMin; set { aMin = value; DimensionsChanged(); } }
        public Vector2 anchorMax { get => aMax; set { aMax = value; DimensionsChanged(); } }
        public Vector2 pivot { get => piv; set { piv = value; DimensionsChanged(); } }
        public Vector2 sizeDelta { get => size; set { size = value; DimensionsChanged(); } }

        public Rect rect
        {
            get
            {
                Vector2 s;
                // A RectTransform with no RectTransform parent takes the screen size as its rect,
                // whereas in Unity its rect comes from its own sizeDelta.
                if (ParentRect == null) s = new Vector2(Screen.width, Screen.height);
                else { var ps = ParentRect.rect.size; s = new Vector2(ps.x * (aMax.x - aMin.x), ps.y * (aMax.y - aMin.y)) + size; }
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(size, piv);
            set
            {
                var d = value - offsetMin;
                size -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - piv);
                DimensionsChanged();
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(size, Vector2.one - piv);
            set
            {
                var d = value - offsetMax;
                size += d;
                anchoredPosition += Vector2.Scale(d, piv);
                DimensionsChanged();
            }
        }

        internal void CopyRect(RectTransform b) { aMin = b.aMin; aMax = b.aMax; piv = b.piv; anchored = b.anchored; size = b.size; z = b.z; }

        internal void DimensionsChanged()
        {
            if (go == null || go.isAsset || destroyed) return;
            Engine.Message(go, "OnRectTransformDimensionsChange");
            foreach (var c in children.ToArray())
                if (c is RectTransform r) r.DimensionsChanged();
        }
    }
}
