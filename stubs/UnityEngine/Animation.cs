// Stand-in for the Unity engine (UnityEngine): legacy Animation with named clips that have a
// length and events; nothing moves, but time runs and the events are sent.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A method called by name (SendMessage) when an animation passes its time.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	/// <summary>An animation: its length in seconds and its events.</summary>
	public class AnimationClip : Object
	{
		private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length;

		internal List<AnimationEvent> Events { get { return m_Events; } }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	/// <summary>The playing state of one clip on an Animation: speed and time.</summary>
	public class AnimationState
	{
		public float speed = 1f;
		public float time;
		public AnimationClip clip;
		internal bool m_Playing;
	}

	/// <summary>Plays named clips, advanced by Time.deltaTime * speed; a clip stops at its end.</summary>
	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		private AnimationState m_Current;
		public AnimationClip clip;

		public AnimationState this[string name] { get { AnimationState s; return m_States.TryGetValue(name, out s) ? s : null; } }
		public bool isPlaying { get { return m_Current != null && m_Current.m_Playing; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States[newName] = new AnimationState { clip = clip };
		}

		/// <summary>Plays the default clip from the start.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}
		/// <summary>Plays the named clip from the start, stopping the others.</summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			Stop();
			s.time = 0f;
			s.m_Playing = true;
			m_Current = s;
			return true;
		}
		public void Stop()
		{
			foreach (AnimationState s in m_States.Values) { s.m_Playing = false; s.time = 0f; }
			m_Current = null;
		}

		/// <summary>Advances the playing clip and sends the events it passes; at the end the clip stops.</summary>
		internal override void EngineUpdate()
		{
			AnimationState s = m_Current;
			if (s == null || !s.m_Playing) return;
			float from = s.time, to = from + Time.deltaTime * s.speed, length = s.clip.length;
			bool end = to >= length;
			s.time = end ? length : to;
			foreach (AnimationEvent e in s.clip.Events.ToArray())
			{
				if (e.time < from || (end ? e.time > length : e.time >= to)) continue;
				gameObject.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
				if (m_Current != s || !s.m_Playing) return;
			}
			if (end) { s.m_Playing = false; s.time = 0f; }
		}

		internal override void CopyFrom(Component src)
		{
			Animation a = (Animation)src;
			clip = a.clip;
			foreach (var pair in a.m_States) m_States[pair.Key] = new AnimationState { clip = pair.Value.clip, speed = pair.Value.speed };
		}
	}
}
