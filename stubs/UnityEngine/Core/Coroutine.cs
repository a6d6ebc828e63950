// Stand-in for Unity's coroutine handle and yield instructions.
using System.Collections;

namespace UnityEngine {

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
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

	public class WaitForSecondsRealtime : CustomYieldInstruction {
		public float waitTime { get; set; }
		readonly float end;

		public WaitForSecondsRealtime (float time) {
			waitTime = time;
			end = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting {
			get { return Time.realtimeSinceStartup < end; }
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public sealed class WaitForFixedUpdate : YieldInstruction {
	}

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }

		public object Current {
			get { return null; }
		}

		public bool MoveNext () {
			return keepWaiting;
		}

		public void Reset () {
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction {
		readonly System.Func<bool> predicate;

		public WaitUntil (System.Func<bool> predicate) {
			this.predicate = predicate;
		}

		public override bool keepWaiting {
			get { return !predicate (); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction {
		readonly System.Func<bool> predicate;

		public WaitWhile (System.Func<bool> predicate) {
			this.predicate = predicate;
		}

		public override bool keepWaiting {
			get { return predicate (); }
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event System.Action<AsyncOperation> completed;

		public AsyncOperation () {
		}

		internal void Complete () {
			isDone = true;
			progress = 1f;
			completed?.Invoke (this);
		}
	}
}
