// Stand-in for UnityEngine.MovieTexture: a movie with a sound track; it plays and shows nothing.
namespace UnityEngine {

	public class MovieTexture : Texture {

		// Settable in the stand-in only, so that the host can give the movie its sound track.
		public AudioClip audioClip { get; set; }
		public bool loop { get; set; }

		public void Play () {
		}

		public void Stop () {
		}
	}
}
