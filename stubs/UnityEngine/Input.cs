// Stand-in for Unity's Input (the engine is not available here): the host sets touches, keys and the
// device orientation; touches and key presses last for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static Touch[] pendingTouches, frameTouches = new Touch[0];
		private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
		public static Vector3 mousePosition { get; set; }

		/// <summary>Settable by the host.</summary>
		public static DeviceOrientation deviceOrientation { get; set; }

		/// <summary>Host: the touches seen during the next frame.</summary>
		public static void SetTouches(params Touch[] t) { pendingTouches = t; }

		/// <summary>Host: a key pressed during the next frame.</summary>
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		internal static void BeginFrame()
		{
			frameTouches = pendingTouches ?? new Touch[0];
			pendingTouches = null;
			frameKeys.Clear();
			frameKeys.UnionWith(pendingKeys);
			pendingKeys.Clear();
		}

		internal static void EndFrame()
		{
			frameTouches = new Touch[0];
			frameKeys.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			pendingTouches = null;
			pendingKeys.Clear();
			deviceOrientation = DeviceOrientation.Unknown;
			mousePosition = Vector3.zero;
		}
	}
}
