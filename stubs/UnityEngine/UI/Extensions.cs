// Stand-in for UnityEngine.UI.Extensions' UICircle and DiamondGraph: graphics that keep their colour.
namespace UnityEngine.UI.Extensions {

	public class UICircle : MaskableGraphic {
	}

	public class DiamondGraph : MaskableGraphic {
	}
}
