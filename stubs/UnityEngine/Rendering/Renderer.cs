// Stand-in for UnityEngine.Renderer and its mesh, skinned and trail kinds, and MaterialPropertyBlock: nothing is drawn, values are kept.
using System.Collections.Generic;

namespace UnityEngine {

	public class MaterialPropertyBlock {

		internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public void SetColor (string name, Color value) {
			values [name] = value;
		}

		public Color GetColor (string name) {
			object v;
			return values.TryGetValue (name, out v) && v is Color c ? c : new Color (0f, 0f, 0f, 0f);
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

		/// <summary>
		/// Returns and sets the shared material itself; Unity's material getter gives this renderer
		/// its own copy instead, so edits through it here reach every renderer sharing that
		/// material.
		/// </summary>
		public Material material {
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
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
	}

	public class TrailRenderer : Renderer {
	}
}
