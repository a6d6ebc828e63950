// Stand-in for UnityEngine.MonoBehaviour: Invoke and coroutines on the engine's simulated time.
using System.Collections;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {

		public void Invoke (string methodName, float time) {
			Engine.AddInvoke (this, methodName, time, -1f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.AddInvoke (this, methodName, time, repeatRate);
		}

		public void CancelInvoke () {
			Engine.CancelInvokes (this, null);
		}

		public void CancelInvoke (string methodName) {
			Engine.CancelInvokes (this, methodName);
		}

		public bool IsInvoking () {
			return Engine.IsInvoking (this, null);
		}

		public bool IsInvoking (string methodName) {
			return Engine.IsInvoking (this, methodName);
		}

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.StartCoroutine (this, routine);
		}

		public void StopCoroutine (IEnumerator routine) {
			Engine.StopCoroutines (this, c => c.routine == routine);
		}

		public void StopAllCoroutines () {
			Engine.StopCoroutines (this, c => true);
		}
	}

	public class ScriptableObject : Object {

		/// <summary>
		/// Only the constructor runs here, unlike Unity, which also calls Awake and OnEnable on the
		/// new instance.
		/// </summary>
		public static T CreateInstance<T> () where T : ScriptableObject {
			return (T)System.Activator.CreateInstance (typeof (T), true);
		}
	}
}
