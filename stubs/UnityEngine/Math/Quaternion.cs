// Stand-in for UnityEngine.Quaternion: rotations as Unity computes them (left-handed; Euler applies Z, then X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		public const float kEpsilon = 0.000001F;

		// The native engine's tolerance for near-zero vectors.
		const float kVectorEpsilon = 0.00001F;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					case 3: return w;
					default:
						throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					case 3: w = value; break;
					default:
						throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
		}

		public static Quaternion identity { get { return new Quaternion(0F, 0F, 0F, 1F); } }

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates the point by the rotation.
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			M3 m = QuaternionToMatrix(rotation);
			return new Vector3(
				m.m00 * point.x + m.m01 * point.y + m.m02 * point.z,
				m.m10 * point.x + m.m11 * point.y + m.m12 * point.z,
				m.m20 * point.x + m.m21 * point.y + m.m22 * point.z);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		// Rotation of z degrees about z, then x about x, then y about y.
		public static Quaternion Euler(float x, float y, float z) { return FromEulerRad(new Vector3(x, y, z) * Mathf.Deg2Rad); }
		public static Quaternion Euler(Vector3 euler) { return FromEulerRad(euler * Mathf.Deg2Rad); }

		// Euler angles in degrees, each in 0..360 (Unity's: ZXY order, made positive).
		public Vector3 eulerAngles
		{
			get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
			set { this = FromEulerRad(value * Mathf.Deg2Rad); }
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			float fromMag = fromDirection.magnitude;
			float toMag = toDirection.magnitude;
			if (fromMag < kVectorEpsilon || toMag < kVectorEpsilon)
				return identity;
			return MatrixToQuaternion(FromToMatrix(fromDirection / fromMag, toDirection / toMag));
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		// Forward along +z, up as near upwards as forward allows. A zero forward gives identity (Unity also
		// logs "Look rotation viewing vector is zero"); a forward along upwards turns the z axis onto it.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			M3 m;
			if (LookRotationToMatrix(forward, upwards, out m))
				return MatrixToQuaternion(m);

			float mag = forward.magnitude;
			if (mag > kVectorEpsilon)
				return MatrixToQuaternion(FromToMatrix(new Vector3(0F, 0F, 1F), forward / mag));
			return identity;
		}

		// Normalised linear interpolation, t clamped to 0..1.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }

		public static Quaternion LerpUnclamped(Quaternion q1, Quaternion q2, float t)
		{
			Quaternion tmp;
			if (Dot(q1, q2) < 0.0F)
			{
				tmp = new Quaternion(
					q1.x + t * (-q2.x - q1.x),
					q1.y + t * (-q2.y - q1.y),
					q1.z + t * (-q2.z - q1.z),
					q1.w + t * (-q2.w - q1.w));
			}
			else
			{
				tmp = new Quaternion(
					q1.x + t * (q2.x - q1.x),
					q1.y + t * (q2.y - q1.y),
					q1.z + t * (q2.z - q1.z),
					q1.w + t * (q2.w - q1.w));
			}
			return Normalize(tmp);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion Normalize(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
				return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
				return false;
			return Equals((Quaternion)other);
		}

		public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}

		// ---- The engine's native conversions, written out ----

		// Euler angles in radians to a rotation: q = qY * qX * qZ.
		static Quaternion FromEulerRad(Vector3 euler)
		{
			float cX = (float)Math.Cos(euler.x / 2.0f);
			float sX = (float)Math.Sin(euler.x / 2.0f);
			float cY = (float)Math.Cos(euler.y / 2.0f);
			float sY = (float)Math.Sin(euler.y / 2.0f);
			float cZ = (float)Math.Cos(euler.z / 2.0f);
			float sZ = (float)Math.Sin(euler.z / 2.0f);
			Quaternion qX = new Quaternion(sX, 0.0F, 0.0F, cX);
			Quaternion qY = new Quaternion(0.0F, sY, 0.0F, cY);
			Quaternion qZ = new Quaternion(0.0F, 0.0F, sZ, cZ);
			return (qY * qX) * qZ;
		}

		// A rotation to Euler angles in radians: the YXZ decomposition of its matrix, x in -90..90.
		// (Unity 2017 snapped x to +-90 within about 2.5 degrees of the poles; later versions do not,
		// and neither does this.)
		static Vector3 ToEulerRad(Quaternion q)
		{
			M3 m = QuaternionToMatrix(Normalize(q));
			Vector3 v;
			float cosX = (float)Math.Sqrt(m.m02 * m.m02 + m.m22 * m.m22);
			if (cosX > 0.0001F)
			{
				v.x = (float)Math.Atan2(-m.m12, cosX);
				v.y = (float)Math.Atan2(m.m02, m.m22);
				v.z = (float)Math.Atan2(m.m10, m.m11);
			}
			else if (m.m12 < 0F)
			{
				// Looking straight down: only y - z is defined, z is taken as 0.
				v.x = Mathf.PI * 0.5F;
				v.y = (float)Math.Atan2(m.m01, m.m00);
				v.z = 0.0F;
			}
			else
			{
				// Looking straight up: only y + z is defined, z is taken as 0.
				v.x = -Mathf.PI * 0.5F;
				v.y = (float)Math.Atan2(-m.m01, m.m00);
				v.z = 0.0F;
			}
			return v;
		}

		static Vector3 MakePositive(Vector3 euler)
		{
			float negativeFlip = -0.0001f * Mathf.Rad2Deg;
			float positiveFlip = 360.0f + negativeFlip;

			if (euler.x < negativeFlip)
				euler.x += 360.0f;
			else if (euler.x > positiveFlip)
				euler.x -= 360.0f;

			if (euler.y < negativeFlip)
				euler.y += 360.0f;
			else if (euler.y > positiveFlip)
				euler.y -= 360.0f;

			if (euler.z < negativeFlip)
				euler.z += 360.0f;
			else if (euler.z > positiveFlip)
				euler.z -= 360.0f;

			return euler;
		}

		// A 3x3 matrix, mRC = row R, column C; columns are the rotated axes.
		internal struct M3
		{
			public float m00, m01, m02;
			public float m10, m11, m12;
			public float m20, m21, m22;
		}

		internal static M3 QuaternionToMatrix(Quaternion q)
		{
			float x = q.x * 2.0F;
			float y = q.y * 2.0F;
			float z = q.z * 2.0F;
			float xx = q.x * x;
			float yy = q.y * y;
			float zz = q.z * z;
			float xy = q.x * y;
			float xz = q.x * z;
			float yz = q.y * z;
			float wx = q.w * x;
			float wy = q.w * y;
			float wz = q.w * z;

			M3 m;
			m.m00 = 1.0f - (yy + zz);
			m.m10 = xy + wz;
			m.m20 = xz - wy;
			m.m01 = xy - wz;
			m.m11 = 1.0f - (xx + zz);
			m.m21 = yz + wx;
			m.m02 = xz + wy;
			m.m12 = yz - wx;
			m.m22 = 1.0f - (xx + yy);
			return m;
		}

		// Shoemake's matrix to quaternion, as the engine does it.
		internal static Quaternion MatrixToQuaternion(M3 m)
		{
			Quaternion q;
			float trace = m.m00 + m.m11 + m.m22;
			if (trace > 0.0f)
			{
				// |w| > 1/2
				float root = (float)Math.Sqrt(trace + 1.0f);
				q.w = 0.5f * root;
				root = 0.5f / root;
				q.x = (m.m21 - m.m12) * root;
				q.y = (m.m02 - m.m20) * root;
				q.z = (m.m10 - m.m01) * root;
			}
			else
			{
				// |w| <= 1/2
				int i = 0;
				if (m.m11 > m.m00)
					i = 1;
				if (m.m22 > Get(m, i, i))
					i = 2;
				int j = (i + 1) % 3;
				int k = (j + 1) % 3;

				float root = (float)Math.Sqrt(Get(m, i, i) - Get(m, j, j) - Get(m, k, k) + 1.0f);
				q = default(Quaternion);
				q[i] = 0.5f * root;
				root = 0.5f / root;
				q.w = (Get(m, k, j) - Get(m, j, k)) * root;
				q[j] = (Get(m, j, i) + Get(m, i, j)) * root;
				q[k] = (Get(m, k, i) + Get(m, i, k)) * root;
			}
			return Normalize(q);
		}

		static float Get(M3 m, int row, int col)
		{
			switch (row * 3 + col)
			{
				case 0: return m.m00;
				case 1: return m.m01;
				case 2: return m.m02;
				case 3: return m.m10;
				case 4: return m.m11;
				case 5: return m.m12;
				case 6: return m.m20;
				case 7: return m.m21;
				default: return m.m22;
			}
		}

		static bool LookRotationToMatrix(Vector3 viewVec, Vector3 upVec, out M3 m)
		{
			m = default(M3);
			Vector3 z = viewVec;
			float mag = z.magnitude;
			if (mag < kVectorEpsilon)
				return false;
			z /= mag;

			Vector3 x = Vector3.Cross(upVec, z);
			mag = x.magnitude;
			if (mag < kVectorEpsilon)
				return false;
			x /= mag;

			Vector3 y = Vector3.Cross(z, x);
			if (Math.Abs(y.sqrMagnitude - 1.0F) >= kEpsilon)
				return false;

			m.m00 = x.x; m.m10 = x.y; m.m20 = x.z;
			m.m01 = y.x; m.m11 = y.y; m.m21 = y.z;
			m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
			return true;
		}

		// Möller and Hughes' rotation of one unit vector onto another, as the engine does it.
		static M3 FromToMatrix(Vector3 from, Vector3 to)
		{
			const float EPSILON = 0.000001F;
			M3 m;
			Vector3 v = Vector3.Cross(from, to);
			float e = Vector3.Dot(from, to);
			if (e > 1.0F - EPSILON)
			{
				m.m00 = 1F; m.m01 = 0F; m.m02 = 0F;
				m.m10 = 0F; m.m11 = 1F; m.m12 = 0F;
				m.m20 = 0F; m.m21 = 0F; m.m22 = 1F;
			}
			else if (e < -1.0F + EPSILON)
			{
				// Opposite vectors: half a turn about an axis across from.
				Vector3 left = new Vector3(0.0F, from.z, -from.y);
				if (Vector3.Dot(left, left) < EPSILON)
					left = new Vector3(-from.z, 0.0F, from.x);
				float invlen = 1.0f / (float)Math.Sqrt(Vector3.Dot(left, left));
				left *= invlen;
				Vector3 up = Vector3.Cross(left, from);

				float fxx = -from.x * from.x, fyy = -from.y * from.y, fzz = -from.z * from.z;
				float fxy = -from.x * from.y, fxz = -from.x * from.z, fyz = -from.y * from.z;
				float uxx = up.x * up.x, uyy = up.y * up.y, uzz = up.z * up.z;
				float uxy = up.x * up.y, uxz = up.x * up.z, uyz = up.y * up.z;
				float lxx = -left.x * left.x, lyy = -left.y * left.y, lzz = -left.z * left.z;
				float lxy = -left.x * left.y, lxz = -left.x * left.z, lyz = -left.y * left.z;

				m.m00 = fxx + uxx + lxx; m.m01 = fxy + uxy + lxy; m.m02 = fxz + uxz + lxz;
				m.m10 = m.m01; m.m11 = fyy + uyy + lyy; m.m12 = fyz + uyz + lyz;
				m.m20 = m.m02; m.m21 = m.m12; m.m22 = fzz + uzz + lzz;
			}
			else
			{
				float h = (1.0F - e) / Vector3.Dot(v, v);
				float hvx = h * v.x;
				float hvz = h * v.z;
				float hvxy = hvx * v.y;
				float hvxz = hvx * v.z;
				float hvyz = hvz * v.y;
				m.m00 = e + hvx * v.x; m.m01 = hvxy - v.z; m.m02 = hvxz + v.y;
				m.m10 = hvxy + v.z; m.m11 = e + h * v.y * v.y; m.m12 = hvyz - v.x;
				m.m20 = hvxz - v.y; m.m21 = hvyz + v.x; m.m22 = e + hvz * v.z;
			}
			return m;
		}
	}
}
