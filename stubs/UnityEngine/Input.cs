// Part of the plain stand-in for the Unity engine: keys and touches, set by the host one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> list = new List<Touch>();

		public static void SetKeyDown(KeyCode key) => down.Add(key);
		public static void SetKeyUp(KeyCode key) => up.Add(key);
		public static void SetTouch(Vector2 screenPosition, TouchPhase phase) => list.Add(new Touch { position = screenPosition, phase = phase });
		internal static void Clear() { down.Clear(); up.Clear(); list.Clear(); }

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static int touchCount => list.Count;
		public static Touch GetTouch(int index) => list[index];
	}
}
