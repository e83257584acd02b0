// Stand-in for the Unity engine: Input, driven by the host's commands through the static setters below.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) : this()
		{
			// tapCount is fixed at 1, unlike Unity, which counts quick successive taps.
			this.fingerId = fingerId; this.position = position; this.deltaPosition = deltaPosition; this.phase = phase; tapCount = 1;
		}
		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
		public TouchPhase phase { get; private set; }
		public int tapCount { get; private set; }
	}

	/// <summary>
	/// Host: set mousePosition and SetMouseButton(0, true/false) before running frames (Down/Up hold for one frame);
	/// SetTouches(...) for the touches of the next frame (cleared after it); PressKey(key) for one frame's key down,
	/// the key up following a frame later.
	/// </summary>
	public static class Input
	{
		static readonly bool[] buttons = new bool[3], before = new bool[3];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly List<KeyCode> pending = new List<KeyCode>();
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
		public static void SetTouches(params Touch[] current) { touches = current ?? new Touch[0]; }
		public static void PressKey(KeyCode key) { pending.Add(key); }

		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !before[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && before[button]; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key) || key == KeyCode.Mouse0 && GetMouseButtonDown(0); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key) || key == KeyCode.Mouse0 && GetMouseButtonUp(0); }
		/// <summary>
		/// Keyboard keys count as held only in their key-down frame, unlike Unity, where GetKey
		/// stays true while held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keysDown.Contains(key) || key == KeyCode.Mouse0 && buttons[0]; }
		/// <summary>
		/// Always 0, unlike Unity, which gives the named axis's current value.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }

		internal static void BeginFrame()
		{
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysDown.Clear();
			keysDown.UnionWith(pending);
			pending.Clear();
		}

		internal static void EndFrame()
		{
			buttons.CopyTo(before, 0);
			touches = new Touch[0];
		}

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) buttons[i] = before[i] = false;
			keysDown.Clear(); keysUp.Clear(); pending.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
