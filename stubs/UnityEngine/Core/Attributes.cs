// Stand-in for Unity's inspector and script attributes: markers only, except SerializeField, which Instantiate honours.
using System;

namespace UnityEngine {

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class PropertyAttribute : Attribute {
	}

	public sealed class HeaderAttribute : PropertyAttribute {
		public HeaderAttribute (string header) {
		}
	}

	/// <summary>
	/// Unity keeps min and max as public fields; here both are discarded.
	/// </summary>
	public sealed class RangeAttribute : PropertyAttribute {
		public RangeAttribute (float min, float max) {
		}
	}

	public sealed class TooltipAttribute : PropertyAttribute {
		public TooltipAttribute (string tooltip) {
		}
	}
}
