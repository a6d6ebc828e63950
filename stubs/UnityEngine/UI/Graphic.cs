// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Text, Image and RawImage: they draw nothing and keep what is set on them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {

	public abstract class Graphic : UIBehaviour {

		public virtual Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic {
	}

	public class Text : MaskableGraphic {

		string value = string.Empty;

		public virtual string text {
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}
	}

	public class Image : MaskableGraphic {

		public Sprite sprite { get; set; }
	}

	public class RawImage : MaskableGraphic {

		public Texture texture { get; set; }
	}
}
