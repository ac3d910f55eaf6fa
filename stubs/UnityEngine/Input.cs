// Part of the plain stand-in for the Unity engine: keys and touches, set by the host one frame at a time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> list = new List<Touch>();
		static Vector2 last;

		public static void SetKeyDown(KeyCode key) => down.Add(key);
		public static void SetKeyUp(KeyCode key) => up.Add(key);
		public static void SetTouch(Vector2 screenPosition, TouchPhase phase)
		{
			list.Add(new Touch { position = screenPosition, phase = phase, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : screenPosition - last });
			last = screenPosition;
		}
		internal static void Clear() { down.Clear(); up.Clear(); list.Clear(); }

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static int touchCount => list.Count;
		public static Touch GetTouch(int index) => list[index];
		public static Touch[] touches => list.ToArray();
		public static Vector3 mousePosition => last;
		static bool Mouse(int button, params TouchPhase[] phases) => button == 0 && list.Any(t => phases.Contains(t.phase));
		public static bool GetMouseButtonDown(int button) => Mouse(button, TouchPhase.Began);
		public static bool GetMouseButtonUp(int button) => Mouse(button, TouchPhase.Ended, TouchPhase.Canceled);
		public static bool GetMouseButton(int button) => Mouse(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary);
	}
}
