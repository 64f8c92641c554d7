// Stand-in for the NGUI library: the tweeners (a factor run from 0 to 1 over duration, linear, once).
using UnityEngine;

/// <summary>
/// Base of the NGUI tweens: while enabled, tweenFactor runs toward the end of the play direction
/// by Time.deltaTime / duration each frame, then the tweener disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	private float m_Factor;
	private bool m_Forward = true;

	public float tweenFactor { get { return m_Factor; } set { m_Factor = Mathf.Clamp01(value); } }

	public void Play()
	{
		Play(true);
	}

	/// <summary>Plays toward 1 (forward) or toward 0.</summary>
	public void Play(bool forward)
	{
		m_Forward = forward;
		enabled = true;
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		m_Factor = Mathf.Clamp01(m_Factor + (m_Forward ? step : -step));
		OnUpdate(m_Factor);
		if (m_Factor == (m_Forward ? 1f : 0f))
		{
			enabled = false;
		}
	}

	/// <summary>Applies the tween at factor (0..1).</summary>
	protected abstract void OnUpdate(float factor);
}

/// <summary>
/// Tweens the alpha of the widget on the same object (a fade-in unless set otherwise).
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}

/// <summary>
/// Tweens the local scale.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}
