// Stand-in for Unity's built-in components (the engine is not available here): they keep state only;
// nothing is drawn, heard or simulated.
using System.Collections;

namespace UnityEngine
{
	/// <summary>localBounds (settable, e.g. from a prefab) placed by the transform gives the world bounds.</summary>
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material m_Material;
		[SerializeField] public Bounds localBounds;
		private bool materialIsInstance;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Unity reports true only while some camera sees the renderer, but with no camera here
		/// this is true whenever it is enabled and its object is active.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; materialIsInstance = false; } }

		/// <summary>The renderer's own copy, made on first use, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!materialIsInstance) {
					m_Material = m_Material != null ? new Material(m_Material) : new Material((Shader)null);
					materialIsInstance = true;
				}
				return m_Material;
			}
			set { m_Material = value; materialIsInstance = true; }
		}

		public Material[] materials { get { return new Material[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return new Material[] { m_Material }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }

		public Bounds bounds
		{
			get { return Physics.WorldBounds(transform, localBounds.center, localBounds.size); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		private bool sleeping;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		/// <summary>
		/// Adds force / mass straight to velocity at once, with no time step and even when
		/// kinematic, and a mass of zero or less counts as one; Unity's default mode applies the
		/// force over a physics step instead.
		/// </summary>
		public void AddForce(Vector3 force) { sleeping = false; velocity += force / (mass > 0f ? mass : 1f); }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip() { }
	}

	/// <summary>Plays nothing: remembers which clip was asked for, and plays it for its length.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		private string playing;
		private float playingUntil;

		public bool isPlaying { get { return playing != null && Time.time < playingUntil; } }
		public bool IsPlaying(string name) { return isPlaying && playing == name; }
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(string animation)
		{
			playing = animation;
			playingUntil = Time.time + (clip != null && clip.name == animation ? clip.length : 0f);
			// Always true here, even with no clip, where Unity returns false; a name other than
			// the clip's plays for zero time.
			return true;
		}
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		private bool playing;
		public bool isPlaying { get { return playing; } }
		public bool loop = true;
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Emit(int count) { }
		public void Clear() { }
	}
}
