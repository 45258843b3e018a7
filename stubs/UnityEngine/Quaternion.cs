// Stand-in for Unity's Quaternion (UnityEngine), written for this project (Unity's Z-X-Y Euler order).
namespace UnityEngine
{
	/// <summary>
	/// Holds only part of Unity's Quaternion; Slerp, LookRotation, FromToRotation and the equality
	/// operators are not defined here.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float fAngle, Vector3 vAxis)
		{
			vAxis = vAxis.normalized;
			float h = fAngle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
			return new Quaternion(vAxis.x * s, vAxis.y * s, vAxis.z * s, Mathf.Cos(h));
		}
		public static Quaternion Euler(float fX, float fY, float fZ)
		{
			return AngleAxis(fY, Vector3.up) * AngleAxis(fX, Vector3.right) * AngleAxis(fZ, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 v) { return Euler(v.x, v.y, v.z); }
		public Vector3 eulerAngles
		{
			get
			{
				float fX = Mathf.Asin(Mathf.Clamp(-2f * (y * z - w * x), -1f, 1f)) * Mathf.Rad2Deg;
				float fY = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg;
				float fZ = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg;
				return new Vector3(Wrap(fX), Wrap(fY), Wrap(fZ));
			}
		}
		static float Wrap(float f) { f %= 360f; if (f < 0f) f += 360f; return Mathf.Abs(f - 360f) < 1e-3f ? 0f : f; }

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
