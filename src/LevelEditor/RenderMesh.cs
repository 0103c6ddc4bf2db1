/*
 * Renders a GameObject to a Texture2D through CameraSnapshot's job hooks. When a job is added, its
 * object moves onto the TransparentFX layer. Before the shot, the render target is sized to the
 * job and the orthographic camera is framed around the object's bounds, with a yellow wire border
 * added. Afterwards the texture is handed to the job's callback.
 */
using System;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Camera;
using Assets.Scripts.Builder;
using UnityEngine;

namespace Assets.Scripts.LevelEditor
{
	public class RenderMesh : CameraSnapshot<RenderMesh.MeshJob>
	{
		public class MeshJob
		{
			public int Width;
			public int Height;
			public GameObject GameObject;
			public Action<Texture2D> Callback;
		}

		[SerializeField] private GameObject renderPrefab;

		protected override void OnJobAdded(RenderJob<MeshJob> job)
		{
			base.OnJobAdded(job);
			job.Payload.GameObject.GetComponentsInChildren<Transform>(true)
				.Foreach(t => t.gameObject.layer = LayerMask.NameToLayer("TransparentFX"));
		}


		protected override void OnPreSnapshot(RenderJob<MeshJob> job)
		{
			// Rebuilds the render texture only when it is missing or the size differs. Each side
			// is clamped to at least one pixel, with a 24-bit depth buffer.
			if (Camera.targetTexture == null || Camera.targetTexture.width != job.Payload.Width || Camera.targetTexture.height != job.Payload.Height)
			{
				Destroy(Camera.targetTexture);
				Camera.targetTexture = new RenderTexture(Math.Max(job.Payload.Width, 1), Math.Max(job.Payload.Height, 1), 24);
			}
			// positionCamera reactivates the object before measuring it, so the object ends this
			// step active.
			job.Payload.GameObject.SetActive(false);
			positionCamera(job.Payload.GameObject);
		}

		protected override void OnPostSnapshot(RenderJob<MeshJob> job, Texture2D texture)
		{
			job.Payload.Callback(texture);
		}

		private void positionCamera(GameObject levelPrefab)
		{
			// Measures in a fixed frame: at orthographic size 1, one viewport unit spans two world
			// units vertically.
			Camera.transform.localPosition = new Vector3(50, 50, -50);
			Camera.orthographicSize = 1f;

			levelPrefab.SetActive(true);
			var bound = levelPrefab.gameObject.GetCompositeBoundingBounds();  // measure size of the objects
			
			var newBounds = bound.CreateBoxFromBounds();
			Rect screenBounds = WorldToScreenBounds(Camera, newBounds);
			// Example: bounds spanning viewport y 0.3 to 0.8 are one world unit tall, and size 0.5
			// shows exactly one unit.
			Camera.orthographicSize = Mathf.Max(screenBounds.width, screenBounds.height); // resize the camera to fit the object

			// Create border
			var boundingboxRenderer = new WireMeshRenderer(renderPrefab, 0.01f * Camera.orthographicSize, Color.yellow);
			var border = boundingboxRenderer.CreateBounds(bound.center, bound.extents, false);
			border.transform.SetParent(levelPrefab.transform);
			border.GetComponentsInChildren<Transform>(true)
				.Foreach(t => t.gameObject.layer = LayerMask.NameToLayer("TransparentFX"));

			// Moves the bounds' centre to the view centre by the centre's viewport offset (min +
			// size/2 - 0.5) times two world units. The horizontal term uses the same factor, which
			// assumes a square target.
			Camera.transform.localPosition += Camera.transform.up*(screenBounds.min.y*2f + (-1f + screenBounds.height));
			Camera.transform.localPosition += Camera.transform.right*(screenBounds.min.x*2 + (-1f + screenBounds.width));
		}

		/// <summary>
		/// Projects the box's eight corners into viewport space and keeps their 2D minimum and
		/// maximum, dropping depth.
		/// </summary>
		private static Rect WorldToScreenBounds(Camera cam, Bounds bounds)
		{
			var center = bounds.center;
			var extents = bounds.extents;

			var worldPoints = new Vector2[]
			{
				cam.WorldToViewportPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z)),
				cam.WorldToViewportPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z)),
				cam.WorldToViewportPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z + extents.z)),
				cam.WorldToViewportPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z + extents.z)),
				cam.WorldToViewportPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z - extents.z)),
				cam.WorldToViewportPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z - extents.z)),
				cam.WorldToViewportPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z + extents.z)),
				cam.WorldToViewportPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z + extents.z))
			};

			var min = worldPoints[0];
			var max = worldPoints[0];
			foreach (var point in worldPoints)
			{
				min = Vector2.Min(min, point);
				max = Vector2.Max(max, point);
			}

			return new Rect(
				min.x,
				min.y,
				max.x - min.x,
				max.y - min.y);
		}
	}
}
