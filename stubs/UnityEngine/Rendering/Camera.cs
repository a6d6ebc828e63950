// Stand-in for UnityEngine.Camera: nothing is drawn; values are kept and the projections are plain perspective or orthographic maths from the transform.
using System;

namespace UnityEngine {

	public class Camera : Behaviour {

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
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

		public int pixelWidth {
			get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); }
		}

		public int pixelHeight {
			get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); }
		}

		public float aspect {
			get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
		}

		/// <summary>
		/// Empty: unlike Unity's Camera.Render, nothing is drawn and targetTexture is left as it
		/// was.
		/// </summary>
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

		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 v = WorldToViewportPoint (position);
			return new Vector3 (PixelX () + v.x * pixelWidth, PixelY () + v.y * pixelHeight, v.z);
		}

		float PixelX () {
			return targetTexture != null ? 0f : rect.x * Screen.width;
		}

		float PixelY () {
			return targetTexture != null ? 0f : rect.y * Screen.height;
		}
	}
}
