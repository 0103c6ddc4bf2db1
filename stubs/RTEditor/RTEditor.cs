// Stand-in for RTEditor (Runtime Transform Gizmos): MonoSingletonBase, the object selection with its listener callbacks,
// the editor camera and the gizmo system (gizmos as plain components).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RTEditor
{
    public class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }

    public interface IRTEditorEventListener
    {
        bool OnCanBeSelected(ObjectSelectEventArgs selectEventArgs);
        void OnSelected(ObjectSelectEventArgs selectEventArgs);
        void OnDeselected(ObjectDeselectEventArgs deselectEventArgs);
    }

    public class ObjectSelectEventArgs : EventArgs
    {
        public ObjectSelectEventArgs(GameObject gameObject) { }
    }

    public class ObjectDeselectEventArgs : EventArgs
    {
        public ObjectDeselectEventArgs(GameObject gameObject) { }
    }

    public class EditorObjectSelection : MonoSingletonBase<EditorObjectSelection>
    {
        readonly List<GameObject> selected = new List<GameObject>();

        public IEnumerable<GameObject> SelectedGameObjects
        {
            get { return selected.Where(g => g != null).ToList(); }
        }

        public bool SelectGameObject(GameObject gameObj, bool allowUndoRedo = true)
        {
            if (gameObj == null || selected.Contains(gameObj)) return false;
            var args = new ObjectSelectEventArgs(gameObj);
            var listeners = gameObj.GetComponents<IRTEditorEventListener>();
            if (listeners.Any(l => !l.OnCanBeSelected(args))) return false;
            ClearSelection(allowUndoRedo);
            selected.Add(gameObj);
            foreach (var l in listeners) l.OnSelected(args);
            return true;
        }

        public void ClearSelection(bool allowUndoRedo = true)
        {
            var old = selected.ToList();
            selected.Clear();
            foreach (var g in old.Where(g => g != null))
                foreach (var l in g.GetComponents<IRTEditorEventListener>()) l.OnDeselected(new ObjectDeselectEventArgs(g));
        }
    }

    public class EditorCamera : MonoSingletonBase<EditorCamera>
    {
        public float FocusDistance = 10;

        public Camera Camera
        {
            get
            {
                var c = GetComponent<Camera>();
                return c != null ? c : gameObject.AddComponent<Camera>();
            }
        }

        public void FocusOnSelection()
        {
            var objects = EditorObjectSelection.Instance.SelectedGameObjects.ToList();
            if (objects.Count == 0) return;
            var center = Vector3.zero;
            foreach (var g in objects) center += g.transform.position;
            center = center / objects.Count;
            transform.position = center - transform.rotation * Vector3.forward * FocusDistance;
        }
    }

    public enum GizmoType { Translation, Rotation, Scale, VolumeScale }

    public class Gizmo : MonoBehaviour
    {
        readonly bool[] axisVisible = { true, true, true };

        public void SetAxisVisibility(bool isVisible, int axisIndex) { axisVisible[axisIndex] = isVisible; }
    }

    public class TranslationGizmo : Gizmo { }
    public class RotationGizmo : Gizmo { }
    public class ScaleGizmo : Gizmo { }
    public class VolumeScaleGizmo : Gizmo { }

    public class EditorGizmoSystem : MonoSingletonBase<EditorGizmoSystem>
    {
        TranslationGizmo translation;
        RotationGizmo rotation;
        ScaleGizmo scale;
        VolumeScaleGizmo volumeScale;

        public GizmoType ActiveGizmoType { get; private set; }
        public TranslationGizmo TranslationGizmo { get { return Get(ref translation); } }
        public RotationGizmo RotationGizmo { get { return Get(ref rotation); } }
        public ScaleGizmo ScaleGizmo { get { return Get(ref scale); } }
        public VolumeScaleGizmo VolumeScaleGizmo { get { return Get(ref volumeScale); } }

        public Gizmo ActiveGizmo
        {
            get
            {
                switch (ActiveGizmoType)
                {
                    case GizmoType.Rotation: return RotationGizmo;
                    case GizmoType.Scale: return ScaleGizmo;
                    case GizmoType.VolumeScale: return VolumeScaleGizmo;
                    default: return TranslationGizmo;
                }
            }
        }

        T Get<T>(ref T gizmo) where T : Gizmo
        {
            if (gizmo == null)
            {
                gizmo = new GameObject(typeof(T).Name).AddComponent<T>();
                gizmo.transform.SetParent(transform, false);
            }
            return gizmo;
        }

        public void ChangeActiveGizmo(GizmoType gizmoType)
        {
            ActiveGizmoType = gizmoType;
        }

        void Update()
        {
            var objects = EditorObjectSelection.Instance.SelectedGameObjects.ToList();
            if (objects.Count > 0) ActiveGizmo.transform.position = objects[objects.Count - 1].transform.position;
        }
    }
}

namespace RTEditor.UI.MenuBarPopups
{
    internal class MenuBarPopup : UnityEngine.MonoBehaviour { }
}
