// Stand-in for UnityEngine.Renderer and its mesh, skinned, sprite and trail kinds, and MaterialPropertyBlock: nothing is drawn, values are kept.
using System.Collections.Generic;

namespace UnityEngine {

	public class MaterialPropertyBlock {

		internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public bool isEmpty {
			get { return values.Count == 0; }
		}

		public void Clear () {
			values.Clear ();
		}

		public void SetColor (string name, Color value) {
			values [name] = value;
		}

		public Color GetColor (string name) {
			object v;
			return values.TryGetValue (name, out v) && v is Color c ? c : new Color (0f, 0f, 0f, 0f);
		}

		public void SetFloat (string name, float value) {
			values [name] = value;
		}

		public float GetFloat (string name) {
			object v;
			return values.TryGetValue (name, out v) && v is float f ? f : 0f;
		}

		public void SetTexture (string name, Texture value) {
			values [name] = value;
		}

		public Texture GetTexture (string name) {
			object v;
			return values.TryGetValue (name, out v) ? v as Texture : null;
		}
	}

	public class Renderer : Component {

		bool isEnabled = true;
		Material[] materialList = new Material[0];
		MaterialPropertyBlock block = new MaterialPropertyBlock ();

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public Material sharedMaterial {
			get { return materialList.Length > 0 ? materialList [0] : null; }
			set {
				Material[] list = materialList.Length == 0 ? new Material[1] : (Material[])materialList.Clone ();
				list [0] = value;
				materialList = list;
			}
		}

		public Material material {
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Material[] sharedMaterials {
			get { return (Material[])materialList.Clone (); }
			set { materialList = value != null ? (Material[])value.Clone () : new Material[0]; }
		}

		public Material[] materials {
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}

		public bool isVisible {
			get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

		// The object's mesh bounds (a unit box without one) in world space, axis-aligned.
		public Bounds bounds {
			get {
				Vector3 center = Vector3.zero, half = new Vector3 (0.5f, 0.5f, 0.5f);
				MeshFilter filter = GetComponent<MeshFilter> ();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh != null && mesh.bounds.size != Vector3.zero) {
					center = mesh.bounds.center;
					half = mesh.bounds.extents;
				}
				Vector3 min, max;
				Physics.WorldBox (transform, center, half, out min, out max);
				return new Bounds ((min + max) * 0.5f, max - min);
			}
		}

		public void GetPropertyBlock (MaterialPropertyBlock properties) {
			properties.values.Clear ();
			foreach (KeyValuePair<string, object> pair in block.values) {
				properties.values [pair.Key] = pair.Value;
			}
		}

		public void SetPropertyBlock (MaterialPropertyBlock properties) {
			block = new MaterialPropertyBlock ();
			if (properties != null) {
				foreach (KeyValuePair<string, object> pair in properties.values) {
					block.values [pair.Key] = pair.Value;
				}
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {

		public Mesh sharedMesh { get; set; }
	}

	public class SpriteRenderer : Renderer {

		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color (1f, 1f, 1f, 1f);
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class TrailRenderer : Renderer {

		public float time { get; set; } = 5f;
		public bool emitting { get; set; } = true;

		public void Clear () {
		}
	}
}

namespace UnityEngine.Rendering {

	public enum ShadowCastingMode {
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}
}
