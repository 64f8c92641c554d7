using UnityEngine;

/// <summary>
/// Wraps one pooled AudioSource instance and drives its fade/play/pause state machine from
/// Update(); Release() returns it to READY so it can be reused.
/// </summary>
public class SoundObject {
	// 音の状態
	public enum STATE {
		READY = 0,	// サウンドの準備状態

		FADE_IN,	// フェードイン中
		PLAY,		// 再生中
		FADE_OUT,	// フェードアウト中
		PAUSE,		// ポーズ中
		FADE2_OUT,	// フェードアウト中(次のBGMのフェードイン用)

		NUM
	}

	private SoundManager.SOUND_KIND m_SoundKind;		// サウンドタイプ

	private GameObject m_Object = null;					// サウンドオブジェクト
	private AudioSource m_AudioSource = null;			// オーディオソース

	/// <summary>
	/// Only READY means idle; every query below (IsReady, IsSoundName, Stop, SetVolume) treats
	/// READY as "nothing playing".
	/// </summary>
	private STATE m_State = STATE.READY;				// サウンドの状態
	private STATE m_PrevState = STATE.READY;			// 前回のサウンドの状態(ポーズ時に使用)

	private float m_Volume = 0.0f;						// ボリューム
	private float m_VolumeMax = 0.0f;					// 最大ボリューム
	private float m_Pitch = 1.0f;						// BGMのピッチ制御

	private float m_FadeTimeMax = 0.0f;					// フェード最大時間
	private float m_FadeTime = 0.0f;					// フェード時間

	private bool m_OneShotFlag = false;					// SE用フラグ
	private float m_PlayTime = 0.0f;					// 再生時間
	private float m_TimeLength = 0.0f;					// 再生可能時間

	// フェードアウトまたはフェードアウト2用に使用
	private AudioClip m_Fade2Clip = null;				// 次の音声クリップ
	private float m_Fade2Volume = 0.0f;					// 次の音声クリップの音量
	/// <summary>
	/// Holds the sound name used by IsSoundName and IsPlayCheck; during FADE2_OUT it already holds
	/// the name of the incoming clip.
	/// </summary>
	private string m_Key = string.Empty;				// 検索用文字

	// コンストラクタ
	public SoundObject()
	{
		Clear();
	}

	// クリア
	public void Clear()
	{
		m_SoundKind = SoundManager.SOUND_KIND.NUM;
		m_Object = null;
		m_AudioSource = null;
		m_State = STATE.READY;
		m_PrevState = STATE.READY;
		m_Volume = 0.0f;
		m_VolumeMax = 0.0f;
		m_Pitch = 1.0f;
		m_FadeTime = 0.0f;
		m_FadeTimeMax = 0.0f;
		m_OneShotFlag = false;
		m_PlayTime = 0.0f;
		m_TimeLength = 0.0f;
		m_Fade2Clip = null;
		m_Fade2Volume = 0.0f;
		m_Key = string.Empty;
	}

	// 初期化
	public bool Init(GameObject obj)
	{
		// Init only runs on an idle object, so a playing instance is never replaced without
		// Release first.
		if (m_State != STATE.READY)	{
			return false;
		}

		// 引数のサウンド再生オブジェ
		if (obj == null) {
			return false;
		}

		// プレハブからインスタンス生成
		m_Object = (GameObject)Object.Instantiate(obj);

		if (m_Object == null) {
			return false;
		}

		// AudioSourceを取得
		m_AudioSource = m_Object.GetComponent<AudioSource>();

		if (m_AudioSource == null) {
			return false;
		}

		return true;
	}

	// 解放
	public void Release()
	{
		if (m_AudioSource != null)
		{
			m_AudioSource.Stop();
			m_AudioSource = null;
		}

		// ゲームオブジェクト破棄
		if (m_Object != null)
		{
			UnityEngine.Object.Destroy( m_Object );

			m_Object = null;
		}

		// クリア
		Clear();
	}

	// 音の識別IDを取得
	// @return	int	識別ID
	public int GetHandle()
	{
		if(m_Object == null)	{
			// Callers must treat 0 as "no handle"; any live object returns its Unity instance ID
			// instead.
			return 0;		// 0はエラー
		}
		// GameObjectにインスタンスIDが付いているはず
		return m_Object.GetInstanceID();
	}

	// ポーズ
	// @param	flg	true: ポーズ中, false: ポーズ解除
	public void Pause( bool flg )
	{
		// ポーズ中にする
		if( flg ) {
			// サウンド再生中でなければ、何もしない
			if( IsReady() ) {
				return;
			}

			// ポーズ中でなければ
			if( m_State != STATE.PAUSE ) {
				// Recorded once, also for a one-shot whose source never reports playing, so a second
				// Pause(true) does not overwrite the saved state with PAUSE.
				m_PrevState = m_State;		// 今の状態を取っておく(あとで再開に使用する)
				m_AudioSource.Pause();
			}

			// 状態を「ポーズ中」にする
			SetState( STATE.PAUSE );
		} else {
			// ポーズ中でなければ、何もしない
			if( m_State != STATE.PAUSE ) {
				return;
			}

			// ポーズが解除されていなければ
			if( !m_AudioSource.isPlaying ) {
				// Resumes and restores the pre-pause state, so a fade that was paused continues
				// from where it stopped. A one-shot is not replayed: its time runs on from the pause.
				if( !m_OneShotFlag ) {
					m_AudioSource.Play();
				}

				// ポーズ前の状態に戻す
				SetState( m_PrevState );

				m_PrevState = STATE.READY;		// 前回のサウンド状態をクリア
			}
		}
	}

	// サウンドが準備状態(未再生)かを調べる
	public bool IsReady()
	{
		return ( m_State == STATE.READY ) ? true : false;
	}

	// 指定のサウンド種類かどうかを調べる
	// @param	kind	サウンド種類
	public bool IsSoundKind( SoundManager.SOUND_KIND kind )
	{
		return( m_SoundKind == kind ) ? true : false;
	}

	// 指定のサウンド名かどうかを調べる
	// @param	str		設定したサウンド名
	public bool IsSoundName( string str )
	{
		if( IsReady() ) {
			return false;
		}
		if( m_Key != str ) {
			return false;
		}

		return true;
	}

	// サウンド再生中か調べる
	public bool IsPlayCheck( string str, ref float time )
	{
		if( IsReady() ) {
			return false;
		}

		// 再生中のサウンドか
		if( m_Key == str ) {
			time = GetPlayTime();
			return true;
		}

		// フェード用に格納していたサウンドか
		if( m_Fade2Clip != null && m_Key == str ) {
			time = GetPlayTime();
			return true;
		}

		return false;
	}

	public float GetPlayTime()
	{
		return m_PlayTime;
	}

	// サウンド再生
	// @param	kind		サウンド種類
	// @param	key			検索用文字を格納する用
	// @param	clip		再生するサウンドクリップ
	// @param	fadeTime	フェードインする時間
	// @param	volume		音量値
	// @param	loop		ループ再生をするか
	public bool Play( SoundManager.SOUND_KIND kind,
					  string key, AudioClip clip, float fadeTime, float volume, bool loop )
	{
		m_SoundKind = kind;
		// The fade length is stored twice: m_FadeTime counts down each frame and m_FadeTimeMax is
		// the divisor for the volume ratio.
		m_FadeTime = fadeTime;
		m_FadeTimeMax = m_FadeTime;
		m_VolumeMax = volume;
		m_Volume = m_VolumeMax;
		m_Key = key;

		// 再生の設定
		m_AudioSource.clip = clip;
		m_AudioSource.volume = m_Volume;
		m_AudioSource.pitch = m_Pitch;
		m_AudioSource.loop = loop;

		SetState( STATE.PLAY );

		// フェードインを行う
		if( m_FadeTime > 0.0f ) {
			// Setting volume to zero before Play avoids a frame at full volume before ExecFadeIn
			// first raises it.
			m_AudioSource.volume = 0;
			SetState( STATE.FADE_IN );
		}

		// BGM、またはSEを再生
		if( kind == SoundManager.SOUND_KIND.MAX_BGM_NUM && !loop ) {
			// One-shot playback is timed by hand: m_PlayTime is compared against the clip length
			// in CheckSound, because PlayOneShot does not set isPlaying for the clip.
			m_OneShotFlag = true;
			m_PlayTime = 0.0f;
			m_TimeLength = clip.length;

			m_AudioSource.PlayOneShot( clip, m_Volume );
		} else {
			m_AudioSource.Play();
		}

		return true;
	}

	// サウンド停止
	public bool Stop( SoundManager.SOUND_KIND kind, float fadeTime )
	{
		// 音鳴らしてない
		if( IsReady() ) {
			return false;
		}

		// サウンド種類
		if( !IsSoundKind( kind ) ) {
			return false;
		}

		// フェードアウトしないで、直接停止
		if( fadeTime <= 0 ) {
			// A zero or negative fade stops immediately and returns this object to READY.
			Release();
			return true;
		}

		m_FadeTime = fadeTime;
		m_FadeTimeMax = m_FadeTime;
		// The fade-out starts from the current volume, which may be mid-fade-in, so the volume
		// does not jump up first.
		m_VolumeMax = m_Volume;
		SetState( STATE.FADE_OUT );

		return true;
	}

	// 音量値を取得
	public float GetVolume()
	{
		return m_AudioSource.volume;
	}

	// 音量値を設定する
	public bool SetVolume( float volume )
	{
		// 音鳴らしてない
		if( IsReady() ) {
			return false;
		}

		m_VolumeMax = volume;
		m_Volume = volume;

		// オーディオソースに適応
		m_AudioSource.volume = m_Volume;

		return true;
	}

	// 音の高さを設定する
	public bool SetPitch( float pitch )
	{
		// 音鳴らしてない
		if( IsReady() ) {
			return false;
		}
		// The pitch is clamped to the range -3..3 before being applied.
		if( pitch > 3.0f ) {
			pitch = 3.0f;

			if (Property.debugLog) {
				UnityEngine.Debug.LogWarning("SetPitch pitch Error!!!" + pitch);
			}
		}

		if( pitch < -3.0f ) {
			pitch = -3.0f;

			if (Property.debugLog) {
				UnityEngine.Debug.LogWarning("SetPitch pitch Error!!!" + pitch);
			}
		}

		m_Pitch = pitch;

		// オーディオソースに適応
		m_AudioSource.pitch = m_Pitch;

		return true;
	}

	// BGM 差し替え
	public bool Fade2BGM( string str, AudioClip clip, float fadeTime, float volume, SoundManager.SOUND_KIND kind )
	{
		SoundManager soundManager = App.Sound;

		// フェードアウトしないで差し替え
		if( fadeTime <= 0.0f ) {
			Release();
			Init( soundManager.GetAudioSource( kind ) );
			Play( kind, str, clip, fadeTime, volume, true );

			return true;
		}

		// 何も鳴っていない、または違う種類の音が鳴っている
		if( IsReady() || IsSoundKind( kind ) == false ) {
			Release();
			Init( soundManager.GetAudioSource( kind ) );
			Play( kind, str, clip, fadeTime, volume, true );

			return true;
		}

		// The old clip fades down from its current volume over the fade time; ExecFade2Out then
		// replays m_Fade2Clip with the same fade time as a fade-in up to the new volume.
		m_FadeTime = fadeTime;
		m_FadeTimeMax = m_FadeTime;
		m_VolumeMax = m_Volume;
		m_Fade2Volume = volume;
		m_Fade2Clip = clip;
		m_Key = str;

		SetState( STATE.FADE2_OUT );

		return true;
	}

	// 更新
	public void Update()
	{
		switch( m_State ) {
		case STATE.FADE_IN:
			ExecFadeIn();
			break;
		case STATE.PLAY:
			ExecPlay();
			break;
		case STATE.FADE_OUT:
			ExecFadeOut();
			break;
		case STATE.FADE2_OUT:
			ExecFade2Out();
			break;
		}
	}

	// サウンド再生チェック
	private bool CheckSound()
	{
		// Returns true after Release, so callers must stop touching the source for this frame.
		if( m_OneShotFlag ) {
			if( m_PlayTime >= m_TimeLength ) {
				Release();
				return true;
			}
		} else {
			if( m_AudioSource.loop == false &&
				m_AudioSource.isPlaying == false )
			{
				Release();
				return true;
			}
		}

		return false;
	}

	// フェードイン
	private void ExecFadeIn()
	{
		if( CheckSound() ) {
			return;
		}

		// フェードイン
		m_FadeTime -= Time.deltaTime;

		if ( m_FadeTime < 0.0f ) {
			m_FadeTime = 0.0f;
		}

		// Example: with max 2s and 0.5s left, the volume is (2-0.5)/2 = 75% of m_VolumeMax.
		float work = ( m_FadeTimeMax - m_FadeTime ) / m_FadeTimeMax;
		m_Volume = m_VolumeMax * work;

		m_AudioSource.volume = m_Volume;

		// フェードイン終了
		if( m_FadeTime <= 0.0f ) {
			SetState( STATE.PLAY );
		}
	}

	// 再生
	private void ExecPlay()
	{
		if( m_OneShotFlag ) {
			m_PlayTime += Time.deltaTime;

			if( m_PlayTime >= m_TimeLength ) {
				m_PlayTime = m_TimeLength;
			}
		}

		if( CheckSound() ) {
			return;
		}
	}

	// フェードアウト
	private void ExecFadeOut()
	{
		if( CheckSound() ) {
			return;
		}

		// フェードアウト
		m_FadeTime -= Time.deltaTime;

		if ( m_FadeTime < 0.0f ) {
			m_FadeTime = 0.0f;
		}

		// Example: with max 2s and 0.5s left, the volume is 0.5/2 = 25% of m_VolumeMax.
		float work = m_FadeTime / m_FadeTimeMax;
		m_Volume = m_VolumeMax * work;

		m_AudioSource.volume = m_Volume;

		// フェードアウト終了
		if( m_FadeTime <= 0.0f ) {
			Release();
		}
	}

	// フェードアウト2
	private void ExecFade2Out()
	{
		if( CheckSound() ) {
			return;
		}

		// フェードアウト
		m_FadeTime -= Time.deltaTime;

		if( m_FadeTime < 0.0f ) {
			m_FadeTime = 0.0f;
		}

		float work = m_FadeTime / m_FadeTimeMax;
		m_Volume = m_VolumeMax * work;

		m_AudioSource.volume = m_Volume;

		// フェードアウト終了
		if( m_FadeTime <= 0.0f ) {
			// Reuses the same AudioSource; Play sets a fade-in because m_FadeTimeMax is greater
			// than 0 here.
			if( !Play( m_SoundKind, m_Key, m_Fade2Clip, m_FadeTimeMax, m_Fade2Volume, true ) ) {
				Release();
			}
		}
	}

	// 状態設定
	private void SetState( STATE state )
	{
		m_State = state;
	}

	public void SetKind()
	{

	}
}
