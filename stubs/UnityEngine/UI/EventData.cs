// Stand-in for the UnityEngine.EventSystems event data and handler interfaces that UI components answer to.
namespace UnityEngine.EventSystems {

	public class BaseEventData {

		/// <summary>
		/// This stub drops the event system; Unity's BaseEventData keeps it for its selectedObject.
		/// </summary>
		public BaseEventData (EventSystem eventSystem) {
		}
	}

	public class PointerEventData : BaseEventData {

		public PointerEventData (EventSystem eventSystem) : base (eventSystem) {
		}
	}

	public interface IEventSystemHandler { }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect (BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect (BaseEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit (BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel (BaseEventData eventData); }
}
