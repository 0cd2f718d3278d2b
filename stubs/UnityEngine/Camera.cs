// Stand-in for Unity's Camera, Collider and Physics.Raycast (the engine is not available here):
// orthographic projection maths, and rays tested against enabled colliders' world bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		private Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }

		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return origin + m_direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Defaults to orthographic, unlike Unity's perspective default, and the projection methods
		/// below use orthographic maths whatever this flag says.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in PlayerLoop.SceneObjects()) {
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get { return System.Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Transform t = transform;
			float h = orthographicSize, w = h * aspect;
			return t.position + t.right * ((v.x * 2f - 1f) * w) + t.up * ((v.y * 2f - 1f) * h) + t.forward * v.z;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3((Vector3.Dot(d, t.right) / w + 1f) * 0.5f, (Vector3.Dot(d, t.up) / h + 1f) * 0.5f, Vector3.Dot(d, t.forward));
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
		}

		public Ray ViewportPointToRay(Vector3 v)
		{
			return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
		}
	}

	public class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Physics.WorldBounds(transform, center, size); } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>The world axis-aligned box around a local box placed by the transform.</summary>
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++) {
				Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
				b.Encapsulate(t.TransformPoint(center + corner));
			}
			return b;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

		/// <summary>The nearest enabled collider of an active object on a layer in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			float best = distance;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) {
				Collider c = (Collider)o;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				// Rays are tested against each collider's axis-aligned world box, so a rotated box
				// is hit anywhere in that larger box, and a ray starting inside a box hits it at
				// distance 0; Unity tests the true shape and skips colliders that contain the
				// origin.
				if (c.bounds.IntersectRay(ray, out d) && d <= best) {
					best = d;
					hit = true;
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
				}
			}
			return hit;
		}
	}
}
