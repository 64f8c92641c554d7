// Stand-in for the Unity engine (UnityEngine): Input fed by the player (one pointer, keys; no
// touches), Screen, and their enums.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The pointer (mouse button 0) and keys as the game reads them each frame.</summary>
	public static class Input
	{
		internal enum PointerEvent { Down, Move, Up }

		private static readonly Queue<(PointerEvent, Vector3)> s_Events = new Queue<(PointerEvent, Vector3)>();
		private static readonly Queue<KeyCode> s_Keys = new Queue<KeyCode>();
		private static Vector3 s_MousePosition;
		private static bool s_Button, s_ButtonDown, s_ButtonUp;
		private static KeyCode s_KeyDown, s_KeyUp;
		/// <summary>Where the button went down last (GUI.Button needs press and release inside).</summary>
		internal static Vector3 s_DownPosition;

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_Button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_ButtonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_ButtonUp; }

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }

		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && s_KeyDown == key; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && s_KeyUp == key; }

		internal static void Queue(PointerEvent e, float x, float y) { s_Events.Enqueue((e, new Vector3(x, y, 0f))); }
		internal static void QueueKey(KeyCode key) { s_Keys.Enqueue(key); }

		/// <summary>Takes the queued moves up to and including one button change; the rest waits for the next frames.</summary>
		internal static void BeginFrame()
		{
			s_ButtonDown = s_ButtonUp = false;
			while (s_Events.Count > 0)
			{
				var (kind, pos) = s_Events.Dequeue();
				if (kind == PointerEvent.Move) { s_MousePosition = pos; continue; }
				if (kind == PointerEvent.Down && !s_Button)
				{
					s_MousePosition = s_DownPosition = pos;
					s_Button = s_ButtonDown = true;
					break;
				}
				if (kind == PointerEvent.Up && s_Button)
				{
					s_Button = false;
					s_ButtonUp = true;
					break;
				}
			}
			s_KeyUp = s_KeyDown;
			s_KeyDown = s_Keys.Count > 0 ? s_Keys.Dequeue() : KeyCode.None;
		}

		internal static void Reset()
		{
			s_Events.Clear();
			s_Keys.Clear();
			s_MousePosition = s_DownPosition = Vector3.zero;
			s_Button = s_ButtonDown = s_ButtonUp = false;
			s_KeyDown = s_KeyUp = KeyCode.None;
		}
	}

	/// <summary>A finger on the screen (never reported here: touchCount is 0).</summary>
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>Key codes with Unity's values (those the game and the player use).</summary>
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	/// <summary>The screen: 480 x 800 pixels, as the game is laid out.</summary>
	public static class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}
}
