// Stand-in for UnityEngine.Animator: keeps the parameters and a plain state model whose behaviours run on entering and leaving a state; animates nothing.
using System.Collections.Generic;

namespace UnityEngine {

	public class Animator : Behaviour {

		class Layer {
			public int shortNameHash, fullPathHash;
			public float normalizedTime;
			public bool hasState;
		}

		readonly Dictionary<int, bool> bools = new Dictionary<int, bool> ();
		readonly Dictionary<int, float> floats = new Dictionary<int, float> ();
		readonly Dictionary<int, int> ints = new Dictionary<int, int> ();
		readonly HashSet<int> triggers = new HashSet<int> ();
		readonly Dictionary<int, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<int, List<StateMachineBehaviour>> ();
		readonly List<Layer> layers = new List<Layer> ();

		public Animator () {
			MediaClock.Add (this, Tick);
		}

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }

		public bool isInitialized {
			get { return isActiveAndEnabled; }
		}

		static readonly System.Collections.Concurrent.ConcurrentDictionary<int, string> names = new System.Collections.Concurrent.ConcurrentDictionary<int, string> ();

		public static int StringToHash (string name) {
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes (name ?? "")) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			names[(int)~crc] = name ?? "";
			return (int)~crc;
		}

		public void SetTrigger (string name) { SetTrigger (StringToHash (name)); }
		public void SetTrigger (int id) { triggers.Add (id); }
		public void ResetTrigger (string name) { ResetTrigger (StringToHash (name)); }
		public void ResetTrigger (int id) { triggers.Remove (id); }

		public void SetBool (string name, bool value) { SetBool (StringToHash (name), value); }
		public void SetBool (int id, bool value) { bools[id] = value; }
		public bool GetBool (string name) { return GetBool (StringToHash (name)); }
		public bool GetBool (int id) { return bools.TryGetValue (id, out bool v) ? v : triggers.Contains (id); }

		public void SetFloat (string name, float value) { SetFloat (StringToHash (name), value); }
		public void SetFloat (int id, float value) { floats[id] = value; }
		public float GetFloat (string name) { return GetFloat (StringToHash (name)); }
		public float GetFloat (int id) { return floats.TryGetValue (id, out float v) ? v : 0f; }

		public void SetInteger (string name, int value) { SetInteger (StringToHash (name), value); }
		public void SetInteger (int id, int value) { ints[id] = value; }
		public int GetInteger (string name) { return GetInteger (StringToHash (name)); }
		public int GetInteger (int id) { return ints.TryGetValue (id, out int v) ? v : 0; }

		public void Play (string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			Play (StringToHash (stateName), layer, normalizedTime);
		}

		public void Play (int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			int index = layer < 0 ? 0 : layer;
			Layer l = GetLayer (index);
			if (!l.hasState || l.shortNameHash != stateNameHash) {
				Enter (stateNameHash, index, 0f);
			}
			if (!float.IsNegativeInfinity (normalizedTime)) {
				l.normalizedTime = normalizedTime;
			}
		}

		public void CrossFade (string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) {
			Play (stateName, layer, normalizedTimeOffset);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			Layer l = GetLayer (layerIndex);
			return new AnimatorStateInfo (l.shortNameHash, l.fullPathHash, l.normalizedTime, 1f, speed);
		}

		public bool IsInTransition (int layerIndex) {
			return false;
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
			l.fullPathHash = StringToHash ((layer == 0 ? "Base Layer." : "Layer " + layer + ".") + (names.TryGetValue (hash, out string n) ? n : hash.ToString ()));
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
				l.normalizedTime += Time.deltaTime * speed;
				AnimatorStateInfo info = GetCurrentAnimatorStateInfo (i);
				foreach (StateMachineBehaviour b in BehavioursOf (l.shortNameHash)) {
					b.OnStateUpdate (this, info, i);
				}
			}
		}
	}

	public struct AnimatorStateInfo {

		readonly int shortHash, fullHash;
		readonly float time, stateLength, stateSpeed;

		internal AnimatorStateInfo (int shortNameHash, int fullPathHash, float normalizedTime, float length, float speed) {
			shortHash = shortNameHash;
			fullHash = fullPathHash;
			time = normalizedTime;
			stateLength = length;
			stateSpeed = speed;
		}

		public int shortNameHash { get { return shortHash; } }
		public int fullPathHash { get { return fullHash; } }
		public float normalizedTime { get { return time; } }
		public float length { get { return stateLength; } }
		public float speed { get { return stateSpeed; } }

		public bool IsName (string name) {
			int hash = Animator.StringToHash (name);
			return hash == shortHash || hash == fullHash;
		}
	}

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

	public abstract class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class RuntimeAnimatorController : Object {
	}
}
