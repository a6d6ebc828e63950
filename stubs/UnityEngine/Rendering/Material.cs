// Stand-in for UnityEngine.Material and UnityEngine.Shader: nothing is drawn, property values are kept.
using System.Collections.Generic;

namespace UnityEngine {

	public class Shader : Object {

		public static Shader Find (string name) {
			Shader shader = new Shader ();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object {

		Dictionary<string, object> values = new Dictionary<string, object> ();
		HashSet<string> keywords = new HashSet<string> ();

		public Shader shader { get; set; }

		public Material (Shader shader) {
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material (Material source) {
			shader = source.shader;
			name = source.name;
			values = new Dictionary<string, object> (source.values);
			keywords = new HashSet<string> (source.keywords);
		}

		public Color color {
			get { return GetColor ("_Color"); }
			set { SetColor ("_Color", value); }
		}

		public Texture mainTexture {
			get { return GetTexture ("_MainTex"); }
			set { SetTexture ("_MainTex", value); }
		}

		public bool HasProperty (string name) {
			return values.ContainsKey (name);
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

		public void EnableKeyword (string keyword) {
			keywords.Add (keyword);
		}

		public void DisableKeyword (string keyword) {
			keywords.Remove (keyword);
		}

		public bool IsKeywordEnabled (string keyword) {
			return keywords.Contains (keyword);
		}
	}
}
