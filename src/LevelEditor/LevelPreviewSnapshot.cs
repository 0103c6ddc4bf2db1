/*
 * Renders a preview image of the level from a normally disabled camera aimed at the start
 * checkpoint, scales it down and hands it to a callback. TakeSnapshot enables the editor's
 * behaviours, sets the Follow target and calls Render with the callback, which arrives as the job
 * payload. OnPreSnapshot sends the camera's output into a render texture and turns fog on.
 * OnPostSnapshot clears the target, turns fog off and passes the resized texture on.
 */
using System;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Camera;
using Assets.Scripts.Lifecycle;
using UnityEngine;

namespace Assets.Scripts.LevelEditor {
	public class LevelPreviewSnapshot : CameraSnapshot<Action<Texture2D>> {
		[SerializeField]
		private int width;

		[SerializeField]
		private int height;

		[SerializeField]
		private int resultWidth;

		[SerializeField]
		private int resultHeight;

		private Follow follow;
		private RenderTexture targetTexture;

		/// <summary>
		/// With the camera disabled, Unity does not draw it every frame. The render texture is
		/// width by height with a 24-bit depth buffer.
		/// </summary>
		void Awake() {
			Camera.enabled = false;
			follow = Camera.GetComponent<Follow>();
			follow.SmoothFollow = false;
			targetTexture = new RenderTexture(width, height, 24);
		}


		public void TakeSnapshot(Action<Texture2D> callback) {
			// Every non-null MonoBehaviour under the builder is enabled before the target is
			// looked up and the render starts.
			BuilderManager.Instance.GetComponentsInChildren<MonoBehaviour>()
			.Where(behaviour => behaviour != null)
			.Foreach(behaviour => behaviour.enabled = true);
			var start = GameObject.FindGameObjectWithTag("StartCheckpoint");
			if (start != null) {
				var target = start.transform;
				follow.Following = target;
				Render(callback);
			}
			else {
				// If no object is tagged StartCheckpoint, nothing is rendered and the callback is
				// never invoked.
				throw new InvalidOperationException("Current section does not contain Start block.");
			}
		}

		protected override void OnPreSnapshot(RenderJob<Action<Texture2D>> job) {
			GetComponent<Camera>().targetTexture = targetTexture;
			RenderSettings.fog = true;
		}

		protected override void OnPostSnapshot(RenderJob<Action<Texture2D>> job, Texture2D texture) {
			follow.Following = null;
			RenderSettings.fog = false;
			job.Payload.Invoke(Resize(texture, resultWidth, resultHeight));
		}


		/// <summary>
		/// Scales by blitting the source into a temporary bilinear render texture and reading it
		/// back into a new Texture2D. The source's filterMode is changed as a side effect. The
		/// active render texture is reset and the temporary texture released before returning.
		/// </summary>
		public static Texture2D Resize(Texture2D source, int newWidth, int newHeight) {
			source.filterMode = FilterMode.Bilinear;
			RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
			rt.filterMode = FilterMode.Bilinear;
			RenderTexture.active = rt;
			Graphics.Blit(source, rt);
			var nTex = new Texture2D(newWidth, newHeight);
			nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
			nTex.Apply();
			RenderTexture.active = null;
			RenderTexture.ReleaseTemporary(rt);
			return nTex;
		}
	}
}
