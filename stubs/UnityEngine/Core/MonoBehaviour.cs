// Stand-in for UnityEngine.MonoBehaviour: Invoke and coroutines on the engine's simulated time.
using System.Collections;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {

		public bool useGUILayout { get; set; } = true;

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
			return Engine.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName, object value = null) {
			IEnumerator routine = Engine.CallForRoutine (this, methodName, value);
			return routine == null ? null : Engine.StartCoroutine (this, routine, methodName);
		}

		public void StopCoroutine (IEnumerator routine) {
			Engine.StopCoroutines (this, c => c.routine == routine);
		}

		public void StopCoroutine (Coroutine routine) {
			Engine.StopCoroutines (this, c => c == routine);
		}

		public void StopCoroutine (string methodName) {
			Engine.StopCoroutines (this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines () {
			Engine.StopCoroutines (this, c => true);
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public class ScriptableObject : Object {

		public static T CreateInstance<T> () where T : ScriptableObject {
			return (T)System.Activator.CreateInstance (typeof (T), true);
		}

		public static ScriptableObject CreateInstance (System.Type type) {
			return (ScriptableObject)System.Activator.CreateInstance (type, true);
		}
	}
}
