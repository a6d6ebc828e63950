// Stand-in for UnityEngine.Light: nothing is lit, values are kept.
namespace UnityEngine {

	public enum LightType {
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3
	}

	public class Light : Behaviour {

		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = new Color (1f, 1f, 1f, 1f);
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}
}
