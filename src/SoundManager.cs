/*
 * Loads audio clips from Resources into separate BGM and SE tables keyed by name, and plays them
 * through a fixed pool of SoundObject workers. Every playback claims a free worker and returns
 * that worker's handle, which the handle-based calls later look up. BGM plays on four layers, each
 * with its own source object, and all SEs share one source. Start fills the tables from
 * m_SoundList. Init must build the pool first, because Update, GetWork and the lookups index it
 * directly. m_LastBGMName remembers the name last requested per layer, for StopBGM with no key and
 * for PauseAll.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sound setting.
/// </summary>
[System.Serializable]
public class SoundSetting
{
    public AudioClip Clip = null;

    public float Volume = 1f;
	
	/// <summary>
	/// Set by Load to the key's hash code. GetBGMKey matches on it.
	/// </summary>
	public int UniqueNumber = SoundManager.ERROR_HANDLE;	
}

/// <summary>
/// Sound manager.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public const int ERROR_HANDLE = -1;

    private const int BufferSize = 64;

    /// <summary>
    /// SE shares the value of MAX_BGM_NUM (4), so a check for MAX_BGM_NUM means the SE kind. NUM
    /// (5) sizes the source array in GetAudioSource.
    /// </summary>
    public enum SOUND_KIND
    {
    BGM_00	= 0,
    BGM_01	,
    BGM_02	,
    BGM_03	,
    MAX_BGM_NUM,
    SE = MAX_BGM_NUM,
    NUM,
    }

    [System.Serializable]
    public class SoundKeyValuePair : IComparable<SoundKeyValuePair>
    {
        public string ID;
        public AudioClip Object;
        public float Volume;
        public bool Loop;
        public int UniqueNumber;

        public SoundKeyValuePair()
        {
            ID = string.Empty;
            Object = null;
            Volume = 1f;
            Loop = false;
            UniqueNumber = ERROR_HANDLE;
        }

        public string GetID()
        {
            return ID;
        }

        /// <summary>
        /// Orders pairs by ID with string comparison.
        /// </summary>
        public int CompareTo(SoundKeyValuePair other)
        {
            return ID.CompareTo(other.ID);
        }
    }

    [SerializeField]
    private SoundList m_SoundList;

    [SerializeField]
    private GameObject m_BGM00Source = null;

    [SerializeField]
    private GameObject m_BGM01Source = null;

    [SerializeField]
    private GameObject m_BGM02Source = null;

    [SerializeField]
    private GameObject m_BGM03Source = null;

    [SerializeField]
    private GameObject m_SESource = null;

    /// <summary>
    /// Each key maps to its clip and default volume. The BGM and SE tables are separate, so the
    /// same key can exist in both.
    /// </summary>
    private Dictionary<string, SoundSetting> m_SEs = new Dictionary<string, SoundSetting>();

    private Dictionary<string, SoundSetting> m_BGMs = new Dictionary<string, SoundSetting>();

    /// <summary>
    /// Pool of playback workers. GetWork returns null once all 64 are busy.
    /// </summary>
    public SoundObject[] m_Object = new SoundObject[ BufferSize];

	/// <summary>
	/// One slot per BGM layer, indexed by the SOUND_KIND value.
	/// </summary>
	private string[] m_LastBGMName = new string[(int)SOUND_KIND.MAX_BGM_NUM];

    /// <summary>
    /// The array is ordered to match SOUND_KIND, so SE (4) returns m_SESource.
    /// </summary>
    public GameObject GetAudioSource(SOUND_KIND kind)
    {
        GameObject[] objs = new GameObject[(int)SOUND_KIND.NUM]
        { m_BGM00Source, m_BGM01Source, m_BGM02Source, m_BGM03Source, m_SESource };

        return objs[(int)kind];
    }

    public GameObject GetSESource()
    {
        return m_SESource;
    }

    /// <summary>
    /// Fills every pool slot. Later loops call into the slots without null checks.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        for (int i = 0; i < m_Object.Length; i++)
        {
            m_Object[i] = new SoundObject();
        }
    }

    // Use this for initialization
    private void Start()
    {
        if (m_SoundList != null)
        {
            foreach (SoundList.InnerClass inner in m_SoundList.Param)
            {
                if (inner.SoundType == SoundList.SOUND_TYPE.BGM)
                {
                    LoadBGM(inner.SoundKey, inner.AssetPath, inner.Volume);
                }
                else
                {
                    LoadSE(inner.SoundKey, inner.AssetPath, inner.Volume);
                }
            }
        }
    }

    // Update is called once per frame
    private void Update ()
    {
        for (int i = 0; i < m_Object.Length; i++)
        {
            if ( m_Object[i] != null)
            {
                m_Object[i].Update();
            }
        }
    }

    /// <summary>
    /// Gets the work.
    /// </summary>
    /// <returns>
    /// The work.
    /// </returns>
    private SoundObject GetWork()
    {
        // Returns the first idle worker in pool order.
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i].IsReady())
            {
                return m_Object[i];
            }
        }

        return null;
    }
	
	/// <summary>
	/// Looks for the first BGM entry whose UniqueNumber equals the value, which is a key hash and
	/// not a worker handle. It returns null when nothing matches.
	/// </summary>
	private string GetBGMKey(int handle)
	{
		return m_BGMs
			.Where(entry => entry.Value.UniqueNumber == handle)
			.Select(entry => entry.Key)
			.FirstOrDefault();
	}

    /// <summary>
    /// Gets the sound setting.
    /// </summary>
    /// <returns>
    /// The sound setting.
    /// </returns>
    /// <param name='key'>
    /// Key.
    /// </param>
    /// <param name='kind'>
    /// Kind.
    /// </param>
    private SoundSetting GetSoundSetting(string key, SOUND_KIND kind)
    {
        if (key == null)
        {
            return null;
        }

        // SE lookups go to m_SEs. Every other kind, meaning any BGM layer, reads m_BGMs.
        if (kind == SOUND_KIND.MAX_BGM_NUM)
        {
            if (!m_SEs.ContainsKey(key))
            {
                return null;
            }

            return m_SEs[key];
        }
        else
        {
            if (!m_BGMs.ContainsKey(key))
            {
                return null;
            }

            return m_BGMs[key];
        }
    }

    /// <summary>
    /// Plaies the sound.
    /// </summary>
    /// <returns>
    /// The sound.
    /// </returns>
    /// <param name='key'>
    /// Key.
    /// </param>
    /// <param name='kind'>
    /// Kind.
    /// </param>
    private int PlaySound(string key, SOUND_KIND kind, float fadeTime = 1f)
    {
        // A key that is already playing anywhere in the pool is refused rather than restarted.
        // Each later failure also returns ERROR_HANDLE.
        if (CheckPlay(key))
        {
            return SoundManager.ERROR_HANDLE;
        }

        SoundObject work = GetWork();
        if (work == null)
        {
            return SoundManager.ERROR_HANDLE;
        }

        SoundSetting searchSetting = GetSoundSetting(key, kind);
        if (searchSetting == null)
        {
            return SoundManager.ERROR_HANDLE;
        }

        if (searchSetting.Clip == null)
        {
            return SoundManager.ERROR_HANDLE;
        }

        GameObject obj = GetAudioSource(kind);
        if (obj == null)
        {
            return SoundManager.ERROR_HANDLE;
        }

        if (!work.Init(obj))
        {
            return SoundManager.ERROR_HANDLE;
        }

        // The final true sits where PlaySE passes its loop flag.
        if (!work.Play(kind, key, searchSetting.Clip, fadeTime, searchSetting.Volume, true))
        {
            return SoundManager.ERROR_HANDLE;
        }
        else
        {
            return work.GetHandle();
        }
    }


    /// <summary>
    /// Plaies the BGM.
    /// </summary>
    /// <returns><c>true</c>, if BGM was played, <c>false</c> otherwise.</returns>
    /// <param name="str">String.</param>
    /// <param name="fadeTime">Fade time.</param>
    /// <param name="kind">Kind.</param>
    public int PlayBGM(string str, float fadeTime = 1f, SOUND_KIND kind = SOUND_KIND.BGM_00)
    {
	    if(!SaveData.SystemSaveData.BGEnabled)
		{
			return SoundManager.ERROR_HANDLE;
		}
		
		// The name is remembered even if playback then fails.
		m_LastBGMName[(int)kind] = str;
        return PlaySound(str, kind, fadeTime);
    }

    /// <summary>
    /// Accepts the key hash stored in UniqueNumber and cross-fades on layer BGM_00.
    /// </summary>
    public bool FadeBGM(int uniqueNumber, float fadeTime = 1f)
    {
	    string BGM_Key = GetBGMKey(uniqueNumber);
	    return FadeBGM(BGM_Key, fadeTime, SOUND_KIND.BGM_00);
    }

    /// <summary>
    /// Fades the BGM.
    /// 
    /// Stop the current sound by fading out, and start another sound at the same time.
    /// 
    /// </summary>
    /// <returns><c>true</c>, if BGM was faded, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    /// <param name="fadeTime">Fade time.</param>
    /// <param name="kind">Kind.</param>
    public bool FadeBGM(string key, float fadeTime = 1f, SOUND_KIND kind = SOUND_KIND.BGM_00)
    {
        if( !SaveData.SystemSaveData.BGEnabled)
		{
			return false;
		}

		// As in PlayBGM, the name is remembered before any check can reject it.
		m_LastBGMName[(int)kind] = key;

        if (CheckPlay(key))
        {
            return false;
        }

        SoundSetting searchSetting = GetSoundSetting(key, kind);
        if (searchSetting == null)
        {
            return false;
        }

        if (searchSetting.Clip == null)
        {
            return false;
        }

        // The first worker already on this layer cross-fades to the new clip. Only when none is
        // found is a fresh playback started.
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i].IsSoundKind(kind))
            {
                return m_Object[i].Fade2BGM(key, searchSetting.Clip, fadeTime, searchSetting.Volume, kind);
            }
        }

        return PlayBGM(key, fadeTime, kind) != SoundManager.ERROR_HANDLE;
    }

    public bool StopBGM(string key = "", float fadeTime = 1f, SOUND_KIND kind = SOUND_KIND.BGM_00)
    {
		// An empty key stops the remembered BGM of the layer and clears the memory, so a later
		// PauseAll resume skips it.
		if(key == string.Empty)
		{
			key = m_LastBGMName[(int)kind];
			m_LastBGMName[(int)kind] = string.Empty;
		}
		
        if (!CheckPlay(key))
        {
            return false;
        }

        SoundSetting searchSetting = GetSoundSetting(key, kind);
        if (searchSetting == null)
        {
            return false;
        }

        if (searchSetting.Clip == null)
        {
            return false;
        }

        // Only the first worker matching both the layer and the name is stopped.
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i].IsSoundKind(kind) && m_Object[i].IsSoundName(key))
            {
                return m_Object[i].Stop(kind, fadeTime);
            }
        }

        return false;
    }

    public bool PauseBGM(string key = "", bool pause = false, SOUND_KIND kind = SOUND_KIND.BGM_00)
    {
	    if( !SaveData.SystemSaveData.BGEnabled)
		{
			return false;
		}
		
        // Unlike StopBGM, an empty key has no fallback to the remembered name.
        if (!CheckPlay(key))
        {
            return false;
        }

        SoundSetting searchSetting = GetSoundSetting(key, kind);
        if (searchSetting == null)
        {
            return false;
        }

        if (searchSetting.Clip == null)
        {
            return false;
        }

        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i].IsSoundKind(kind) && m_Object[i].IsSoundName(key))
            {
                m_Object[i].Pause(pause);
                return true;
            }
        }

        return false;
    }

    public int PlaySE(string key, float volume = -1f, float fadeTime = 0f, bool loop = false)
    {
	    // Mute SE if disabled in settings
	    if( !SaveData.SystemSaveData.SEEnabled)
		{
			// Every SE failure returns 0, not ERROR_HANDLE.
			return 0;
		}

        SoundSetting searchSetting = GetSoundSetting(key, SOUND_KIND.MAX_BGM_NUM);
        if (searchSetting == null)
        {
            return 0;
        }
        
        if (searchSetting.Clip == null)
        {
            return 0;
        }

        SoundObject work = GetWork();
        if (work == null)
        {
            return 0;
        }

        if (!work.Init(m_SESource))
        {
            return 0;
        }

        // A negative volume (the default) applies the loaded setting's volume.
        if (!work.Play(SOUND_KIND.MAX_BGM_NUM, key, searchSetting.Clip, fadeTime, volume < 0f ? searchSetting.Volume : volume, loop))
        {
            return 0;
        }
        else
        {
            return work.GetHandle();
        }
    }

    /// <summary>
    /// Linear search of the pool by handle. It returns null when no worker has that handle.
    /// </summary>
    private SoundObject GetSoundObject(int handle)
    {
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i] == null)
            {
                continue;
            }

            if (m_Object[i].GetHandle() == handle)
            {
                return m_Object[i];
            }
        }

        return null;
    }

    public bool StopSE(int handle, float fade = 0f)
    {
        SoundObject obj = GetSoundObject(handle);
        if (obj == null)
        {
            return false;
        }
        else
        {

            obj.Stop(SOUND_KIND.MAX_BGM_NUM, fade);
            // Reports success once the handle is found, whatever Stop returns.
            return true;
        }
    }

    public bool SetVolume(int handle, float volume)
    {
        SoundObject obj = GetSoundObject(handle);
        if (obj == null)
        {
            return false;
        }
        else
        {
            obj.SetVolume( volume );
            return true;
        }
    }
	
    /// <summary>
    /// Gets the original Volume value of the named sound.
    /// This function ensures that our clips are played in its original defined ranges.
    /// </summary>
    public float GetVolume(int handle)
    {
        SoundObject obj = GetSoundObject(handle);
        if (obj == null)
        {
            // An unknown handle reads as silent.
            return 0.0f;
        }
        else
        {
            return obj.GetVolume();
        }
    }
	
    /// <summary>
    /// Sets the pitch.
    /// 
    /// </summary>
    /// <returns>
    /// The pitch.
    /// </returns>
    /// <param name='handle'>
    /// Handle.
    /// </param>
    /// <param name='pitch'>
    /// Pitch.
    /// </param>
    public bool SetPitch(int handle, float pitch)
    {
        SoundObject obj = GetSoundObject(handle);
        if (obj == null)
        {
            return false;
        }
        else
        {
            obj.SetPitch( pitch );
            return true;
        }		
    }

    public bool SetPitch(string str, float pitch)
    {
        SoundObject obj = null;
        bool result = false;

        for (int i = 0; i < m_Object.Length; i++)
        {
            obj = m_Object[i];
            if (obj == null)
            {
                continue;
            }

            if (obj.IsSoundName(str))
            {
                // SetPitch is evaluated before the OR, so every matching worker is re-pitched even
                // after one succeeds.
                result = obj.SetPitch(pitch) || result;
            }
        }            

        // True when some sound of that name was re-pitched.
        return result;
    }
	
    /// <summary>
    /// Pauses the SE.
    /// 
    /// </summary>
    /// <returns><c>true</c>, if SE was paused, <c>false</c> otherwise.</returns>
    /// <param name="handle">Handle.</param>
    /// <param name="pause">Pause.</param>
    public bool PauseSE( int handle, bool pause)
    {
        SoundObject obj = GetSoundObject(handle);
        if (obj == null)
        {
            return false;
        }
        else
        {
            obj.Pause(pause );
            return true;
        }
    }
	
    /// <summary>
    /// Stops Sound effect by name / identification
    /// </summary>
    /// <returns>void</returns>
    /// <param name="str">Identifier</param>
    /// <param name="fade">Fade amount to be used in stopping the sound</param>
    public void StopSE(string str, float fade = 0f)
    {
        SoundObject obj = null;
        for (int i = 0; i < m_Object.Length; i++)
        {
            obj = m_Object[i];
            if (obj == null)
            {
                continue;
            }

            // Every worker with this name is stopped, not only the first.
            if (obj.IsSoundName(str))
            {
                obj.Stop(SOUND_KIND.MAX_BGM_NUM, fade );
            }
        }
    }
    
	
	/// <summary>
	/// Pause/resume all sounds currently playing
	/// </summary>
	/// <param name="pause">Weather to pause or resume all the currently playing sounds</param>
	public void PauseAll( bool pause )
	{
		// Resume by fading each remembered BGM back in at once on its own layer; pause by stopping
		// them. An empty name fails the lookup and is skipped.
		if( !pause )
		{
			for (int i = 0; i < m_LastBGMName.Length; i++)
			{
				FadeBGM(m_LastBGMName[i], 0f, (SOUND_KIND)i);
			}
		}
		else
		{
			for (int i = 0; i < m_LastBGMName.Length; i++)
			{
				StopBGM (m_LastBGMName[i], 0f, (SOUND_KIND)i);
			}
		}
	}

    public void StopAll()
    {
        // Remembered names become empty strings, so a later PauseAll resume finds nothing to
        // restart.
        m_LastBGMName = Enumerable.Repeat(string.Empty, (int)SOUND_KIND.MAX_BGM_NUM).ToArray();

        for (int i = 0; i < m_Object.Length; i++)
        {
            m_Object[i].Release();
        }
    }

    /// <summary>
    /// Passes the kind and fade time to every pool slot.
    /// </summary>
    public void Stop(SOUND_KIND kind, float fadeTime)
    {
        for (int i = 0; i < m_Object.Length; i++)
        {
            m_Object[i].Stop(kind, fadeTime);
        }
    }

    public bool CheckPlay( string str )
    {
        // The time reported by the worker is ignored here.
        float time = 0f;
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i].IsPlayCheck(str, ref time))
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckPlay(string str, ref float time)
    {
        float localTime = 0f;
        // Starts above any expected time. Only reported times below 1000 can win.
        float nearTime = 1000f;

        bool result = false;
        for (int i = 0; i < m_Object.Length; i++)
        {
            // Keeps the smallest reported time. Workers reporting 3.0 and 1.5 give time 1.5, and
            // with no match time is left unchanged.
            if (m_Object[i].IsPlayCheck(str, ref localTime) && localTime < nearTime)
            {
                nearTime = localTime;
                time = nearTime;
                result = true;
            }
        }

        return result;
    }
	
	/// <summary>
	/// 
	/// </summary>
	/// <returns><c>true</c>, if BGM was loaded, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	/// <param name="file">Filename.</param>
	public bool LoadBGM(string key, string path, float volume = 1f)
	{
		return Load(key, "BGM/" + path, ref m_BGMs, volume);
	}


    public bool LoadBGM(string key)
    {
        return Load(key, "BGM/" + key, ref m_BGMs);
    }

    /// <summary>
    /// Loadses the se.
    /// </summary>
    public bool LoadSE(string key)
    {
        return Load(key, "SE/" + key, ref m_SEs);
    }

	public bool LoadSE(string key, string path, float volume = 1f)
	{
        return Load(key, "SE/" + path, ref m_SEs, volume);
	}

    private bool Load(string key, string path, ref Dictionary<string, SoundSetting> buff, float volume = 1f)
    {
        AudioClip clip = null;

        // Paths nest under "Sound/". For example, LoadBGM("title") loads "Sound/BGM/title". A
        // missing clip returns false and adds nothing.
        clip = (AudioClip)Resources.Load("Sound/" + path, typeof(AudioClip));
        if (clip == null)
        {
            return false;
        }

        SoundSetting setting = new SoundSetting();
        setting.Clip = clip;
        setting.Volume = volume;
		// A null key throws here, before anything is added.
		setting.UniqueNumber = key.GetHashCode();

        // Dictionary.Add throws on a duplicate key, so the same key cannot be loaded twice, even
        // after Release.
        buff.Add(key, setting);

        clip = null;
        return true;
    }

    //! レイヤーサウンドの解放
    /*!
      @param[in]	str	キー（IDや名前）
      @retval	true	成功
      @retval	false	失敗
        */
    public bool ReleaseBGM(string str)
    {
        // Stops the key on layer BGM_00 with no fade.
        StopBGM(str, 0f);
        return Release(str, ref m_BGMs);
    }

    public bool ReleaseSE( string str)
    {
        StopSE(str);
        return Release(str, ref m_SEs);
    }

    private bool Release(string str, ref Dictionary<string, SoundSetting> buff)
    {
        if (!buff.ContainsKey(str))
        {
            return false;
        }
        
        // The entry stays but loses its clip, so later plays of this key fail their clip check.
        buff[str].Clip = null;
        return true;
    }
}
