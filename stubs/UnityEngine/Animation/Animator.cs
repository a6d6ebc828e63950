// Stand-in for UnityEngine.Animator: keeps the triggers and bools and a plain state model whose behaviours run on entering and leaving a state; animates nothing.
using System.Collections.Generic;

namespace UnityEngine {

	public class Animator : Behaviour {

		class Layer {
			public int shortNameHash;
			public float normalizedTime;
			public bool hasState;
		}

		readonly HashSet<int> triggers = new HashSet<int> ();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool> ();
		readonly Dictionary<int, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<int, List<StateMachineBehaviour>> ();
		readonly List<Layer> layers = new List<Layer> ();

		public Animator () {
			MediaClock.Add (this, Tick);
		}

		public bool isInitialized {
			get { return isActiveAndEnabled; }
		}

		public static int StringToHash (string name) {
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes (name ?? "")) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}

		public void SetTrigger (string name) { SetTrigger (StringToHash (name)); }
		public void SetTrigger (int id) { triggers.Add (id); }

		public void SetBool (string name, bool value) { SetBool (StringToHash (name), value); }
		public void SetBool (int id, bool value) { bools [id] = value; }
		/// <summary>
		/// An unknown name gives false silently here; Unity also logs a warning that the parameter
		/// does not exist.
		/// </summary>
		public bool GetBool (string name) { return bools.TryGetValue (StringToHash (name), out bool value) && value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			Layer l = GetLayer (layerIndex);
			// Unity's AnimatorStateInfo also holds the state's name hashes and length, which are
			// absent here.
			return new AnimatorStateInfo (l.normalizedTime);
		}

		// Stand-in only: attaches a behaviour to the named state, as the controller asset would.
		public T AddStateBehaviour<T> (string stateName, T behaviour) where T : StateMachineBehaviour {
			int hash = StringToHash (stateName);
			if (!stateBehaviours.TryGetValue (hash, out List<StateMachineBehaviour> list)) {
				stateBehaviours[hash] = list = new List<StateMachineBehaviour> ();
			}
			list.Add (behaviour);
			return behaviour;
		}

		// Stand-in only: leaves the layer's current state (OnStateExit) and enters the named one (OnStateEnter).
		public void EnterState (string stateName, int layer = 0) {
			Enter (StringToHash (stateName), layer, 0f);
		}

		// Stand-in only: whether a trigger is set; ConsumeTrigger also resets it, as a transition taking it would.
		public bool IsTriggerSet (string name) {
			return triggers.Contains (StringToHash (name));
		}

		public bool ConsumeTrigger (string name) {
			return triggers.Remove (StringToHash (name));
		}

		Layer GetLayer (int index) {
			while (layers.Count <= index) {
				layers.Add (new Layer ());
			}
			return layers[index];
		}

		void Enter (int hash, int layer, float normalizedTime) {
			Layer l = GetLayer (layer);
			if (l.hasState) {
				AnimatorStateInfo old = GetCurrentAnimatorStateInfo (layer);
				foreach (StateMachineBehaviour b in BehavioursOf (l.shortNameHash)) {
					b.OnStateExit (this, old, layer);
				}
			}
			l.hasState = true;
			l.shortNameHash = hash;
			l.normalizedTime = normalizedTime;
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo (layer);
			foreach (StateMachineBehaviour b in BehavioursOf (hash)) {
				b.OnStateEnter (this, info, layer);
			}
		}

		List<StateMachineBehaviour> BehavioursOf (int hash) {
			return stateBehaviours.TryGetValue (hash, out List<StateMachineBehaviour> list) ? new List<StateMachineBehaviour> (list) : new List<StateMachineBehaviour> ();
		}

		void Tick (bool running) {
			if (!running) {
				return;
			}
			for (int i = 0; i < layers.Count; i++) {
				Layer l = layers[i];
				if (!l.hasState) {
					continue;
				}
				// Seconds are added here, where Unity counts normalizedTime in lengths of the
				// state, so that 1 means one full play of it.
				l.normalizedTime += Time.deltaTime;
				AnimatorStateInfo info = GetCurrentAnimatorStateInfo (i);
				foreach (StateMachineBehaviour b in BehavioursOf (l.shortNameHash)) {
					b.OnStateUpdate (this, info, i);
				}
			}
		}
	}

	public struct AnimatorStateInfo {

		readonly float time;

		internal AnimatorStateInfo (float normalizedTime) {
			time = normalizedTime;
		}

		public float normalizedTime { get { return time; } }
	}

	public abstract class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
