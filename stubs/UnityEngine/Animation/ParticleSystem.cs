// Stand-in for UnityEngine.ParticleSystem and its renderer: keeps the main module's settings; plays and draws nothing.
namespace UnityEngine {

	public class ParticleSystem : Component {

		internal bool loop = true;

		public MainModule main {
			get { return new MainModule (this); }
		}

		public void Play () {
		}

		public void Stop () {
		}

		public void Emit (int count) {
		}

		public struct MainModule {

			readonly ParticleSystem system;

			internal MainModule (ParticleSystem ps) {
				system = ps;
			}

			public bool loop { get { return system.loop; } set { system.loop = value; } }
		}
	}

	public class ParticleSystemRenderer : Renderer {
	}
}
