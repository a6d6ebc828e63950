// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: keep their settings and the play state on scaled time; sound nothing.
namespace UnityEngine {

	public class AudioSource : Behaviour {

		bool playing, paused;
		float delay = -1f;

		public AudioSource () {
			MediaClock.Add (this, Tick);
		}

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float time { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

		public bool isPlaying {
			get { return playing; }
		}

		public void Play () {
			time = 0f;
			delay = -1f;
			paused = false;
			// As in Unity, a disabled or inactive source does not play.
			playing = clip != null && isActiveAndEnabled;
		}

		public void PlayDelayed (float delay) {
			Stop ();
			this.delay = delay;
		}

		public void Stop () {
			playing = paused = false;
			delay = -1f;
			time = 0f;
		}

		public void Pause () {
			if (playing) {
				playing = false;
				paused = true;
			}
		}

		public void UnPause () {
			if (paused) {
				paused = false;
				playing = true;
			}
		}

		public void PlayOneShot (AudioClip clip, float volumeScale = 1f) {
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1f) {
			if (clip == null) {
				return;
			}
			GameObject go = new GameObject ("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource> ();
			source.clip = clip;
			source.spatialBlend = 1f;
			source.volume = volume;
			source.Play ();
			Destroy (go, clip.length);
		}

		void OnEnable () {
			if (playOnAwake && clip != null) {
				Play ();
			}
		}

		void OnDisable () {
			Stop ();
		}

		void Tick (bool running) {
			if (!running) {
				return;
			}
			if (delay >= 0f) {
				delay -= Time.deltaTime;
				if (delay <= 0f) {
					Play ();
				}
				return;
			}
			if (!playing) {
				return;
			}
			if (clip == null) {
				playing = false;
				return;
			}
			time += Time.deltaTime * Mathf.Abs (pitch);
			if (time >= clip.length) {
				if (loop) {
					time = clip.length > 0f ? time % clip.length : 0f;
				} else {
					Stop ();
				}
			}
		}
	}

	public class AudioClip : Object {

		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;

		public float length {
			get { return frequency > 0 ? (float)samples / frequency : 0f; }
		}

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioListener : Behaviour {

		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
