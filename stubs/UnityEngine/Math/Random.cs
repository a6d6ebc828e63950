// Stand-in for UnityEngine.Random: Unity's xorshift128 generator, deterministic after InitState.
using System;

namespace UnityEngine
{
	public static class Random
	{
		// The generator's whole state; Random.state hands it out and takes it back.
		[Serializable]
		public struct State
		{
			internal uint s0;
			internal uint s1;
			internal uint s2;
			internal uint s3;
		}

		static State current = Seeded(unchecked((uint)Environment.TickCount ^ (uint)Guid.NewGuid().GetHashCode()));
		static int lastSeed;

		static State Seeded(uint seed)
		{
			State s;
			s.s0 = seed;
			s.s1 = unchecked(s.s0 * 1812433253U + 1);
			s.s2 = unchecked(s.s1 * 1812433253U + 1);
			s.s3 = unchecked(s.s2 * 1812433253U + 1);
			return s;
		}

		// Seeds the generator as Unity does: the same seed gives the same sequence.
		public static void InitState(int seed)
		{
			lastSeed = seed;
			current = Seeded(unchecked((uint)seed));
		}

		public static State state
		{
			get { return current; }
			set { current = value; }
		}

		[Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
		public static int seed
		{
			get { return lastSeed; }
			set { InitState(value); }
		}

		static uint NextUInt()
		{
			uint t = current.s0 ^ (current.s0 << 11);
			current.s0 = current.s1;
			current.s1 = current.s2;
			current.s2 = current.s3;
			current.s3 = (current.s3 ^ (current.s3 >> 19)) ^ (t ^ (t >> 8));
			return current.s3;
		}

		// 0..1 inclusive: 23 bits divided by 2^23 - 1.
		static float NextFloat()
		{
			return (NextUInt() & 0x007FFFFF) * (1.0f / 8388607.0f);
		}

		static float NextSignedFloat()
		{
			return NextFloat() * 2.0f - 1.0f;
		}

		// A float in min..max, both ends included.
		public static float Range(float min, float max)
		{
			float t = NextFloat();
			return min * t + (1.0F - t) * max;
		}

		// An int in min..max-1; min when min == max; when min > max, an int in max+1..min.
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				uint dif = unchecked((uint)(max - min));
				return unchecked(min + (int)(NextUInt() % dif));
			}
			else if (min > max)
			{
				uint dif = unchecked((uint)(min - max));
				return unchecked(min - (int)(NextUInt() % dif));
			}
			return min;
		}

		// 0..1, both ends included.
		public static float value { get { return NextFloat(); } }

		public static Vector3 onUnitSphere { get { return UnitVector3(); } }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v = UnitVector3();
				return v * (float)Math.Pow(NextFloat(), 1.0 / 3.0);
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = NextFloat() * 2.0f * Mathf.PI;
				Vector2 v = new Vector2((float)Math.Cos(a), (float)Math.Sin(a));
				return v * (float)Math.Sqrt(NextFloat());
			}
		}

		public static Quaternion rotation
		{
			get
			{
				Quaternion q = new Quaternion(NextSignedFloat(), NextSignedFloat(), NextSignedFloat(), NextSignedFloat());
				return Quaternion.Normalize(q);
			}
		}

		// Uniformly distributed rotations (Hopf fibration).
		public static Quaternion rotationUniform
		{
			get
			{
				float u1 = NextFloat();
				float theta = NextFloat() * 2.0f * Mathf.PI;
				float rho = NextFloat() * 2.0f * Mathf.PI;
				float i = (float)Math.Sqrt(1.0f - u1);
				float j = (float)Math.Sqrt(u1);
				Quaternion q = new Quaternion(
					i * (float)Math.Sin(theta), i * (float)Math.Cos(theta),
					j * (float)Math.Sin(rho), j * (float)Math.Cos(rho));
				return Quaternion.Normalize(q);
			}
		}

		static Vector3 UnitVector3()
		{
			float z = NextSignedFloat();
			float a = NextFloat() * 2.0f * Mathf.PI;
			float r = (float)Math.Sqrt(1.0f - z * z);
			return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
		}

		public static Color ColorHSV() { return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f); }
		public static Color ColorHSV(float hueMin, float hueMax) { return ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f); }
		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
		{
			return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
		}
		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
		{
			return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
		}

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
		{
			float h = Mathf.Lerp(hueMin, hueMax, value);
			float s = Mathf.Lerp(saturationMin, saturationMax, value);
			float v = Mathf.Lerp(valueMin, valueMax, value);
			Color color = Color.HSVToRGB(h, s, v, true);
			color.a = Mathf.Lerp(alphaMin, alphaMax, value);
			return color;
		}
	}
}
