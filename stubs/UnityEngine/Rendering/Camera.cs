// Stand-in for UnityEngine.Camera: nothing is drawn; values are kept and the projections are plain perspective or orthographic maths from the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum CameraClearFlags {
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour {

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color (0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect (0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		// The enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in Object.FindObjectsOfType<Camera> ()) {
					if (c.isActiveAndEnabled && c.CompareTag ("MainCamera")) {
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera> ();
				foreach (Camera c in Object.FindObjectsOfType<Camera> ()) {
					if (c.isActiveAndEnabled) {
						list.Add (c);
					}
				}
				return list.ToArray ();
			}
		}

		public int pixelWidth {
			get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); }
		}

		public int pixelHeight {
			get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); }
		}

		public float aspect {
			get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
		}

		public void Render () {
		}

		public Vector3 WorldToViewportPoint (Vector3 position) {
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float halfH = orthographic ? orthographicSize : local.z * (float)Math.Tan (fieldOfView * Math.PI / 360.0);
			if (halfH == 0f) {
				return new Vector3 (0.5f, 0.5f, local.z);
			}
			return new Vector3 (0.5f + local.x / (2f * halfH * aspect), 0.5f + local.y / (2f * halfH), local.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position) {
			float halfH = orthographic ? orthographicSize : position.z * (float)Math.Tan (fieldOfView * Math.PI / 360.0);
			Vector3 local = new Vector3 ((position.x - 0.5f) * 2f * halfH * aspect, (position.y - 0.5f) * 2f * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 v = WorldToViewportPoint (position);
			return new Vector3 (PixelX () + v.x * pixelWidth, PixelY () + v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			return ViewportToWorldPoint (ScreenToViewportPoint (position));
		}

		public Vector3 ScreenToViewportPoint (Vector3 position) {
			return new Vector3 (pixelWidth > 0 ? (position.x - PixelX ()) / pixelWidth : 0f, pixelHeight > 0 ? (position.y - PixelY ()) / pixelHeight : 0f, position.z);
		}

		public Ray ViewportPointToRay (Vector3 position) {
			Vector3 origin = ViewportToWorldPoint (new Vector3 (position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray (origin, direction);
		}

		public Ray ScreenPointToRay (Vector3 position) {
			return ViewportPointToRay (ScreenToViewportPoint (position));
		}

		float PixelX () {
			return targetTexture != null ? 0f : rect.x * Screen.width;
		}

		float PixelY () {
			return targetTexture != null ? 0f : rect.y * Screen.height;
		}
	}
}
