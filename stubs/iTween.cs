// Stand-in for the iTween library: value, move, scale and rotate tweens driven by a hash of arguments.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A tween is this component on the tweened object. Its Update advances it by Time.deltaTime (so it
/// halts at timeScale 0 and while the object is inactive), applies the eased value, calls onupdate,
/// and at the end calls oncomplete once (never for loop/pingPong) and destroys itself. Keys are read
/// case-insensitively. A move, scale or rotate tween replaces a running one of its kind on the object.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	/// <summary>Easing curves; easeOutExpo is the default.</summary>
	public enum EaseType { linear, easeOutExpo, easeInBack, easeOutBack }

	private string m_Kind;
	private Hashtable m_Args;
	private float m_Time;
	private float m_Elapsed;
	private EaseType m_Ease;
	private LoopType m_Loop;
	private bool m_Local;
	private bool m_Reverse;
	private bool m_Started;
	private bool m_Done;
	private object m_From;
	private object m_To;
	private object m_Last;

	/// <summary>Pairs of key and value into a hash.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>Tweens from/to (float, Color or Vector3), handing each value to onupdate.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	/// <summary>Moves to position (or x/y/z), in the world unless islocal.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	/// <summary>Scales (local scale) to scale (or x/y/z).</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	/// <summary>Turns to the Euler angles rotation (or x/y/z), in the world unless islocal.</summary>
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }

	/// <summary>Stops every tween on target (no oncomplete).</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish();
		}
	}

	/// <summary>iTween's warm-up of an object for its first tween; nothing to prepare here.</summary>
	public static void Init(GameObject target)
	{
	}

	private static void Launch(GameObject target, Hashtable args, string kind)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			clean[((string)e.Key).ToLowerInvariant()] = e.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_Args = clean;
	}

	private void Finish()
	{
		m_Done = true;
		Destroy(this);
	}

	/// <summary>Reads the settings and the start pose; replaces a running tween of the same kind.</summary>
	void Start()
	{
		if (m_Done)
		{
			return;
		}
		m_Time = m_Args.ContainsKey("time") ? Convert.ToSingle(m_Args["time"]) : 1f;
		object ease = m_Args["easetype"];
		m_Ease = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease) : ease != null ? (EaseType)ease : EaseType.easeOutExpo;
		m_Loop = m_Args.ContainsKey("looptype") ? (LoopType)m_Args["looptype"] : LoopType.none;
		m_Local = m_Args.ContainsKey("islocal") ? (bool)m_Args["islocal"] : false;
		if (m_Kind == "value")
		{
			m_From = m_Args["from"];
			m_To = m_Args["to"];
			return;
		}
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.m_Kind == m_Kind && other.m_Started && !other.m_Done)
			{
				other.Finish();
			}
		}
		Vector3 from = m_Kind == "scale" ? transform.localScale
			: m_Kind == "move" ? (m_Local ? transform.localPosition : transform.position)
			: (m_Local ? transform.localRotation : transform.rotation).eulerAngles;
		object to = m_Args[m_Kind == "move" ? "position" : m_Kind == "scale" ? "scale" : "rotation"];
		Vector3 end = to != null ? (Vector3)to : from;
		if (m_Args.ContainsKey("x")) end.x = Convert.ToSingle(m_Args["x"]);
		if (m_Args.ContainsKey("y")) end.y = Convert.ToSingle(m_Args["y"]);
		if (m_Args.ContainsKey("z")) end.z = Convert.ToSingle(m_Args["z"]);
		m_From = from;
		m_To = end;
		m_Started = true;
	}

	void Update()
	{
		if (m_Done)
		{
			return;
		}
		m_Elapsed += Time.deltaTime;
		if (m_Loop != LoopType.none && m_Time > 0f && m_Elapsed >= m_Time)
		{
			m_Elapsed %= m_Time;
			m_Reverse = m_Loop == LoopType.pingPong ? !m_Reverse : false;
		}
		float r = m_Time > 0f ? Mathf.Min(m_Elapsed / m_Time, 1f) : 1f;
		Apply(Ease(m_Reverse ? 1f - r : r));
		if (r >= 1f && m_Loop == LoopType.none)
		{
			Finish();
			Call("oncomplete", m_Last);
		}
	}

	/// <summary>Sets the value at eased progress e (may overshoot 0..1) and calls onupdate.</summary>
	private void Apply(float e)
	{
		if (m_Kind == "value")
		{
			if (m_From is Color)
			{
				Color a = (Color)m_From, b = (Color)m_To;
				m_Last = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
			}
			else if (m_From is Vector3)
			{
				m_Last = (Vector3)m_From + ((Vector3)m_To - (Vector3)m_From) * e;
			}
			else
			{
				float a = Convert.ToSingle(m_From);
				m_Last = a + (Convert.ToSingle(m_To) - a) * e;
			}
			Call("onupdate", m_Last);
			return;
		}
		Vector3 v = (Vector3)m_From + ((Vector3)m_To - (Vector3)m_From) * e;
		if (m_Kind == "scale") transform.localScale = v;
		else if (m_Kind == "move" && m_Local) transform.localPosition = v;
		else if (m_Kind == "move") transform.position = v;
		else if (m_Local) transform.localRotation = Quaternion.Euler(v);
		else transform.rotation = Quaternion.Euler(v);
		Call("onupdate", null);
	}

	/// <summary>Calls the callback under key: a delegate (with value when it takes one) or a message name.</summary>
	private void Call(string key, object value)
	{
		object callback = m_Args[key];
		if (callback is Action)
		{
			((Action)callback)();
		}
		else if (callback is Delegate)
		{
			((Delegate)callback).DynamicInvoke(value);
		}
		else if (callback is string)
		{
			SendMessage((string)callback, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Eased progress for linear progress t in 0..1.</summary>
	private float Ease(float t)
	{
		const float s = 1.70158f;
		switch (m_Ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
