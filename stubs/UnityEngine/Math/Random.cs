// Stand-in for UnityEngine.Random: Unity's xorshift128 generator, deterministic after InitState.
using System;

namespace UnityEngine
{
	public static class Random
	{
		// The generator's whole state.
		struct State
		{
			internal uint s0;
			internal uint s1;
			internal uint s2;
			internal uint s3;
		}

		static State current = Seeded(unchecked((uint)Environment.TickCount ^ (uint)Guid.NewGuid().GetHashCode()));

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
			current = Seeded(unchecked((uint)seed));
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
	}
}
