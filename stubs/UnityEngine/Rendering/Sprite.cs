// Stand-in for UnityEngine.Sprite: a texture with a rect, a pivot and pixels per unit.
namespace UnityEngine {

	public class Sprite : Object {

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
			Sprite sprite = new Sprite ();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2 (pivot.x * rect.width, pivot.y * rect.height);
			sprite.pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}
	}
}
