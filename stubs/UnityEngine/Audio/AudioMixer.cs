// Stand-in for UnityEngine.Audio's mixer types: keep the snapshots and the current one; mix nothing.
namespace UnityEngine.Audio {

	public class AudioMixer : Object {

		// Stand-in only: the snapshot the last transition made current.
		public AudioMixerSnapshot currentSnapshot { get; internal set; }

		// Stand-in only: the mixer asset's snapshots are made here.
		public AudioMixerSnapshot AddSnapshot (string name) {
			AudioMixerSnapshot s = new AudioMixerSnapshot (this) { name = name };
			if (currentSnapshot == null) {
				currentSnapshot = s;
			}
			return s;
		}

		public void TransitionToSnapshots (AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) {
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
}
