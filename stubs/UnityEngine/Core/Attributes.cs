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
		public readonly string header;

		public HeaderAttribute (string header) {
			this.header = header;
		}
	}

	public sealed class RangeAttribute : PropertyAttribute {
		public readonly float min;
		public readonly float max;

		public RangeAttribute (float min, float max) {
			this.min = min;
			this.max = max;
		}
	}

	public sealed class TooltipAttribute : PropertyAttribute {
		public readonly string tooltip;

		public TooltipAttribute (string tooltip) {
			this.tooltip = tooltip;
		}
	}

	public sealed class SpaceAttribute : PropertyAttribute {
		public SpaceAttribute (float height = 8f) {
		}
	}

	public sealed class TextAreaAttribute : PropertyAttribute {
		public TextAreaAttribute (int minLines = 3, int maxLines = 3) {
		}
	}

	public sealed class MultilineAttribute : PropertyAttribute {
		public MultilineAttribute (int lines = 3) {
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public RequireComponent (Type requiredComponent) {
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) {
		}
	}

	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute {
		public ContextMenu (string itemName) {
		}
	}
}
