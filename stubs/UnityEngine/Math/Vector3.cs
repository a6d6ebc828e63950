// Stand-in for UnityEngine.Vector3: a 3D vector in Unity's left-handed space, with Unity's formulas.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public const float kEpsilon = 0.00001F;
		public const float kEpsilonNormalSqrt = 1e-15F;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0F; }

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default:
						throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default:
						throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }

		public static Vector3 zero { get { return new Vector3(0F, 0F, 0F); } }
		public static Vector3 one { get { return new Vector3(1F, 1F, 1F); } }
		public static Vector3 forward { get { return new Vector3(0F, 0F, 1F); } }
		public static Vector3 back { get { return new Vector3(0F, 0F, -1F); } }
		public static Vector3 up { get { return new Vector3(0F, 1F, 0F); } }
		public static Vector3 down { get { return new Vector3(0F, -1F, 0F); } }
		public static Vector3 left { get { return new Vector3(-1F, 0F, 0F); } }
		public static Vector3 right { get { return new Vector3(1F, 0F, 0F); } }
		public static Vector3 positiveInfinity { get { return new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity); } }
		public static Vector3 negativeInfinity { get { return new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity); } }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toVector = target - current;
			float dist = toVector.magnitude;
			if (dist <= maxDistanceDelta || dist < float.Epsilon)
				return target;
			return current + toVector / dist * maxDistanceDelta;
		}

		// Spherical interpolation of direction, linear of length (Unity's native Slerp).
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Vector3 SlerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			float lhsMag = a.magnitude;
			float rhsMag = b.magnitude;
			if (lhsMag < kEpsilon || rhsMag < kEpsilon)
				return LerpUnclamped(a, b, t);

			float lerpedMagnitude = Mathf.LerpUnclamped(lhsMag, rhsMag, t);
			float dot = Dot(a, b) / (lhsMag * rhsMag);
			if (dot > 1.0F - kEpsilon)
			{
				return LerpUnclamped(a, b, t);
			}
			else if (dot < -1.0F + kEpsilon)
			{
				Vector3 lhsNorm = a / lhsMag;
				Vector3 axis = OrthoNormalVectorFast(lhsNorm);
				Vector3 slerped = RotateAroundAxis(lhsNorm, axis, Mathf.PI * t);
				return slerped * lerpedMagnitude;
			}
			else
			{
				Vector3 axis = Normalize(Cross(a, b));
				Vector3 lhsNorm = a / lhsMag;
				float angle = (float)Math.Acos(dot) * t;
				Vector3 slerped = RotateAroundAxis(lhsNorm, axis, angle);
				return slerped * lerpedMagnitude;
			}
		}

		// Turns current towards target by at most maxRadiansDelta and changes its length by at most
		// maxMagnitudeDelta (Unity's native RotateTowards).
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float lhsMag = current.magnitude;
			float rhsMag = target.magnitude;
			if (lhsMag > kEpsilon && rhsMag > kEpsilon)
			{
				Vector3 lhsNorm = current / lhsMag;
				Vector3 rhsNorm = target / rhsMag;
				float dot = Dot(lhsNorm, rhsNorm);
				if (dot > 1.0F - kEpsilon)
				{
					return MoveTowards(current, target, maxMagnitudeDelta);
				}
				else if (dot < -1.0F + kEpsilon)
				{
					Vector3 axis = OrthoNormalVectorFast(lhsNorm);
					Vector3 rotated = RotateAroundAxis(lhsNorm, axis, maxRadiansDelta);
					return rotated * ClampedMove(lhsMag, rhsMag, maxMagnitudeDelta);
				}
				else
				{
					float angle = (float)Math.Acos(dot);
					Vector3 axis = Normalize(Cross(lhsNorm, rhsNorm));
					Vector3 rotated = RotateAroundAxis(lhsNorm, axis, Math.Min(maxRadiansDelta, angle));
					return rotated * ClampedMove(lhsMag, rhsMag, maxMagnitudeDelta);
				}
			}
			return MoveTowards(current, target, maxMagnitudeDelta);
		}

		static float ClampedMove(float lhs, float rhs, float clampedDelta)
		{
			float delta = rhs - lhs;
			if (delta > 0.0F)
				return lhs + Math.Min(delta, clampedDelta);
			else
				return lhs - Math.Min(-delta, clampedDelta);
		}

		// Rodrigues' rotation of v about a unit axis by an angle in radians.
		static Vector3 RotateAroundAxis(Vector3 v, Vector3 axis, float radians)
		{
			float c = (float)Math.Cos(radians);
			float s = (float)Math.Sin(radians);
			return v * c + Cross(axis, v) * s + axis * (Dot(axis, v) * (1F - c));
		}

		internal static Vector3 OrthoNormalVectorFast(Vector3 n)
		{
			const float k1OverSqrt2 = 0.7071067811865475244008443621048490F;
			Vector3 res;
			if (Math.Abs(n.z) > k1OverSqrt2)
			{
				// choose p in y-z plane
				float a = n.y * n.y + n.z * n.z;
				float k = 1.0F / (float)Math.Sqrt(a);
				res.x = 0;
				res.y = -n.z * k;
				res.z = n.y * k;
			}
			else
			{
				// choose p in x-y plane
				float a = n.x * n.x + n.y * n.y;
				float k = 1.0F / (float)Math.Sqrt(a);
				res.x = -n.y * k;
				res.y = n.x * k;
				res.z = 0;
			}
			return res;
		}

		public static void OrthoNormalize(ref Vector3 normal, ref Vector3 tangent)
		{
			float mag = normal.magnitude;
			if (mag > kEpsilon)
				normal /= mag;
			else
				normal = new Vector3(1.0F, 0.0F, 0.0F);

			float dot0 = Dot(normal, tangent);
			tangent -= dot0 * normal;
			mag = tangent.magnitude;
			if (mag < kEpsilon)
				tangent = OrthoNormalVectorFast(normal);
			else
				tangent /= mag;
		}

		public static void OrthoNormalize(ref Vector3 normal, ref Vector3 tangent, ref Vector3 binormal)
		{
			OrthoNormalize(ref normal, ref tangent);

			float dot1 = Dot(tangent, binormal);
			float dot0 = Dot(normal, binormal);
			binormal -= dot0 * normal + dot1 * tangent;
			float mag = binormal.magnitude;
			if (mag < kEpsilon)
				binormal = Cross(normal, tangent);
			else
				binormal /= mag;
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Mathf.DeltaTime);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Mathf.DeltaTime);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Mathf.Max(0.0001F, smoothTime);
			float omega = 2F / smoothTime;

			float x = omega * deltaTime;
			float exp = 1F / (1F + x + 0.48F * x * x + 0.235F * x * x * x);
			Vector3 change = current - target;
			Vector3 originalTo = target;

			float maxChange = maxSpeed * smoothTime;
			change = ClampMagnitude(change, maxChange);
			target = current - change;

			Vector3 temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			Vector3 output = target + (change + temp) * exp;

			// Prevent overshooting
			if (Dot(originalTo - current, output - originalTo) > 0)
			{
				output = originalTo;
				currentVelocity = (output - originalTo) / deltaTime;
			}

			return output;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public void Scale(Vector3 scale) { x *= scale.x; y *= scale.y; z *= scale.z; }

		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(
				lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.x * rhs.y - lhs.y * rhs.x);
		}

		public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
		{
			return -2F * Dot(inNormal, inDirection) * inNormal + inDirection;
		}

		public static Vector3 Normalize(Vector3 value)
		{
			float mag = Magnitude(value);
			if (mag > kEpsilon)
				return value / mag;
			else
				return zero;
		}

		public void Normalize()
		{
			float mag = Magnitude(this);
			if (mag > kEpsilon)
				this = this / mag;
			else
				this = zero;
		}

		public Vector3 normalized { get { return Normalize(this); } }

		public static float Dot(Vector3 lhs, Vector3 rhs) { return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z; }

		public static Vector3 Project(Vector3 vector, Vector3 onNormal)
		{
			float sqrMag = Dot(onNormal, onNormal);
			if (sqrMag < Mathf.Epsilon)
				return zero;
			else
				return onNormal * Dot(vector, onNormal) / sqrMag;
		}

		public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal)
		{
			return vector - Project(vector, planeNormal);
		}

		// Unsigned angle in degrees, 0..180.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < kEpsilonNormalSqrt)
				return 0F;

			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1F, 1F);
			return ((float)Math.Acos(dot)) * Mathf.Rad2Deg;
		}

		// Angle in degrees, positive when the turn from from to to is a positive rotation about axis
		// (as Quaternion.AngleAxis turns: forward to right about up is +90).
		public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
		{
			float unsignedAngle = Angle(from, to);

			float crossX = from.y * to.z - from.z * to.y;
			float crossY = from.z * to.x - from.x * to.z;
			float crossZ = from.x * to.y - from.y * to.x;
			float sign = Mathf.Sign(axis.x * crossX + axis.y * crossY + axis.z * crossZ);
			return unsignedAngle * sign;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			float diffX = a.x - b.x;
			float diffY = a.y - b.y;
			float diffZ = a.z - b.z;
			return (float)Math.Sqrt(diffX * diffX + diffY * diffY + diffZ * diffZ);
		}

		public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
		{
			if (vector.sqrMagnitude > maxLength * maxLength)
				return vector.normalized * maxLength;
			return vector;
		}

		public static float Magnitude(Vector3 vector) { return (float)Math.Sqrt(vector.x * vector.x + vector.y * vector.y + vector.z * vector.z); }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static float SqrMagnitude(Vector3 vector) { return vector.x * vector.x + vector.y * vector.y + vector.z * vector.z; }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 Min(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Mathf.Min(lhs.x, rhs.x), Mathf.Min(lhs.y, rhs.y), Mathf.Min(lhs.z, rhs.z));
		}

		public static Vector3 Max(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Mathf.Max(lhs.x, rhs.x), Mathf.Max(lhs.y, rhs.y), Mathf.Max(lhs.z, rhs.z));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// Unity's == is approximate: equal when the difference is shorter than 1e-5.
		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			float diffX = lhs.x - rhs.x;
			float diffY = lhs.y - rhs.y;
			float diffZ = lhs.z - rhs.z;
			float sqrmag = diffX * diffX + diffY * diffY + diffZ * diffZ;
			return sqrmag < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
				return false;
			return Equals((Vector3)other);
		}

		public bool Equals(Vector3 other) { return x == other.x && y == other.y && z == other.z; }

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		public string ToString(string format)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})",
				x.ToString(format, CultureInfo.InvariantCulture), y.ToString(format, CultureInfo.InvariantCulture), z.ToString(format, CultureInfo.InvariantCulture));
		}
	}
}
