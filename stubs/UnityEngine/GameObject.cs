// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components with an
// active flag, a layer and a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A scene object: components, activation, layer, messages.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		/// <summary>Set on blank prefabs loaded from Resources: never in the scene, never active.</summary>
		internal bool m_IsAsset;
		private readonly Transform m_Transform;

		public int layer;

		public GameObject(string name) : this(name, false) { }

		/// <summary>A registered object; an asset one stays out of the scene.</summary>
		internal GameObject(string name, bool asset)
		{
			m_Name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (!asset) Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || !m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsAsset) Engine.Register(c);
		}

		/// <summary>Activates or deactivates; Awake/OnEnable or OnDisable run on the objects whose activeInHierarchy changes.</summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) ActivateTree();
			else if (was && !now) DeactivateTree();
		}

		internal void ActivateTree()
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!activeInHierarchy) return;
				if (!c.m_Destroyed) c.OnActivated();
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (child.gameObject.activeInHierarchy) child.gameObject.ActivateTree();
		}

		internal void DeactivateTree()
		{
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed) c.OnDeactivated();
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf) child.gameObject.DeactivateTree();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds a component (and those its [RequireComponent] asks for); on an active object Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) c.OnActivated();
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_Components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(list, includeInactive, false);
			return list.ToArray();
		}
		private void Collect<T>(List<T> list, bool includeInactive, bool first)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
			{
				if (c is T) { list.Add((T)(object)c); if (first) return; }
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				child.gameObject.Collect(list, includeInactive, first);
				if (first && list.Count > 0) return;
			}
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>Calls the named method (any access, base classes too) on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed && Engine.Send(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}
}
