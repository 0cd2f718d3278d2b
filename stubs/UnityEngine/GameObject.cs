// Stand-in for Unity's GameObject (the engine is not available here): components, activation with
// Awake/OnEnable/OnDisable, lookups by name and tag, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool inScene;
		internal bool dontDestroyOnLoad;
		private string m_tag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		/// <summary>inScene false: a prefab template or a copy still being built; no messages run.</summary>
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			components.Add(m_transform);
			if (inScene) {
				PlayerLoop.AddToScene(this);
				PlayerLoop.RefreshActive(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is kept and null becomes "Untagged", whereas Unity throws for a tag that is
		/// not defined.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent) {
					if (!t.gameObject.m_activeSelf) return false;
				}
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			PlayerLoop.RefreshActive(this);
		}

		public void SetActiveRecursively(bool value)
		{
			m_activeSelf = value;
			foreach (Transform c in m_transform.m_children) c.gameObject.SetActiveRecursively(value);
			PlayerLoop.RefreshActive(this);
		}

		// ---- components ----

		internal Component AttachNew(Type type)
		{
			Component c = (Component)Serialization.NewInstance(type);
			c.m_gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			foreach (Type req in RequiredComponents(type)) {
				if (GetComponent(req) == null) AddComponent(req);
			}
			Component c = AttachNew(type);
			Serialization.FillEmpty(c, 0);
			if (inScene && activeInHierarchy) PlayerLoop.Activate(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = PlayerLoop.FindType(className);
			return t != null ? AddComponent(t) : null;
		}

		private static IEnumerable<Type> RequiredComponents(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (rc.m_Type0 != null) yield return rc.m_Type0;
				if (rc.m_Type1 != null) yield return rc.m_Type1;
				if (rc.m_Type2 != null) yield return rc.m_Type2;
			}
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (!c.m_destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) {
				if (!c.m_destroyed && c.GetType().Name == type) return c;
			}
			return null;
		}

		public Component[] GetComponents(Type type) { return ToArray<Component>(Collect(type, false, false)); }
		public T[] GetComponents<T>() { return ToArray<T>(Collect(typeof(T), false, false)); }

		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = Collect(type, true, false);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>()
		{
			List<Component> l = Collect(typeof(T), true, false);
			return l.Count > 0 ? (T)(object)l[0] : default(T);
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return ToArray<Component>(Collect(type, true, includeInactive));
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return ToArray<T>(Collect(typeof(T), true, includeInactive)); }

		internal List<Component> Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, children, includeInactive, found);
			return found;
		}

		private static void Collect(GameObject go, Type type, bool children, bool includeInactive, List<Component> found)
		{
			if (children && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) {
				if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			if (!children) return;
			foreach (Transform t in go.m_transform.m_children.ToArray()) Collect(t.gameObject, type, true, includeInactive, found);
		}

		private static T[] ToArray<T>(List<Component> list)
		{
			T[] arr = new T[list.Count];
			for (int i = 0; i < arr.Length; i++) arr[i] = (T)(object)list[i];
			return arr;
		}

		// ---- shortcuts (Unity 4) ----
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// ---- messages ----

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.m_destroyed) received |= PlayerLoop.Send(c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so a message no one receives logs nothing, unlike
			// Unity with RequireReceiver, which logs an error.
			foreach (Component c in Collect(typeof(MonoBehaviour), true, false)) PlayerLoop.Send(c, methodName, value, true);
		}

		/// <summary>Poses the object as the clip would at that time: nothing is animated here.</summary>
		public void SampleAnimation(AnimationClip clip, float time) { }

		// ---- lookups ----

		/// <summary>By name among active objects; "A/B" is a path from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/")) {
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				foreach (GameObject go in PlayerLoop.SceneObjects()) {
					if (go.transform.m_parent != null || go.name != path.Substring(0, slash)) continue;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in PlayerLoop.SceneObjects()) {
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in PlayerLoop.SceneObjects()) {
				// A tag that is not defined just matches nothing and gives null here, unlike
				// Unity, which throws.
				if (go.m_tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in PlayerLoop.SceneObjects()) {
				// A tag that is not defined gives an empty array here, where Unity throws.
				if (go.m_tag == tag && go.activeInHierarchy) found.Add(go);
			}
			return found.ToArray();
		}

		internal override Object CloneAsset() { return Instantiate(this); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
