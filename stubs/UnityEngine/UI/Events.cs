// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent, which calls its listeners on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

	public delegate void UnityAction ();

	// Listeners stand for the inspector's persistent calls: Instantiate copies them, and a listener whose
	// target lies inside the clone calls the copy. A listener whose target object is destroyed is skipped.
	public abstract class UnityEventBase {

		class Call {
			public Delegate action;
			public object target;
		}

		readonly List<Call> calls = new List<Call> ();

		internal void Add (Delegate action) {
			calls.Add (new Call { action = action, target = action.Target });
		}

		public void RemoveAllListeners () {
			calls.Clear ();
		}

		// Taken before any call runs, so listeners added or removed meanwhile take effect next time, as in Unity.
		internal List<T> Listeners<T> () where T : Delegate {
			List<T> found = new List<T> ();
			foreach (Call c in calls.ToArray ()) {
				if (c.target is Object o && o == null) {
					continue;
				}
				found.Add (ReferenceEquals (c.target, c.action.Target) ? (T)c.action : (T)Delegate.CreateDelegate (typeof (T), c.target, c.action.Method));
			}
			return found;
		}
	}

	public class UnityEvent : UnityEventBase {

		public void AddListener (UnityAction call) {
			Add (call);
		}

		public void Invoke () {
			foreach (UnityAction call in Listeners<UnityAction> ()) {
				call ();
			}
		}
	}
}
