// Stand-in for UnityEngine.UI.Selectable and its controls (Button, Scrollbar, InputField): values and events, no drawing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {

	public class Selectable : UIBehaviour {

		public bool interactable { get; set; } = true;

		public virtual bool IsInteractable () {
			return interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler {

		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent ();

		void Press () {
			if (isActiveAndEnabled && IsInteractable ()) {
				onClick.Invoke ();
			}
		}

		/// <summary>
		/// Any pointer button presses here; Unity's Button answers only the left button.
		/// </summary>
		public virtual void OnPointerClick (PointerEventData eventData) {
			Press ();
		}

		public virtual void OnSubmit (BaseEventData eventData) {
			Press ();
		}
	}

	public class Scrollbar : Selectable {

		float current;

		public float value {
			get { return current; }
			set { current = Mathf.Clamp01 (value); }
		}
	}

	public class InputField : Selectable {

		string value = string.Empty;

		public string text {
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}
	}
}
