// Stand-in for the Unity engine (UnityEngine): the player's side - runs frames, feeds input,
// pauses, quits and tells what the screen shows.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>What the Unity player does around the game's scripts; used by the host and the tests.</summary>
	public static class EngineHost
	{
		/// <summary>Runs one frame of the given length (scaled by Time.timeScale for the game).</summary>
		public static void RunFrame(float seconds = 1f / 60f) { Engine.RunFrame(seconds); }

		/// <summary>Presses the pointer at screen pixels from the bottom left; seen in the next frame.</summary>
		public static void PointerDown(float x, float y) { Input.Queue(Input.PointerEvent.Down, x, y); }
		public static void PointerMove(float x, float y) { Input.Queue(Input.PointerEvent.Move, x, y); }
		public static void PointerUp() { Input.Queue(Input.PointerEvent.Up, 0f, 0f); }

		/// <summary>GetKeyDown is true during the next frame, GetKeyUp in the frame after.</summary>
		public static void PressKey(KeyCode key) { Input.QueueKey(key); }

		/// <summary>Sends OnApplicationPause(paused) to every script on an active object.</summary>
		public static void ApplicationPause(bool paused) { Engine.Broadcast("OnApplicationPause", paused, true); }

		/// <summary>OnApplicationQuit everywhere, PlayerPrefs saved, everything destroyed, Time and Input reset (layers kept).</summary>
		public static void Quit() { Engine.Quit(); }

		/// <summary>One line per shown text, shape or button of an active, unflattened object that an enabled camera sees, then the last OnGUI pass.</summary>
		public static List<string> ScreenLines()
		{
			var cameras = new List<Camera>();
			foreach (Component c in Engine.s_Components)
			{
				Camera cam = c as Camera;
				if (cam != null && !cam.m_Destroyed && cam.enabled && cam.gameObject.activeInHierarchy) cameras.Add(cam);
			}
			cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
			var lines = new List<string>();
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				// An object scaled flat (zero x or y) is not shown.
				Vector3 scale = go.transform.lossyScale;
				if (scale.x == 0 || scale.y == 0) continue;
				string text = null;
				bool shape = false, button = false;
				foreach (Component c in go.m_Components)
				{
					if (!c.IsOn) continue;
					string t = c.ScreenText;
					if (text == null && !string.IsNullOrEmpty(t)) text = t;
					shape |= c.IsScreenShape;
					button |= c is Collider;
				}
				if (text == null && !shape && !button) continue;
				Vector3 p = go.transform.position;
				Camera cam = cameras.Find(c => (c.cullingMask & (1 << go.layer)) != 0);
				if (cam == null) continue;
				Vector3 s = cam.WorldToScreenPoint(p);
				if (s.x < 0 || s.x > Screen.width || s.y < 0 || s.y > Screen.height || s.z < cam.nearClipPlane || s.z > cam.farClipPlane) continue;
				string at = go.name + " " + Point(s.x, s.y);
				lines.Add(text != null ? "text " + Quote(text) + " " + at : (button ? "button " : "shape ") + at);
			}
			lines.AddRange(GUI.s_Lines);
			return lines;
		}

		internal static string Quote(string text) { return "\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\""; }
		internal static string Point(float x, float y)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", (int)System.Math.Round(x), (int)System.Math.Round(y));
		}
	}
}
