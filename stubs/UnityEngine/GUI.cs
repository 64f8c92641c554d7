// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (Button, Label) drawn in the
// OnGUI pass; what was drawn is kept for EngineHost.ScreenLines.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>GUI drawn from OnGUI; rects in pixels with y running down from the top of the screen.</summary>
	public static class GUI
	{
		/// <summary>The lines drawn in the last OnGUI pass, positions at the rect's centre in bottom-left screen pixels.</summary>
		internal static readonly List<string> s_Lines = new List<string>();

		/// <summary>Set once a button has taken this pass's release: one press is taken by one control.</summary>
		private static bool s_PressTaken;

		internal static void BeginPass() { s_Lines.Clear(); s_PressTaken = false; }

		public static void Label(Rect position, string text) { Record("gui-label", position, text); }

		/// <summary>True in the pass after the pointer was pressed and released inside the rect, for the first such button only.</summary>
		public static bool Button(Rect position, string text)
		{
			Record("gui-button", position, text);
			if (s_PressTaken || !Input.GetMouseButtonUp(0) || !position.Contains(ToGui(Input.s_DownPosition)) || !position.Contains(ToGui(Input.mousePosition))) { return false; }
			s_PressTaken = true;
			return true;
		}

		private static Vector2 ToGui(Vector3 p) { return new Vector2(p.x, Screen.height - p.y); }

		private static void Record(string kind, Rect r, string text)
		{
			s_Lines.Add(kind + " " + EngineHost.Quote(text ?? "") + " " + EngineHost.Point(r.x + r.width / 2f, Screen.height - (r.y + r.height / 2f)));
		}
	}
}
