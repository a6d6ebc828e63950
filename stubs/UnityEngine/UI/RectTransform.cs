// Stand-in for UnityEngine.RectTransform: a Transform that keeps its anchors, pivot and size and answers its rect from them.
namespace UnityEngine {

	public class RectTransform : Transform {

		public RectTransform () {
		}

		public Vector2 anchorMin { get; set; } = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2 (0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2 (100f, 100f);

		// The size is the parent's rect size spanned by the anchors plus sizeDelta, placed about the pivot.
		public Rect rect {
			get {
				RectTransform parentRect = parent as RectTransform;
				Vector2 parentSize = parentRect != null ? parentRect.rect.size : Vector2.zero;
				Vector2 size = Vector2.Scale (parentSize, anchorMax - anchorMin) + sizeDelta;
				return new Rect (-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
