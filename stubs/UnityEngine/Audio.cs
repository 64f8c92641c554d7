// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource. No sound is made; a
// source counts as playing for its clip's length (pitch-scaled, real time), or always while looping.
namespace UnityEngine
{
	/// <summary>A sound: its length in seconds.</summary>
	public class AudioClip : Object
	{
		internal float m_Length;
		public float length { get { return m_Length; } }
	}

	/// <summary>Plays a clip: volume, pitch, loop, play/pause/stop and isPlaying.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		private bool m_Playing, m_Paused;
		private float m_Time;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		/// <summary>Plays the clip from the start, or resumes it after Pause.</summary>
		public void Play()
		{
			if (m_Paused && m_Playing) { m_Paused = false; return; }
			m_Paused = false;
			m_Time = 0f;
			m_Playing = clip != null;
		}
		public void Stop() { m_Playing = m_Paused = false; m_Time = 0f; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		/// <summary>Fires the clip once over whatever plays; isPlaying does not change.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

		internal override void EngineUpdate()
		{
			if (!isPlaying) return;
			m_Time += Time.unscaledDeltaTime * System.Math.Abs(pitch);
			if (m_Time < clip.length) return;
			if (loop) m_Time = clip.length > 0f ? m_Time % clip.length : 0f;
			else Stop();
		}

		internal override void CopyFrom(Component src)
		{
			AudioSource a = (AudioSource)src;
			clip = a.clip; volume = a.volume; pitch = a.pitch; loop = a.loop;
		}
	}
}
