// Stand-in for UnityEngine.Audio's mixer types: keep the exposed floats, the groups, the snapshots and the last transition; mix nothing.
using System.Collections.Generic;

namespace UnityEngine.Audio {

	public class AudioMixer : Object {

		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();
		readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot> ();
		readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup> ();

		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		// Stand-in only: the snapshot the last transition made current, and the last blend asked for.
		public AudioMixerSnapshot currentSnapshot { get; internal set; }
		public AudioMixerSnapshot[] lastTransitionSnapshots { get; private set; } = new AudioMixerSnapshot[0];
		public float[] lastTransitionWeights { get; private set; } = new float[0];
		public float lastTransitionTime { get; private set; }

		// Stand-in only: the mixer asset's snapshots and groups are made here.
		public AudioMixerSnapshot AddSnapshot (string name) {
			AudioMixerSnapshot s = new AudioMixerSnapshot (this) { name = name };
			snapshots.Add (s);
			if (currentSnapshot == null) {
				currentSnapshot = s;
			}
			return s;
		}

		public AudioMixerGroup AddGroup (string name) {
			AudioMixerGroup g = new AudioMixerGroup (this) { name = name };
			groups.Add (g);
			return g;
		}

		public AudioMixerSnapshot FindSnapshot (string name) {
			return snapshots.Find (s => s.name == name);
		}

		public AudioMixerGroup[] FindMatchingGroups (string subPath) {
			return groups.FindAll (g => string.IsNullOrEmpty (subPath) || g.name.Contains (subPath)).ToArray ();
		}

		public bool SetFloat (string name, float value) {
			floats[name] = value;
			return true;
		}

		public bool GetFloat (string name, out float value) {
			return floats.TryGetValue (name, out value);
		}

		public bool ClearFloat (string name) {
			return floats.Remove (name);
		}

		public void TransitionToSnapshots (AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) {
			lastTransitionSnapshots = (AudioMixerSnapshot[])snapshots.Clone ();
			lastTransitionWeights = (float[])weights.Clone ();
			lastTransitionTime = timeToReach;
			int best = -1;
			for (int i = 0; i < snapshots.Length && i < weights.Length; i++) {
				if (best < 0 || weights[i] > weights[best]) {
					best = i;
				}
			}
			if (best >= 0) {
				currentSnapshot = snapshots[best];
			}
		}
	}

	public class AudioMixerSnapshot : Object {

		readonly AudioMixer mixer;

		internal AudioMixerSnapshot (AudioMixer mixer) {
			this.mixer = mixer;
		}

		public AudioMixer audioMixer {
			get { return mixer; }
		}

		public void TransitionTo (float timeToReach) {
			mixer.TransitionToSnapshots (new[] { this }, new[] { 1f }, timeToReach);
		}
	}

	public class AudioMixerGroup : Object {

		readonly AudioMixer mixer;

		internal AudioMixerGroup (AudioMixer mixer) {
			this.mixer = mixer;
		}

		public AudioMixer audioMixer {
			get { return mixer; }
		}
	}
}
