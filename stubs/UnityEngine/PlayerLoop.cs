// Stand-in for Unity's player loop (the engine is not available here). The host's part: one frame
// advances a simulated clock by a fixed step, runs Start for new components, Update, invokes,
// coroutines, LateUpdate, then the destroys that fell due. Messages are found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>The fixed step of the simulated clock, in unscaled seconds.</summary>
		public const float Step = 1f / 30f;

		/// <summary>Exceptions thrown by the game's messages and coroutines: logged, kept here, and the frame goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Set by Application.Quit; the run methods stop when it is set.</summary>
		public static bool QuitRequested { get; private set; }

		private static readonly List<GameObject> scene = new List<GameObject>();
		private static readonly List<Behaviour> behaviours = new List<Behaviour>();
		private static readonly List<Behaviour> toStart = new List<Behaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		private static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<Behaviour, bool> enabledSent = new Dictionary<Behaviour, bool>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static readonly HashSet<GameObject> knownActive = new HashSet<GameObject>();

		private class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		// ---------------- running ----------------

		public static void Frame()
		{
			Time.Advance(Step);
			Input.BeginFrame();
			RunStarts();
			// This loop sends only Update and LateUpdate each frame. Unlike Unity, it sends no
			// FixedUpdate or OnGUI.
			foreach (Behaviour b in behaviours.ToArray()) {
				if (IsLive(b) && started.Contains(b)) Send(b, "Update", null, false);
			}
			RunInvokes();
			RunCoroutines();
			foreach (Behaviour b in behaviours.ToArray()) {
				if (IsLive(b) && started.Contains(b)) Send(b, "LateUpdate", null, false);
			}
			RunDestroys();
			Input.EndFrame();
			FinishQuit();
		}

		private static void FinishQuit()
		{
			if (QuitRequested && !quitSent) {
				quitSent = true;
				Broadcast("OnApplicationQuit", null);
			}
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++) Frame();
			FinishQuit();
		}

		/// <summary>Runs frames for the given unscaled seconds, or until Application.Quit.</summary>
		public static void RunFor(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds - Step * 0.5f;
			while (Time.realtimeSinceStartup < end && !QuitRequested) Frame();
			FinishQuit();
		}

		/// <summary>Runs frames until the condition holds (true) or the unscaled seconds pass (false).</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
		{
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (!condition()) {
				if (Time.realtimeSinceStartup >= end || QuitRequested) {
					FinishQuit();
					return condition();
				}
				Frame();
			}
			return true;
		}

		/// <summary>Sends OnApplicationPause(paused) to every live script, as the device does on suspend and resume.</summary>
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		/// <summary>A fresh world: every object destroyed (OnDisable, OnDestroy), the clock, input and quit flag reset.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) {
				if (!go.m_destroyed && go.transform.m_parent == null) DestroyNow(go);
			}
			scene.Clear(); behaviours.Clear(); toStart.Clear(); started.Clear(); coroutines.Clear();
			invokes.Clear(); destroys.Clear(); enabledSent.Clear(); knownActive.Clear(); Errors.Clear();
			QuitRequested = false;
			quitSent = false;
			Time.Reset();
			Input.Reset();
			Screen.orientation = ScreenOrientation.Portrait;
		}

		private static bool quitSent;
		private static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();

		internal static void RequestQuit() { QuitRequested = true; }

		// ---------------- scene ----------------

		internal static void AddToScene(GameObject go)
		{
			go.inScene = true;
			scene.Add(go);
		}

		internal static List<GameObject> SceneObjects() { return new List<GameObject>(scene); }

		private static bool IsLive(Behaviour b)
		{
			return !b.m_destroyed && b.m_Enabled && b.m_gameObject.activeInHierarchy;
		}

		/// <summary>Awake then OnEnable for a component that joins an active object.</summary>
		internal static void Activate(Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				Behaviour b = c as Behaviour;
				if (b != null) behaviours.Add(b);
				if (c is MonoBehaviour) Send(c, "Awake", null, false);
				if (b != null && !b.m_destroyed) toStart.Add(b);
			}
			EnableIfLive(c as Behaviour);
		}

		private static void EnableIfLive(Behaviour b)
		{
			if (b == null || b.m_destroyed || !IsLive(b) || enabledSent.ContainsKey(b)) return;
			enabledSent[b] = true;
			if (b is MonoBehaviour) Send(b, "OnEnable", null, false);
		}

		private static void DisableIfSent(Behaviour b)
		{
			if (b == null || !enabledSent.Remove(b)) return;
			if (b is MonoBehaviour) Send(b, "OnDisable", null, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || !b.m_gameObject.inScene) return;
			if (b.m_Enabled) EnableIfLive(b);
			else DisableIfSent(b);
		}

		/// <summary>After SetActive or a parent change: messages for every object below whose activeInHierarchy changed.</summary>
		internal static void RefreshActive(GameObject root)
		{
			if (!root.inScene) return;
			List<GameObject> subtree = new List<GameObject>();
			Gather(root, subtree);
			foreach (GameObject go in subtree) {
				bool now = go.activeInHierarchy && !go.m_destroyed;
				bool was = knownActive.Contains(go);
				if (now && !was) {
					knownActive.Add(go);
					foreach (Component c in go.components.ToArray()) {
						if (!c.m_destroyed && go.activeInHierarchy) Activate(c);
					}
				} else if (!now && was) {
					knownActive.Remove(go);
					foreach (Component c in go.components.ToArray()) {
						DisableIfSent(c as Behaviour);
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null) StopCoroutines(mb, x => true);
					}
				}
			}
		}

		private static void Gather(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.m_children.ToArray()) Gather(t.gameObject, into);
		}

		private static void RunStarts()
		{
			for (int guard = 0; guard < 100; guard++) {
				List<Behaviour> ready = toStart.FindAll(IsLive);
				if (ready.Count == 0) break;
				foreach (Behaviour b in ready) {
					toStart.Remove(b);
					started.Add(b);
					if (FindMethod(b.GetType(), "Start") == null) continue;
					IEnumerator routine = Call(b, "Start", null) as IEnumerator;
					if (routine != null && IsLive(b)) StartCoroutine((MonoBehaviour)b, routine, null);
				}
			}
			toStart.RemoveAll(b => b.m_destroyed);
		}

		// ---------------- destroy ----------------

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= Time.time + 1e-4f);
			destroys = destroys.FindAll(d => d.Value > Time.time + 1e-4f);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				List<GameObject> subtree = new List<GameObject>();
				Gather(go, subtree);
				foreach (GameObject g in subtree) {
					foreach (Component c in g.components.ToArray()) DisableIfSent(c as Behaviour);
				}
				foreach (GameObject g in subtree) {
					foreach (Component c in g.components.ToArray()) Dispose(c);
				}
				foreach (GameObject g in subtree) {
					g.m_destroyed = true;
					scene.Remove(g);
					knownActive.Remove(g);
				}
				Transform t = go.transform;
				if (t.m_parent != null) t.m_parent.m_children.Remove(t);
				t.m_parent = null;
			} else if (comp != null) {
				// Destroying a Transform does nothing here and reports nothing. Unity logs an
				// error telling the caller to destroy the game object instead.
				if (comp is Transform) return;
				DisableIfSent(comp as Behaviour);
				Dispose(comp);
				comp.m_gameObject.components.Remove(comp);
			} else {
				obj.m_destroyed = true;
			}
		}

		private static void Dispose(Component c)
		{
			if (c.m_destroyed) return;
			if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy", null, false);
			c.m_destroyed = true;
			Behaviour b = c as Behaviour;
			if (b != null) {
				behaviours.Remove(b);
				toStart.Remove(b);
				started.Remove(b);
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => i.owner == (object)mb);
			}
		}

		/// <summary>Application.LoadLevel: every root not kept by DontDestroyOnLoad goes, then OnLevelWasLoaded.</summary>
		internal static void LoadLevel(int index)
		{
			foreach (GameObject go in scene.ToArray()) {
				if (!go.m_destroyed && go.transform.m_parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			}
			Time.LevelLoaded();
			Broadcast("OnLevelWasLoaded", index);
		}

		private static void Broadcast(string message, object arg)
		{
			foreach (Behaviour b in behaviours.ToArray()) {
				if (IsLive(b) && b is MonoBehaviour) Send(b, message, arg, false);
			}
		}

		// ---------------- messages ----------------

		/// <summary>The most derived method of that name with no parameter or one, private ones included.</summary>
		private static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			if (!typeof(MonoBehaviour).IsAssignableFrom(type)) return null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
				}
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the message if the script has it; false when it has not.</summary>
		internal static bool Send(Component c, string name, object arg, bool isSendMessage)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			Call(c, m, arg);
			return true;
		}

		internal static object Call(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) {
				Debug.LogError("Method " + name + " not found on " + c.GetType().Name);
				return null;
			}
			return Call(c, m, arg);
		}

		private static object Call(Component c, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException ?? e);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>Runs the routine to its next yield and works out what it waits for.</summary>
		private static void Advance(Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Report(e);
				more = false;
			}
			if (co.done) return;
			if (!more) {
				Finish(co);
				return;
			}
			object y = co.routine.Current;
			co.waitFor = y;
			co.waitFrame = Time.frameCount;
			WaitForSeconds wfs = y as WaitForSeconds;
			if (wfs != null) co.waitUntil = Time.time + wfs.seconds;
			IEnumerator nested = y as IEnumerator;
			if (nested != null) co.waitFor = y = StartCoroutine(co.owner, nested, null);
			Coroutine inner = y as Coroutine;
			if (inner != null && !inner.done) inner.waiters.Add(co);
		}

		private static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine w in co.waiters.ToArray()) {
				if (!w.done && w.waitFor == co) Advance(w);
			}
		}

		private static bool Ready(Coroutine co)
		{
			object y = co.waitFor;
			if (y is WaitForSeconds) return Time.time >= co.waitUntil - 1e-4f;
			Coroutine inner = y as Coroutine;
			if (inner != null) return inner.done;
			WWW www = y as WWW;
			if (www != null) return www.isDone;
			return Time.frameCount > co.waitFrame;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.m_destroyed) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co)) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.owner == (object)owner && which(co)) {
					co.done = true;
					coroutines.Remove(co);
				}
			}
		}

		// ---------------- invokes ----------------

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray()) {
				if (!invokes.Contains(i) || i.time > Time.time + 1e-4f) continue;
				if (i.owner.m_destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0f) i.time += i.repeat;
				else invokes.Remove(i);
				Call(i.owner, i.method, null);
			}
		}
	}
}
