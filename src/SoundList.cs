/*
 * Holds sound entries that are edited as data: Unity's serializer fills each entry's private
 * fields, and code reads them only through getters, picking an entry by its key and loading its
 * asset path.
 */
using UnityEngine;

/// <summary>
/// Serialized list of sounds: key, asset path under Resources, BGM or SE, and volume.
/// </summary>
public class SoundList : DataClassBase
{
	public enum SOUND_TYPE
	{
		BGM,
		SE,
	}

	[SerializeField]
	private InnerClass[] m_Param;

	public InnerClass[] Param
	{
		get { return m_Param; }
	}

	// ===============================================================================
	[System.Serializable]
	public class InnerClass
	{
		[SerializeField]
		private string m_SoundKey = string.Empty;
		public string SoundKey
		{
			get { return m_SoundKey; }
		}

		[SerializeField]
		private string m_AssetPath = string.Empty;
		public string AssetPath
		{
			get { return m_AssetPath; }
		}

		/// <summary>
		/// An entry that does not set this counts as a sound effect.
		/// </summary>
		[SerializeField]
		private SOUND_TYPE m_SoundType = SOUND_TYPE.SE;
		public SOUND_TYPE SoundType
		{
			get { return m_SoundType; }
		}

		[SerializeField]
		private float m_Volume = 1f;
		/// <summary>
		/// Defaults to 1 when the entry sets no volume.
		/// </summary>
		public float Volume
		{
			get { return m_Volume; }
		}
	}
}
