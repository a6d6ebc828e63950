// Stand-in for the UnityEngine.EventSystems event data and handler interfaces that UI components answer to.
namespace UnityEngine.EventSystems {

	public class BaseEventData {

		public BaseEventData (EventSystem eventSystem) {
		}
	}

	public class PointerEventData : BaseEventData {

		public PointerEventData (EventSystem eventSystem) : base (eventSystem) {
		}
	}

	public enum MoveDirection { Left, Up, Right, Down, None }

	public class AxisEventData : BaseEventData {

		public AxisEventData (EventSystem eventSystem) : base (eventSystem) {
		}

		public MoveDirection moveDir { get; set; } = MoveDirection.None;
	}

	public interface IEventSystemHandler { }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect (BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect (BaseEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter (PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit (PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit (BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel (BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove (AxisEventData eventData); }
}
