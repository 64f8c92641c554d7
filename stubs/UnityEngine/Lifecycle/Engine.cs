// Stand-in for the Unity engine (UnityEngine): the engine core - registry of live objects, the
// frame loop, messages found by name through reflection, coroutines and deferred destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The engine's state and frame loop; the player drives it through EngineHost.</summary>
	internal static class Engine
	{
		/// <summary>The lifecycle messages of one script type (null where the type has none).</summary>
		internal sealed class MessageSet
		{
			internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
		}

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<Component> s_Ticking = new List<Component>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly Dictionary<Type, MessageSet> s_Messages = new Dictionary<Type, MessageSet>();
		private static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
		private static bool s_Dirty;
		private static bool s_InEndOfFrame;

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Register(Component c)
		{
			s_Components.Add(c);
			if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			else if (c is Animation || c is AudioSource) s_Ticking.Add(c);
		}

		internal static MessageSet Messages(Type type)
		{
			MessageSet m;
			if (s_Messages.TryGetValue(type, out m)) return m;
			Func<string, MethodInfo> find = name =>
			{
				MethodInfo mi = FindMethod(type, name, false);
				return mi != null && mi.GetParameters().Length == 0 ? mi : null;
			};
			m = new MessageSet
			{
				Awake = find("Awake"), OnEnable = find("OnEnable"), Start = find("Start"), Update = find("Update"),
				LateUpdate = find("LateUpdate"), OnGUI = find("OnGUI"), OnDisable = find("OnDisable"), OnDestroy = find("OnDestroy"),
			};
			return s_Messages[type] = m;
		}

		/// <summary>The most derived instance method of that name (any access) with at most one parameter, preferring one whose parameter count fits.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (withArg ? 1 : 0)) { found = m; break; }
					if (n <= 1 && found == null) found = m;
				}
			}
			return s_Methods[key] = found;
		}

		/// <summary>Invokes a message; an exception is logged, as Unity does, and play goes on.</summary>
		internal static object Call(object target, MethodInfo m, params object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args != null && args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException) { Debug.LogException(e); }
			return null;
		}

		/// <summary>Calls the named method on one component; false when it has none.</summary>
		internal static bool Send(Component c, string name, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), name, value != null);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object arg = value;
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			Call(c, m, ps.Length == 1 ? new[] { arg } : null);
			return true;
		}

		private static bool Ready(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy;
		}

		/// <summary>One frame: input, time, Start of new scripts, Update, coroutines, engine components, LateUpdate, OnGUI, end of frame, destruction.</summary>
		internal static void RunFrame(float seconds)
		{
			Input.BeginFrame();
			Time.Advance(seconds);
			bool started;
			do
			{
				started = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || !Ready(mb)) continue;
					mb.m_Started = started = true;
					IEnumerator routine = Call(mb, Messages(mb.GetType()).Start) as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine);
				}
			} while (started);
			// No FixedUpdate runs in this frame loop, and the message set has none, unlike Unity,
			// which calls FixedUpdate zero or more times per frame before Update.
			CallAll(s => s.Update);
			ResumeCoroutines(false);
			foreach (Component c in s_Ticking.ToArray())
				if (!c.m_Destroyed && c.IsOn && c.gameObject.activeInHierarchy) c.EngineUpdate();
			CallAll(s => s.LateUpdate);
			GUI.BeginPass();
			// OnGUI is called once per frame here, whereas Unity calls it several times per frame,
			// once for each GUI event such as layout and repaint.
			CallAll(s => s.OnGUI);
			s_InEndOfFrame = true;
			ResumeCoroutines(true);
			s_InEndOfFrame = false;
			ProcessDestroys();
		}

		private static void CallAll(Func<MessageSet, MethodInfo> pick)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				MethodInfo m = pick(Messages(mb.GetType()));
				if (m != null && mb.m_Started && Ready(mb)) Call(mb, m);
			}
		}

		/// <summary>Sends a message to every script (only those on active objects when activeOnly).</summary>
		internal static void Broadcast(string name, object value, bool activeOnly)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && (!activeOnly || mb.gameObject.activeInHierarchy)) Send(mb, name, value);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines) if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
		}

		private static void Step(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more)
			{
				c.m_Done = true;
				foreach (Coroutine w in s_Coroutines.ToArray())
					if (!w.m_Done && ReferenceEquals(w.m_Wait, c)) Step(w);
				return;
			}
			object y = c.m_Routine.Current;
			c.m_Frame = Time.frameCount;
			c.m_InEndOfFrame = s_InEndOfFrame;
			c.m_Wait = y;
			if (y is WaitForSeconds) c.m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds - 1e-6;
			else if (y is IEnumerator) c.m_Wait = StartCoroutine(c.m_Owner, (IEnumerator)y);
		}

		private static bool CanResume(Coroutine c, bool endOfFrame)
		{
			object y = c.m_Wait;
			if (y is WaitForEndOfFrame) return endOfFrame && (!c.m_InEndOfFrame || Time.frameCount > c.m_Frame);
			if (endOfFrame) return false;
			if (y is Coroutine) return ((Coroutine)y).m_Done;
			if (Time.frameCount <= c.m_Frame) return false;
			if (y is WaitForSeconds) return Time.s_Time >= c.m_Until;
			if (y is WWW) return ((WWW)y).isDone;
			return true;
		}

		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy) c.m_Done = true;
				else if (CanResume(c, endOfFrame)) Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj)
		{
			if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
		}

		private static void ProcessDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (!s_Dirty) return;
			s_Dirty = false;
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Components.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(o => o.m_Destroyed);
			s_Ticking.RemoveAll(o => o.m_Destroyed);
		}

		/// <summary>OnDisable (when active), OnDestroy, then gone: a GameObject with its children, or one component.</summary>
		private static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			s_Dirty = true;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) go.DeactivateTree();
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				DestroyTree(go);
				return;
			}
			Component c = (Component)o;
			// Destroying a Transform does nothing here and logs nothing, whereas Unity logs an
			// error for it; a transform goes only with its GameObject.
			if (c is Transform) return;
			if (c.gameObject.activeInHierarchy) c.OnDeactivated();
			DestroyComponent(c);
			c.gameObject.m_Components.Remove(c);
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
			go.m_Destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_Awoken) Call(mb, Messages(mb.GetType()).OnDestroy);
			if (mb != null) StopCoroutines(mb);
			c.m_Destroyed = true;
		}

		/// <summary>OnApplicationQuit everywhere, then every object destroyed and the engine statics reset.</summary>
		internal static void Quit()
		{
			Broadcast("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			PlayerPrefs.Unload();
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_Objects.Clear();
			s_Components.Clear();
			s_Behaviours.Clear();
			s_Ticking.Clear();
			s_Dirty = false;
			Time.Reset();
			Input.Reset();
			GUI.BeginPass();
			Resources.Unload();
		}
	}
}
