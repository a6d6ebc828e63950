// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: keep their settings; sound nothing.
namespace UnityEngine {

	public class AudioSource : Behaviour {

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	// No samples are kept, so every clip is empty.
	public class AudioClip : Object {

		public float length {
			get { return 0f; }
		}
	}

	public class AudioListener : Behaviour {

		public static float volume { get; set; } = 1f;
	}
}
