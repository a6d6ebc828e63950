// Stand-in for UnityEngine.ParticleSystem and its renderer: keeps the play state, the main module and a count of emitted particles; draws nothing.
using System.Collections.Generic;

namespace UnityEngine {

	public class ParticleSystem : Component {

		internal float duration = 5f, simulationSpeed = 1f;
		internal bool loop = true, playOnAwake = true;
		internal MinMaxGradient startColor = Color.white;
		internal MinMaxCurve startSize = 1f, startLifetime = 5f, startSpeed = 5f;

		bool playing, paused, emitting, wasActive;
		float time;
		readonly List<float> particleAges = new List<float> ();

		public ParticleSystem () {
			MediaClock.Add (this, Tick);
		}

		public bool isPlaying { get { return playing; } }
		public bool isPaused { get { return paused; } }
		public bool isEmitting { get { return emitting; } }
		public bool isStopped { get { return !playing && !paused && particleAges.Count == 0; } }
		public int particleCount { get { return particleAges.Count; } }

		public MainModule main {
			get { return new MainModule (this); }
		}

		public void Play (bool withChildren = true) {
			foreach (ParticleSystem ps in Systems (withChildren)) {
				if (!ps.paused) {
					ps.time = 0f;
				}
				ps.playing = ps.emitting = true;
				ps.paused = false;
			}
		}

		public void Stop (bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) {
			foreach (ParticleSystem ps in Systems (withChildren)) {
				ps.playing = ps.paused = ps.emitting = false;
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) {
					ps.particleAges.Clear ();
				}
			}
		}

		public void Pause (bool withChildren = true) {
			foreach (ParticleSystem ps in Systems (withChildren)) {
				if (ps.playing) {
					ps.playing = false;
					ps.paused = true;
				}
			}
		}

		public void Clear (bool withChildren = true) {
			foreach (ParticleSystem ps in Systems (withChildren)) {
				ps.particleAges.Clear ();
			}
		}

		public void Emit (int count) {
			for (int i = 0; i < count; i++) {
				particleAges.Add (0f);
			}
		}

		IEnumerable<ParticleSystem> Systems (bool withChildren) {
			return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem> (true) : new[] { this };
		}

		// Play on awake: on the first activation at once, on later ones by the end of the frame.
		void Awake () {
			Activated ();
		}

		void Activated () {
			wasActive = true;
			if (playOnAwake && !playing) {
				Play (false);
			}
		}

		void Tick (bool running) {
			if (!running) {
				if (wasActive) {
					wasActive = false;
					Stop (false, ParticleSystemStopBehavior.StopEmittingAndClear);
				}
				return;
			}
			if (!wasActive) {
				Activated ();
			}
			if (paused) {
				return;
			}
			float dt = Time.deltaTime * simulationSpeed;
			float lifetime = startLifetime.constantMax;
			for (int i = particleAges.Count - 1; i >= 0; i--) {
				particleAges[i] += dt;
				if (particleAges[i] >= lifetime) {
					particleAges.RemoveAt (i);
				}
			}
			if (playing) {
				time += dt;
				if (!loop && time >= duration) {
					emitting = false;
					if (time >= duration + lifetime) {
						playing = false;
					}
				}
			}
		}

		public struct MainModule {

			readonly ParticleSystem system;

			internal MainModule (ParticleSystem ps) {
				system = ps;
			}

			public float duration { get { return system.duration; } set { system.duration = value; } }
			public bool loop { get { return system.loop; } set { system.loop = value; } }
			public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
			public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
			public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
			public MinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value; } }
			public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value; } }
			public MinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
		}

		public struct MinMaxCurve {

			public ParticleSystemCurveMode mode { get; set; }
			public float constantMin { get; set; }
			public float constantMax { get; set; }

			public float constant {
				get { return constantMax; }
				set { constantMin = constantMax = value; }
			}

			public MinMaxCurve (float constant) : this () {
				mode = ParticleSystemCurveMode.Constant;
				this.constant = constant;
			}

			public MinMaxCurve (float min, float max) : this () {
				mode = ParticleSystemCurveMode.TwoConstants;
				constantMin = min;
				constantMax = max;
			}

			public static implicit operator MinMaxCurve (float constant) {
				return new MinMaxCurve (constant);
			}
		}

		public struct MinMaxGradient {

			public ParticleSystemGradientMode mode { get; set; }
			public Color colorMin { get; set; }
			public Color colorMax { get; set; }

			public Color color {
				get { return colorMax; }
				set { colorMin = colorMax = value; }
			}

			public MinMaxGradient (Color color) : this () {
				mode = ParticleSystemGradientMode.Color;
				this.color = color;
			}

			public MinMaxGradient (Color min, Color max) : this () {
				mode = ParticleSystemGradientMode.TwoColors;
				colorMin = min;
				colorMax = max;
			}

			public static implicit operator MinMaxGradient (Color color) {
				return new MinMaxGradient (color);
			}
		}
	}

	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

	public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

	public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }

	public class ParticleSystemRenderer : Renderer {
	}
}
