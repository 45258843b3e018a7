// Stand-in for Unity's physics types (UnityEngine), written for this project: Bounds, Ray, RaycastHit, Physics
// (Raycast tests the ray against the bounds of every enabled Collider on an active object; nothing is simulated),
// Rigidbody (AddForce/AddTorque change the velocities at once, unit mass), Collider (a box: center and size,
// scaled by the transform) and Collision as plain holders.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 vCenter, Vector3 vSize) { center = vCenter; extents = vSize * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public void Encapsulate(Vector3 v)
		{
			Vector3 a = Vector3.Min(min, v), b = Vector3.Max(max, v);
			extents = (b - a) * 0.5f;
			center = a + extents;
		}
		public bool IntersectRay(Ray r, out float fDistance)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 a = min, b = max;
			fDistance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(r.direction[i]) < 1e-8f)
				{
					if (r.origin[i] < a[i] || r.origin[i] > b[i]) return false;
					continue;
				}
				float t1 = (a[i] - r.origin[i]) / r.direction[i], t2 = (b[i] - r.origin[i]) / r.direction[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			// A ray that starts inside the box hits at distance 0, unlike Unity's Raycast, which
			// does not detect a collider containing the ray's origin.
			fDistance = Mathf.Max(tMin, 0f);
			return tMax >= tMin && tMax >= 0f;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 vOrigin, Vector3 vDirection) { origin = vOrigin; direction = vDirection.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray r, out RaycastHit hit, float fDistance, int iLayerMask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (iLayerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.bounds.IntersectRay(r, out float f) && f <= fDistance && f < hit.distance)
					hit = new RaycastHit { collider = c, distance = f, point = r.origin + r.direction * f };
			}
			return hit.collider != null;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, angularDrag = 0.05f;
		public bool isKinematic;

		public void AddForce(Vector3 v, ForceMode eMode)
		{
			if (!isKinematic) velocity += eMode == ForceMode.VelocityChange || eMode == ForceMode.Impulse ? v : v * Time.fixedDeltaTime;
		}
		public void AddTorque(Vector3 v) { if (!isKinematic) angularVelocity += v * Time.fixedDeltaTime; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// The box stays aligned with the world axes whatever the rotation, unlike a Unity
		/// BoxCollider, which turns with its transform.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}
}
