// Stand-in for UnityEngine.QualitySettings and its enums: nothing is rendered, the settings are kept.
namespace UnityEngine {

	public enum AnisotropicFiltering {
		Disable = 0,
		Enable = 1,
		ForceEnable = 2
	}

	public enum BlendWeights {
		OneBone = 1,
		TwoBones = 2,
		FourBones = 4
	}

	public enum ShadowProjection {
		CloseFit = 0,
		StableFit = 1
	}

	public static class QualitySettings {

		// Nothing is rendered, so no level needs keeping.
		public static void SetQualityLevel (int index, bool applyExpensiveChanges = true) {
		}

		/// <summary>
		/// These keep their values when SetQualityLevel is called, whereas Unity overwrites them
		/// with the chosen level's settings.
		/// </summary>
		public static int antiAliasing { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static bool billboardsFaceCameraPosition { get; set; }
		public static BlendWeights blendWeights { get; set; } = BlendWeights.FourBones;
		public static float lodBias { get; set; } = 2f;
		public static int maximumLODLevel { get; set; }
		public static int particleRaycastBudget { get; set; } = 4096;
		public static int pixelLightCount { get; set; } = 4;
		public static bool realtimeReflectionProbes { get; set; } = true;
		public static int shadowCascades { get; set; } = 4;
		public static float shadowDistance { get; set; } = 150f;
		public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
		public static bool softVegetation { get; set; } = true;
		public static int masterTextureLimit { get; set; }
		public static int vSyncCount { get; set; } = 1;
	}
}
