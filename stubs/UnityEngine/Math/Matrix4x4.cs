// Stand-in for UnityEngine.Matrix4x4: a column-major 4x4 transform matrix (mRC = row R, column C), as Unity's.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00;
		public float m10;
		public float m20;
		public float m30;

		public float m01;
		public float m11;
		public float m21;
		public float m31;

		public float m02;
		public float m12;
		public float m22;
		public float m32;

		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public Vector4 GetColumn(int index)
		{
			switch (index)
			{
				case 0: return new Vector4(m00, m10, m20, m30);
				case 1: return new Vector4(m01, m11, m21, m31);
				case 2: return new Vector4(m02, m12, m22, m32);
				case 3: return new Vector4(m03, m13, m23, m33);
				default:
					throw new IndexOutOfRangeException("Invalid column index!");
			}
		}

		public static Matrix4x4 Rotate(Quaternion q)
		{
			Quaternion.M3 r = Quaternion.QuaternionToMatrix(q);
			Matrix4x4 m;
			m.m00 = r.m00; m.m10 = r.m10; m.m20 = r.m20; m.m30 = 0.0F;
			m.m01 = r.m01; m.m11 = r.m11; m.m21 = r.m21; m.m31 = 0.0F;
			m.m02 = r.m02; m.m12 = r.m12; m.m22 = r.m22; m.m32 = 0.0F;
			m.m03 = 0.0F; m.m13 = 0.0F; m.m23 = 0.0F; m.m33 = 1.0F;
			return m;
		}

		// Translation * Rotation * Scale.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = Rotate(q);
			m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
			m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
			m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}

		public override bool Equals(object other)
		{
			if (!(other is Matrix4x4))
				return false;
			return Equals((Matrix4x4)other);
		}

		public bool Equals(Matrix4x4 other)
		{
			return GetColumn(0).Equals(other.GetColumn(0))
				&& GetColumn(1).Equals(other.GetColumn(1))
				&& GetColumn(2).Equals(other.GetColumn(2))
				&& GetColumn(3).Equals(other.GetColumn(3));
		}

		public override int GetHashCode()
		{
			return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return ToString("F5");
		}

		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return string.Format(c, "{0}\t{1}\t{2}\t{3}\n{4}\t{5}\t{6}\t{7}\n{8}\t{9}\t{10}\t{11}\n{12}\t{13}\t{14}\t{15}\n",
				m00.ToString(format, c), m01.ToString(format, c), m02.ToString(format, c), m03.ToString(format, c),
				m10.ToString(format, c), m11.ToString(format, c), m12.ToString(format, c), m13.ToString(format, c),
				m20.ToString(format, c), m21.ToString(format, c), m22.ToString(format, c), m23.ToString(format, c),
				m30.ToString(format, c), m31.ToString(format, c), m32.ToString(format, c), m33.ToString(format, c));
		}
	}
}
