// Stand-in for the post-processing stack (UnityEngine.PostProcessing): the behaviour, its profile and the models the game toggles; keeps values, draws nothing.
using System;

namespace UnityEngine.PostProcessing {

	public class PostProcessingBehaviour : MonoBehaviour {
		public PostProcessingProfile profile;
	}

	public class PostProcessingProfile : ScriptableObject {
		public AntialiasingModel antialiasing = new AntialiasingModel ();
		public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel ();
		public BloomModel bloom = new BloomModel ();
		public ColorGradingModel colorGrading = new ColorGradingModel ();
		public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel ();
		public VignetteModel vignette = new VignetteModel ();
	}

	[Serializable]
	public abstract class PostProcessingModel {
		public bool enabled { get; set; }
	}

	[Serializable]
	public class AntialiasingModel : PostProcessingModel {

		public enum Method { Fxaa, Taa }

		[Serializable]
		public struct Settings {
			public Method method;
		}

		public Settings settings { get; set; } = new Settings { method = Method.Fxaa };
	}

	[Serializable]
	public class ChromaticAberrationModel : PostProcessingModel {

		[Serializable]
		public struct Settings {
			public float intensity;
		}

		public Settings settings { get; set; } = new Settings { intensity = 0.1f };
	}

	/// <summary>
	/// Empty, unlike the package's model, which carries a Settings struct; the same holds for the
	/// bloom, color grading and vignette models below.
	/// </summary>
	[Serializable]
	public class AmbientOcclusionModel : PostProcessingModel {
	}

	[Serializable]
	public class BloomModel : PostProcessingModel {
	}

	[Serializable]
	public class ColorGradingModel : PostProcessingModel {
	}

	[Serializable]
	public class VignetteModel : PostProcessingModel {
	}
}
