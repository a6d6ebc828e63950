// Stand-in for Unity's coroutine handle and yield instructions.
using System.Collections;

namespace UnityEngine {

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal float waitStart;
		internal float waitStartRealtime;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction {
		internal readonly float seconds;

		public WaitForSecondsRealtime (float time) {
			seconds = time;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }

		public AsyncOperation () {
		}

		internal void Complete () {
			isDone = true;
		}
	}
}
