/*
 * Connects the runtime editor's selection and gizmo callbacks for one scene object to the builder.
 * Selecting the object makes it the builder's selected prefab, deselecting clears that value, and
 * transform or volume gizmo edits make the inspector refresh the matching section.
 */
using Assets.Core.Scripts.Camera;
using Assets.Scripts.Builder.Ui;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.LevelEditor;
using Assets.Scripts.Model;
using DG.Tweening;
using RTEditor;
using UnityEngine;

namespace Assets.Scripts.Builder {
	public class GameObjectEditorHandler : MonoBehaviour, IRTEditorEventListener {


		private InspectorUi inspector;

		public bool Selecatable;

		private void Awake() {
			// The tagged inspector must exist when this object wakes. If no object has the tag,
			// the lookup returns null and GetComponent throws.
			inspector = GameObject.FindGameObjectWithTag("InspectorUi").GetComponent<InspectorUi>();
		}

		public bool OnCanBeSelected(ObjectSelectEventArgs selectEventArgs) {
			// activeSelf checks only this object's own flag, so an object under an inactive parent
			// still passes.
			return Selecatable && gameObject.activeSelf;
		}

		public void OnSelected(ObjectSelectEventArgs selectEventArgs) {
			BuilderManager.Instance.SelectedPrefab.Value = gameObject;
		}

		public void OnDeselected(ObjectDeselectEventArgs deselectEventArgs) {
			// This clears the shared value whichever object it held.
			BuilderManager.Instance.SelectedPrefab.Value = null;
		}

		public void OnAlteredByTransformGizmo(Gizmo gizmo) {
			inspector.refreshTransform();
		}

		public void OnAlteredByVolumeGizmo(VolumeScaleGizmo gizmo) {
			inspector.refreshVolume();
		}
	}
}
