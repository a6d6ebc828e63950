// Stand-in for UnityEngine.MovieTexture: a movie that plays for the length of its sound track in scaled time; shows nothing.
namespace UnityEngine {

	public class MovieTexture : Texture {

		bool playing;
		float time;

		public MovieTexture () {
			MediaClock.Add (this, Tick);
		}

		// Settable in the stand-in only, so that the host can give the movie its sound track and so its length.
		public AudioClip audioClip { get; set; }
		public bool loop { get; set; }

		public float duration {
			get { return audioClip != null ? audioClip.length : 0f; }
		}

		public bool isPlaying {
			get { return playing; }
		}

		public void Play () {
			playing = true;
		}

		public void Pause () {
			playing = false;
		}

		public void Stop () {
			playing = false;
			time = 0f;
		}

		void Tick (bool running) {
			if (!playing) {
				return;
			}
			time += Time.deltaTime;
			if (time >= duration) {
				if (loop) {
					time = duration > 0f ? time % duration : 0f;
				} else {
					Stop ();
				}
			}
		}
	}
}
