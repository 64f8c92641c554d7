/*
 * Drives the scene through frames and checks what moves: the stage select's wood and star change
 * within 0.3 s, a drag shows the clash effect, and near the end of a run the warning frame and
 * time gauge respond. The second test builds its own objects and checks that spin, tint, alpha, UV
 * scroll and AutoDestroy act after the lobby's start wakes the game's world.
 */
using UnityEngine;
using Xunit;

/// <summary>J19: the effects and gauges of the stage select and of a run, and the effect parts nothing in the scene starts.</summary>
public class EffectTests : SceneTest
{
	[Fact]
	public void RunShowsClashEffectGaugesAndWarningFrameAndStageSelectMoves()
	{
		ToStageSelect();
		Transform world = SceneBuilder.Core.WoodObject.transform.parent;
		Quaternion wood = world.FindChild("Wood").localRotation;
		Color star = world.FindChild("Star").GetComponent<exSprite>().color;
		Commands.Wait(0.3f);
		Assert.NotEqual(wood, world.FindChild("Wood").localRotation);
		Assert.NotEqual(star, world.FindChild("Star").GetComponent<exSprite>().color);

		StartRun("Triangle");
		DragPieces(10, 12, 15, 21, 20);
		// The clash effect is on screen right after the drag and is gone within a second.
		Assert.Contains(Screen(), l => l.StartsWith("shape ClashEffect_00_blue(Clone)"));
		Commands.Wait(1f);
		Assert.DoesNotContain(Screen(), l => l.StartsWith("shape ClashEffect"));
		Assert.DoesNotContain(Screen(), l => l.StartsWith("shape WarningTop"));

		// After 48 more seconds the gauge reads 8, which is under ten, so the warning frame shows.
		Commands.Wait(48f);
		Assert.Equal("8", TextOf("TimeGauge3Text"));
		Assert.Contains(Screen(), l => l.StartsWith("shape WarningTop"));
		float used = SceneBuilder.Core.LimitTimeFix - SceneBuilder.Core.LimitTime;
		// The gauge's texture offset x is half the fraction of time used; for example, 30 of 60
		// seconds used gives 0.25, compared to 2 decimals.
		Assert.Equal(used / SceneBuilder.Core.LimitTimeFix * 0.5f, SceneBuilder.Core.TimeGauge.renderer.material.GetTextureOffset("_MainTex").x, 2);
	}

	[Fact]
	public void SpinTintFlashUVScrollAndAutoDestroy()
	{
		// The clouds' scroll starts with the game's world, once the lobby's start wakes it.
		Press("Robby/ButtonStart");
		Commands.Wait(2f);
		GameObject spin = new GameObject("Spin");
		spin.AddComponent<EffectAction>();
		GameObject flash = new GameObject("Flash");
		flash.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Transparent"));
		exSprite sprite = flash.AddComponent<exSprite>();
		exSprite faded = new GameObject("Faded").AddComponent<exSprite>();
		faded.gameObject.AddComponent<SpriteAnimAlpha>().Alpha = 0.3f;
		bool flashed = false;
		// The additive shader is swapped in at once; 1.2 s later the callback has run and the
		// sprite is white under Unlit/Transparent again.
		Singleton<iTweenEx2DHelper>.I.TintSprite(sprite, 0.4f, () => flashed = true);
		Assert.Equal(Singleton<iTweenEx2DHelper>.I.m_AdditiveShader, sprite.renderer.material.shader);
		GameObject timed = new GameObject("Timed");
		timed.AddComponent<AutoDestroy>();
		Singleton<UVScroll>.I.Scroll(0.25f);

		Commands.Wait(1.2f);
		Assert.Equal(180f, spin.transform.localRotation.eulerAngles.y, 1);
		Assert.True(flashed);
		Assert.Equal(Color.white, sprite.color);
		Assert.Equal(0.3f, faded.color.a);
		Assert.Equal("Unlit/Transparent", sprite.renderer.material.shader.name);
		Assert.Equal(0.25f, Singleton<UVScroll>.I.renderer.materials[0].GetTextureOffset("_MainTex").x, 3);
		// Unity's overloaded == makes a destroyed object equal null, so this checks AutoDestroy is
		// still alive at 1.2 s and gone by 3.2 s.
		Assert.True(timed != null);
		Commands.Wait(2f);
		Assert.True(timed == null);
	}
}
