/*
 * Snaps the editor camera to one of six axis views. A 0.33-second rotation tween refocuses on the
 * selection on every step. Each frame, any translation or scale gizmo axis that lies almost along
 * the camera's view line is hidden. All three axes are shown again only on a frame where no axis
 * is near that line.
 */
using System.Collections.Generic;
using Assets.Core.Extensions;
using DG.Tweening;
using RTEditor;
using UnityEngine;

namespace Assets.Scripts.LevelEditor {
	public class CameraControls : MonoBehaviour {

		[SerializeField]
		private float lockAngleDeg = 5;


		/// <summary>
		/// Both signs of an axis share one gizmo index, because the angle test treats parallel and
		/// opposite directions alike.
		/// </summary>
		readonly Dictionary<Vector3, int> axises = new Dictionary<Vector3, int>() {
			{Vector3.right, 0},
			{Vector3.left, 0},
			{Vector3.up, 1},
			{Vector3.down, 1},
			{Vector3.forward, 2},
			{Vector3.back, 2},
		};


		public void Right() {
			// The argument is the look direction. Facing -X views the scene from its right side.
			align(-Vector3.right);
		}

		public void Top() {
			align(-Vector3.up);
		}

		public void Back() {
			align(-Vector3.back);
		}

		public void Front() {
			align(-Vector3.forward);
		}

		public void Left() {
			align(-Vector3.left);
		}

		public void Bottom() {
			align(-Vector3.down);
		}

		private void align(Vector3 axis) {
			MonoSingletonBase<EditorCamera>.Instance.Camera.transform.DORotateQuaternion(Quaternion.LookRotation(axis), 0.33f)
				.OnUpdate(() => {
					// Refocusing on each tween step keeps the selection framed while the view
					// turns.
					MonoSingletonBase<EditorCamera>.Instance.FocusOnSelection();
				});
		}

		private void Update() {
			var locked = false;
			foreach (var axis in axises.Keys) {
				var axisIdx = axises[axis];

				// Turns the local axis into world space using the gizmo's own rotation.
				var worldAxis = MonoSingletonBase<EditorGizmoSystem>.Instance.TranslationGizmo.transform.rotation * axis;
				var forwDir = MonoSingletonBase<EditorCamera>.Instance.transform.rotation * Vector3.forward;
				var angle = Vector3.Angle(forwDir, worldAxis);
				// With lockAngleDeg 5, an angle of 3 or of 177 (above 175) hides the axis.
				if (angle < lockAngleDeg || angle > 180 - lockAngleDeg) {
					MonoSingletonBase<EditorGizmoSystem>.Instance.TranslationGizmo.SetAxisVisibility(false, axisIdx);
					MonoSingletonBase<EditorGizmoSystem>.Instance.ScaleGizmo.SetAxisVisibility(false, axisIdx);
					locked = true;
				}
			}

			if (!locked) {
				for (int i = 0; i < 3; i++) {
					MonoSingletonBase<EditorGizmoSystem>.Instance.TranslationGizmo.SetAxisVisibility(true, i);
					MonoSingletonBase<EditorGizmoSystem>.Instance.ScaleGizmo.SetAxisVisibility(true, i);
				}
			}
			

		}

	}

}
