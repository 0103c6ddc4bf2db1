using Assets.Core.Extensions;
using Assets.Scripts.Builder;
using Assets.Scripts.Lifecycle;
using RTEditor;
using UnityEngine;



namespace Assets.Scripts.LevelEditor {
	public class KeyboardListener : MonoBehaviour {
		public CameraControls CameraControls;

		void Update() {
			var current = new Event();
			// Drains every queued input event each frame. Key-up events are skipped so a shortcut
			// fires once per press, and non-key events carry KeyCode.None and match no case.
			while (Event.PopEvent(current)) { 
				if(current.type == EventType.KeyUp) {
					continue;
				}
				switch (current.keyCode) {
					case KeyCode.W:
						MonoSingletonBase<EditorGizmoSystem>.Instance.ChangeActiveGizmo(GizmoType.Translation);
						current.Use();
						break;
					case KeyCode.Q:
						MonoSingletonBase<EditorGizmoSystem>.Instance.ChangeActiveGizmo(GizmoType.Scale);
						current.Use();
						break;
					case KeyCode.R:
						MonoSingletonBase<EditorGizmoSystem>.Instance.ChangeActiveGizmo(GizmoType.VolumeScale);
						current.Use();
						break;
					case KeyCode.D: 
						BuilderManager.Instance.DuplicatePrefab();
						current.Use();
						break;
					case KeyCode.F:
						MonoSingletonBase<EditorCamera>.Instance.FocusOnSelection();
						current.Use();
						break;
					case KeyCode.E:
						// Ctrl+E enters the selected block's section, but only when that block is
						// a group. Plain E picks the rotation gizmo, and both consume the event.
						if((current.modifiers & EventModifiers.Control) != 0) {
							Block block =  BuilderManager.Instance.SelectedPrefab?.Value ? BuilderManager.Instance.SelectedPrefab.Value.GetComponent<Block>() : null;
							if (block && block.Group) {
								BuilderManager.Instance.LoadSection(block.ID);
							}
						}
						else {
							MonoSingletonBase<EditorGizmoSystem>.Instance.ChangeActiveGizmo(GizmoType.Rotation);
						}
						current.Use();
						break;
					case KeyCode.Delete:
						BuilderManager.Instance.DeletePrefab();
						current.Use();
						break;
					// Number keys turn the camera only while Shift or Ctrl is held (either is
					// enough), and these events are not consumed.
					case KeyCode.Alpha1:
						if((current.modifiers & (EventModifiers.Shift | EventModifiers.Control)) != 0) {
							CameraControls.Right();
						}
						break;
					case KeyCode.Alpha2:
						if((current.modifiers & (EventModifiers.Shift | EventModifiers.Control)) != 0) {
							CameraControls.Top();
						}
						break;
					case KeyCode.Alpha3:
						if((current.modifiers & (EventModifiers.Shift | EventModifiers.Control)) != 0) {
							CameraControls.Back();
						}
						break;
					case KeyCode.Alpha4:
						if((current.modifiers & (EventModifiers.Shift | EventModifiers.Control)) != 0) {
							CameraControls.Front();
						}
						break;
					case KeyCode.Alpha5:
						if((current.modifiers & (EventModifiers.Shift | EventModifiers.Control)) != 0) {
							CameraControls.Left();
						}
						break;
					case KeyCode.Alpha6:
						if((current.modifiers & (EventModifiers.Shift | EventModifiers.Control)) != 0) {
							CameraControls.Bottom();
						}
						break;
				}

			}
		}
	}
}
