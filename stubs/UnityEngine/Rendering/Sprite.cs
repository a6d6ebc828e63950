// Stand-in for UnityEngine.Sprite: a texture; its rect, pivot and pixels per unit are not kept.
namespace UnityEngine {

	public class Sprite : Object {

		public Texture2D texture { get; private set; }

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
			Sprite sprite = new Sprite ();
			sprite.texture = texture;
			return sprite;
		}
	}
}
