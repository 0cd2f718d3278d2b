// Stand-in for Unity's script attributes (the engine is not available here); RequireComponent is honoured by AddComponent.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped; Unity keeps it and lists the script under that path in the
		/// editor's component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
		}
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	/// <summary>Layer names and numbers: Unity's built-in ones and the game's.</summary>
	public struct LayerMask
	{
		private static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"HUD", "Overlay", "Grocery", "Bag", "Popup", "Background"
		};

		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(names, layerName);
			return string.IsNullOrEmpty(layerName) ? -1 : i;
		}

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// <summary>Exists for the compiler; there is no Android here, so every use refuses.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("No Android here: " + className); }
		public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("No Android here"); }
		public void Call(string methodName, params object[] args) { throw new NotSupportedException("No Android here"); }
		public T CallStatic<T>(string methodName, params object[] args) { throw new NotSupportedException("No Android here"); }
		public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException("No Android here"); }
		public T GetStatic<T>(string fieldName) { throw new NotSupportedException("No Android here"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Attaching the calling thread succeeds (0), as on a device.</summary>
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}
}
