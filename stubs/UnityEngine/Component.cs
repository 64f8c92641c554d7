// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour, the
// scripts' base classes, with coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Something attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : m_Name; }
		internal override void SetName(string value) { m_GameObject.name = value; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		/// <summary>Text this component shows on screen (UILabel, exSpriteFont, TextMesh override it).</summary>
		internal virtual string ScreenText { get { return null; } }
		/// <summary>True for a visible shape (sprites, textures, renderers).</summary>
		internal virtual bool IsScreenShape { get { return false; } }
		/// <summary>False while the component is switched off (Behaviour, Renderer, Collider).</summary>
		internal virtual bool IsOn { get { return true; } }

		/// <summary>The object became active in the hierarchy (or the component was added to an active one).</summary>
		internal virtual void OnActivated() { }
		internal virtual void OnDeactivated() { }
		/// <summary>Copies the engine state of src into this clone made by Instantiate.</summary>
		internal virtual void CopyFrom(Component src) { }
		/// <summary>Per-frame advance of engine components (animation, audio), after Update.</summary>
		internal virtual void EngineUpdate() { }
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		/// <summary>Switching runs OnEnable/OnDisable when the object is active.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				OnEnabledChanged();
			}
		}
		internal override bool IsOn { get { return m_Enabled; } }
		internal virtual void OnEnabledChanged() { }
	}

	/// <summary>Base of the game's scripts: messages (Awake, Start, Update ...) found by name, and coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		internal override void OnActivated()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Engine.Call(this, Engine.Messages(GetType()).Awake);
				if (m_Destroyed || !gameObject.activeInHierarchy) return;
			}
			if (m_Enabled) Engine.Call(this, Engine.Messages(GetType()).OnEnable);
		}

		internal override void OnDeactivated()
		{
			if (m_Awoken && m_Enabled) Engine.Call(this, Engine.Messages(GetType()).OnDisable);
			Engine.StopCoroutines(this);
		}

		internal override void OnEnabledChanged()
		{
			if (!m_Awoken || m_Destroyed || !gameObject.activeInHierarchy) return;
			Engine.Call(this, m_Enabled ? Engine.Messages(GetType()).OnEnable : Engine.Messages(GetType()).OnDisable);
		}

		/// <summary>Runs the routine up to its first yield, then once per frame as it asks; null when the object is inactive.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
		}
	}
}
