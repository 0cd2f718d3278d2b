// Stand-in for Unity's Object base class (the engine is not available here): destroyed objects compare
// equal to null, Destroy takes effect at the end of the frame, Instantiate deep-copies with references
// inside the copy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 0;
		internal int instanceId = ++nextInstanceId;
		internal bool m_destroyed;
		private string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public HideFlags hideFlags;

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && m_destroyed); }
		public override int GetHashCode() { return instanceId; }

		private static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) PlayerLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) PlayerLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			// Marks the topmost ancestor, so calling this on a child keeps its whole hierarchy;
			// Unity applies DontDestroyOnLoad only to root objects and leaves a child unmarked.
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Components (or GameObjects) of active scene objects; the array's element type is the asked type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in PlayerLoop.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) {
					if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		/// <summary>Assets (materials, clips...) are copied field by field.</summary>
		internal virtual Object CloneAsset()
		{
			// MemberwiseClone leaves every reference field, such as an array or list, shared
			// between the original and the copy, whereas Unity's Instantiate of an asset gives the
			// copy its own.
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++nextInstanceId;
			copy.m_destroyed = false;
			copy.name = name + "(Clone)";
			return copy;
		}
	}

	/// <summary>Deep copy of a GameObject hierarchy, as Instantiate does it.</summary>
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null) srcRoot = srcComp.gameObject;
			if (srcRoot == null) return original.CloneAsset();

			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			GameObject root = CloneTree(srcRoot, null, map, created);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<object, Object> kv in map) {
				Component from = kv.Key as Component;
				if (from != null && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
			}
			Transform t = root.transform;
			t.m_localScale = srcRoot.transform.m_localScale;
			if (placed) {
				t.m_localPosition = position;
				t.m_localRotation = rotation;
			} else {
				t.m_localPosition = srcRoot.transform.position;
				t.m_localRotation = srcRoot.transform.rotation;
			}
			foreach (GameObject go in created) PlayerLoop.AddToScene(go);
			PlayerLoop.RefreshActive(root);
			return srcComp != null ? map[srcComp] : root;
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, Object> map, List<GameObject> created)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_activeSelf = src.m_activeSelf;
			created.Add(dst);
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.m_localPosition = st.m_localPosition;
			dt.m_localRotation = st.m_localRotation;
			dt.m_localScale = st.m_localScale;
			if (parent != null) {
				dt.m_parent = parent;
				parent.m_children.Add(dt);
			}
			foreach (Component c in src.components) {
				if (c is Transform || c.m_destroyed) continue;
				Component copy = dst.AttachNew(c.GetType());
				map[c] = copy;
			}
			foreach (Transform child in st.m_children) CloneTree(child.gameObject, dt, map, created);
			return dst;
		}

		internal static void CopyFields(object from, object to, Dictionary<object, Object> map)
		{
			foreach (FieldInfo f in Serialization.SerializedFields(from.GetType())) {
				f.SetValue(to, CloneValue(f.GetValue(from), map));
			}
		}

		private static object CloneValue(object v, Dictionary<object, Object> map)
		{
			if (v == null) return null;
			Object uo = v as Object;
			if (uo != null) {
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string) return v;
			if (t.IsArray) {
				Array src = (Array)v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CloneValue(src.GetValue(i), map), i);
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)v;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object o in src) dst.Add(CloneValue(o, map));
				return dst;
			}
			if (t.IsSerializable) {
				object dst = Serialization.NewInstance(t);
				CopyFields(v, dst, map);
				return dst;
			}
			return v;
		}
	}

	/// <summary>Which fields Unity would serialize: public or [SerializeField], not static, not [NonSerialized], of a serializable type.</summary>
	internal static class Serialization
	{
		private static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (cache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!IsSerializableType(f.FieldType)) continue;
					list.Add(f);
				}
			}
			cache[type] = list;
			return list;
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// A jagged array such as int[][] passes, since its element type is a rank-one array,
			// and List<List<int>> passes the same way; Unity serializes neither jagged arrays nor
			// nested lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType) {
				return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
			}
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsSerializable;
		}

		/// <summary>Unity's serializer leaves no serialized array, list or [Serializable] object null.</summary>
		internal static void FillEmpty(object o, int depth)
		{
			if (depth > 6) return;
			foreach (FieldInfo f in SerializedFields(o.GetType())) {
				Type t = f.FieldType;
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string)) continue;
				object v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : NewInstance(t);
				if (!t.IsArray && !t.IsGenericType) FillEmpty(v, depth + 1);
				f.SetValue(o, v);
			}
		}

		internal static object NewInstance(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
