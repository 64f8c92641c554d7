using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the SoundManager under J11: sound effect handles, the pitch limits and the BGM
/// cross-fade over time.
/// </summary>
public class SoundRuleTests : SceneTest
{
	static readonly FieldInfo SourceField = typeof(SoundObject).GetField("m_AudioSource", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>The audio source that plays under this handle, or null.</summary>
	static AudioSource Source(int handle)
	{
		return App.Sound.m_Object.Where(o => o.GetHandle() == handle).Select(o => (AudioSource)SourceField.GetValue(o)).SingleOrDefault();
	}

	/// <summary>The one music heard as "clip volume", or null.</summary>
	static string Music()
	{
		AudioSource a = App.Sound.m_Object.Where(o => o.IsSoundKind(SoundManager.SOUND_KIND.BGM_00)).Select(o => (AudioSource)SourceField.GetValue(o)).SingleOrDefault();
		return a == null ? null : a.clip.name + " " + a.volume.ToString("0.0");
	}

	[Fact]
	public void EffectHandlesReachTheirOwnSoundUntilItStopsOrEnds()
	{
		SoundManager sound = App.Sound;
		int ok = sound.PlaySE("OK"), fold = sound.PlaySE("PATARI");
		Assert.NotEqual(0, ok);
		Assert.NotEqual(ok, fold);
		Assert.Equal(0, sound.PlaySE("NO_SUCH_SOUND"));

		Assert.True(sound.SetPitch(fold, 1.5f));
		sound.SetPitch(0, 2f);
		sound.StopSE(0);
		Assert.Equal(1.5f, Source(fold).pitch);
		Assert.Equal(1f, Source(ok).pitch);
		Assert.True(sound.StopSE(ok));
		Assert.Null(Source(ok));
		Assert.False(sound.SetPitch(ok, 2f));
		Assert.False(sound.StopSE(ok));

		Commands.Wait(Source(fold).clip.length + 0.1f);
		Assert.Null(Source(fold));
		Assert.False(sound.SetPitch(fold, 2f));
	}

	[Theory]
	[InlineData(2.5f, 2.5f)]
	[InlineData(5f, 3f)]
	[InlineData(-4f, -3f)]
	public void PitchStaysWithinThree(float asked, float pitch)
	{
		int h = App.Sound.PlaySE("PATARI");
		Assert.True(App.Sound.SetPitch(h, asked));
		Assert.Equal(pitch, Source(h).pitch);
	}

	/// <summary>
	/// The music fades down over the fade time, the next fades up over the same time in the same
	/// layer; the music playing is not restarted, a fade of 0 swaps at once, and StopBGM() stops
	/// the last one asked for.
	/// </summary>
	[Fact]
	public void MusicCrossFadesOverItsTime()
	{
		SoundManager sound = App.Sound;
		sound.StopAll();
		Assert.NotEqual(SoundManager.ERROR_HANDLE, sound.PlayBGM("GAME1", 0f));
		Assert.False(sound.FadeBGM("GAME1", 2f));
		Assert.True(sound.FadeBGM("GAME2", 2f));
		Commands.Wait(1f);
		Assert.Equal("GAME1 0.5", Music());
		Commands.Wait(2f);
		Assert.Equal("GAME2 0.5", Music());
		Commands.Wait(1.1f);
		Assert.Equal("GAME2 1.0", Music());

		Assert.True(sound.FadeBGM("GAME3", 0f));
		Assert.Equal("GAME3 1.0", Music());
		Assert.True(sound.StopBGM());
		Commands.Wait(1.1f);
		Assert.Null(Music());

		// A cross-fade asked of an idle slot plays the music fresh on that layer.
		SoundObject idle = sound.m_Object.First(o => o.IsReady());
		Assert.True(idle.Fade2BGM("GAME1", (AudioClip)Resources.Load("Sound/BGM/GAME1", typeof(AudioClip)), 1f, 1f, SoundManager.SOUND_KIND.BGM_01));
		Commands.Wait(1.1f);
		Assert.True(idle.IsSoundKind(SoundManager.SOUND_KIND.BGM_01) && idle.IsSoundName("GAME1"));
	}

	/// <summary>
	/// Pausing all stops the music of every layer and resuming brings each back on its own layer;
	/// a paused effect holds and, resumed, plays out its time once.
	/// </summary>
	[Fact]
	public void PauseHoldsEachLayerAndEffectUntilResumed()
	{
		SoundManager sound = App.Sound;
		sound.StopAll();
		sound.PlayBGM("GAME1", 0f);
		sound.PlayBGM("GAME2", 0f, SoundManager.SOUND_KIND.BGM_01);
		sound.PauseAll(true);
		Assert.False(sound.CheckPlay("GAME1") || sound.CheckPlay("GAME2"));
		sound.PauseAll(false);
		Assert.Contains(sound.m_Object, o => o.IsSoundKind(SoundManager.SOUND_KIND.BGM_00) && o.IsSoundName("GAME1"));
		Assert.Contains(sound.m_Object, o => o.IsSoundKind(SoundManager.SOUND_KIND.BGM_01) && o.IsSoundName("GAME2"));

		int ok = sound.PlaySE("OK");
		float length = Source(ok).clip.length;
		Assert.True(sound.PauseSE(ok, true));
		Commands.Wait(length + 0.1f);
		Assert.NotNull(Source(ok));
		Assert.True(sound.PauseSE(ok, false));
		Assert.False(Source(ok).isPlaying);
		Commands.Wait(length + 0.1f);
		Assert.Null(Source(ok));
	}
}
