using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The UI behind App.UI: the popups, the full-screen fade, the message texts and the share
/// addresses.
/// </summary>
public class UIManager : Singleton<UIManager>
{
	public UIPauseMenu PauseMenu;
	public UIDialog Dialog;
	public UISNS SNSMenu;
	public UIGooglePlus GooglePlus;
	public UIRobby Robby;
	public UIResult Result;
	/// <summary>
	/// Full-screen black sprite of the fade, on its own object; hidden while fully clear.
	/// </summary>
	public UISprite FadeSprite;

	private enum FADE
	{
		OUT,
		IN,
	}

	private class FadeRequest
	{
		public FADE Kind;
		public float Time;
		public Action Callback;
	}

	private FadeRequest m_Fade = null;
	private List<FadeRequest> m_FadeQueue = new List<FadeRequest>();
	private float m_FadeElapsed = 0f;
	private float m_FadeFrom = 0f;
	private float m_Alpha = 0f;
	private bool m_FadedIn = true;

	private Dictionary<string, string> m_Messages = null;

	protected override void Init()
	{
		base.Init();
		SetAlpha(0f);
	}

	/// <summary>
	/// Darkens the screen over time seconds, then calls back; the screen stays black until a fade-in.
	/// </summary>
	public void FadeOut(Action callback = null, float time = 1.0f)
	{
		RequestFade(FADE.OUT, callback, time);
	}

	/// <summary>
	/// Clears the screen over time seconds, then calls back.
	/// </summary>
	public void FadeIn(Action callback = null, float time = 1.0f)
	{
		RequestFade(FADE.IN, callback, time);
	}

	/// <summary>
	/// True while a fade-out runs or waits to run.
	/// </summary>
	public bool CheckFadeOut()
	{
		if (m_Fade != null && m_Fade.Kind == FADE.OUT)
		{
			return true;
		}
		return m_FadeQueue.Exists(r => r.Kind == FADE.OUT);
	}

	/// <summary>
	/// True once a fade-in has ended (or at the start) while no fade runs.
	/// </summary>
	public bool CheckFadeIn()
	{
		return m_Fade == null && m_FadeQueue.Count == 0 && m_FadedIn;
	}

	/// <summary>
	/// A request like the running fade joins it (its callback runs at the same end); any other
	/// waits until the fades before it have ended.
	/// </summary>
	private void RequestFade(FADE kind, Action callback, float time)
	{
		if (m_Fade != null && m_Fade.Kind == kind && m_FadeQueue.Count == 0)
		{
			m_Fade.Callback += callback;
			return;
		}

		FadeRequest request = new FadeRequest();
		request.Kind = kind;
		request.Time = time;
		request.Callback = callback;

		if (m_Fade != null)
		{
			m_FadeQueue.Add(request);
			return;
		}
		BeginFade(request);
	}

	private void BeginFade(FadeRequest request)
	{
		m_Fade = request;
		m_FadeElapsed = 0f;
		m_FadeFrom = m_Alpha;
		m_FadedIn = false;
	}

	private void Update()
	{
		if (m_Fade == null)
		{
			return;
		}

		m_FadeElapsed += Time.deltaTime;
		float rate = m_Fade.Time > 0f ? Mathf.Clamp01(m_FadeElapsed / m_Fade.Time) : 1f;
		SetAlpha(Mathf.Lerp(m_FadeFrom, m_Fade.Kind == FADE.OUT ? 1f : 0f, rate));
		if (rate < 1f)
		{
			return;
		}

		// The next waiting fade starts before the callback, so a fade the callback asks for joins
		// or follows it.
		FadeRequest done = m_Fade;
		m_Fade = null;
		m_FadedIn = (done.Kind == FADE.IN);
		if (m_FadeQueue.Count > 0)
		{
			FadeRequest next = m_FadeQueue[0];
			m_FadeQueue.RemoveAt(0);
			BeginFade(next);
		}
		if (done.Callback != null)
		{
			done.Callback();
		}
	}

	private void SetAlpha(float alpha)
	{
		m_Alpha = alpha;
		if (FadeSprite == null)
		{
			return;
		}
		FadeSprite.alpha = alpha;
		if (FadeSprite.gameObject != gameObject)
		{
			FadeSprite.gameObject.SetActive(alpha > 0f);
		}
	}

	public string GetGameMessage(Message.Game_msg id)
	{
		return GetGameMessage(id.ToString());
	}

	public string GetCommonMessage(Message.Common_msg id)
	{
		return GetGameMessage(id.ToString());
	}

	/// <summary>
	/// The text of a key in Resources/MessageList; empty for an unknown key.
	/// </summary>
	public string GetGameMessage(string key)
	{
		if (m_Messages == null)
		{
			m_Messages = new Dictionary<string, string>();
			MessageList list = Resources.Load("MessageList") as MessageList;
			if (list != null)
			{
				foreach (MessageList.InnerClass inner in list.Param)
				{
					m_Messages[inner.Key] = inner.Text;
				}
			}
		}

		string text;
		if (key == null || !m_Messages.TryGetValue(key, out text))
		{
			Common.LogWarning("No message: " + key);
			return string.Empty;
		}
		return text;
	}

	public void PostTwitter(string text)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text ?? string.Empty));
	}

	public void PostLine(string text)
	{
		Application.OpenURL("line://msg/text/" + Uri.EscapeDataString(text ?? string.Empty));
	}

	public void PostWhatsApp(string text)
	{
		Application.OpenURL("whatsapp://send?text=" + Uri.EscapeDataString(text ?? string.Empty));
	}
}
