// Stand-in for UnityEngine.EventSystems.EventSystem (with its standalone input module's selection) and UIBehaviour.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {

	public abstract class UIBehaviour : MonoBehaviour {
	}

	public class EventSystem : UIBehaviour {

		// Enabled systems in the order they were enabled; the first one is current, as in Unity.
		static readonly List<EventSystem> systems = new List<EventSystem> ();

		// Systems destroyed without OnDisable (Engine.Reset between tests) are dropped.
		public static EventSystem current {
			get {
				systems.RemoveAll (s => s == null);
				return systems.Count > 0 ? systems [0] : null;
			}
			set {
				if (systems.Remove (value)) {
					systems.Insert (0, value);
				}
			}
		}

		GameObject selected;
		bool selecting;
		bool moduleActive;

		public GameObject firstSelectedGameObject { get; set; }

		public GameObject currentSelectedGameObject {
			get { return selected; }
		}

		public void SetSelectedGameObject (GameObject selected) {
			if (selecting) {
				Debug.LogError ("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			selecting = true;
			if (selected != this.selected) {
				BaseEventData data = new BaseEventData (this);
				foreach (IDeselectHandler handler in Handlers<IDeselectHandler> (this.selected)) {
					handler.OnDeselect (data);
				}
				this.selected = selected;
				foreach (ISelectHandler handler in Handlers<ISelectHandler> (selected)) {
					handler.OnSelect (data);
				}
			}
			selecting = false;
		}

		// The enabled components of an active object that take an event, as ExecuteEvents finds them.
		internal static List<T> Handlers<T> (GameObject target) where T : class {
			List<T> found = new List<T> ();
			if (target == null || !target.activeInHierarchy) {
				return found;
			}
			foreach (T handler in target.GetComponents<T> ()) {
				Behaviour behaviour = handler as Behaviour;
				if (behaviour == null || behaviour.isActiveAndEnabled) {
					found.Add (handler);
				}
			}
			return found;
		}

		protected virtual void OnEnable () {
			systems.Add (this);
		}

		// The input module is deactivated first, which clears the selection.
		protected virtual void OnDisable () {
			if (moduleActive) {
				moduleActive = false;
				SetSelectedGameObject (null);
			}
			systems.Remove (this);
		}

		// The current system activates its input module on its first frame, which selects the kept
		// selection or else firstSelectedGameObject, as the scene's standalone input module does.
		protected virtual void Update () {
			if (current != this || moduleActive) {
				return;
			}
			moduleActive = true;
			SetSelectedGameObject (selected != null ? selected : firstSelectedGameObject);
		}
	}
}
