// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns,
// with Instantiate (whole-hierarchy clone) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Base of engine objects: a name, an instance id, and Unity's null check (a destroyed object equals null).</summary>
	public class Object
	{
		private static int s_NextId = 1;
		private int m_Id = s_NextId++;
		internal string m_Name = "";
		internal bool m_Destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		public int GetInstanceID() { return m_Id; }
		public override int GetHashCode() { return m_Id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		/// <summary>Destroys the object at the end of the frame (a GameObject with its children and components).</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject || obj is Component) Engine.QueueDestroy(obj);
			else obj.m_Destroyed = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }

		/// <summary>A copy of a non-scene object (asset): serialized fields for ScriptableObjects, a member copy otherwise.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.SetFreshId();
			return copy;
		}
		private void SetFreshId() { m_Id = s_NextId++; }
	}

	/// <summary>Clones as Unity's Instantiate does: the whole hierarchy, serialized fields copied, references into it remapped.</summary>
	internal static class Cloner
	{
		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				Object copy = original.CloneAsset();
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(go, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component src = pair.Key as Component;
				if (src == null || src is Transform) continue;
				Component dst = (Component)pair.Value;
				if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
				if (src is MonoBehaviour) CopyFields(src, dst, map, 0);
				else dst.CopyFrom(src);
			}
			root.m_Name = go.name + "(Clone)";
			Transform t = root.transform;
			t.m_LocalPosition = placed ? position : go.transform.position;
			t.m_LocalRotation = placed ? rotation : go.transform.rotation;
			if (root.activeInHierarchy) root.ActivateTree();
			return map[original];
		}

		private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children) CopyTree(child.gameObject, dt, map);
			return dst;
		}

		/// <summary>Unity's serialized fields of a type: public or [SerializeField], not [NonSerialized], of a serializable type.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (IsSerializable(f.FieldType, 0)) list.Add(f);
				}
			}
			return s_Fields[type] = list.ToArray();
		}

		private static bool IsSerializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (depth == 0 && t.IsArray && t.GetArrayRank() == 1) return IsSerializable(t.GetElementType(), 1);
			if (depth == 0 && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], 1);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			// Other engine types count here only when they are structs, whereas Unity also
			// serializes some engine classes that are not Objects, such as AnimationCurve and
			// Gradient.
			if (t.Namespace == "UnityEngine") return t.IsValueType;
			return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null class field stays null in the copy, whereas Unity's serializer keeps no null
			// for a plain serializable class and gives the clone a new instance of it.
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map != null && map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsValueType || t == typeof(string)) return v;
			if (t.IsArray)
			{
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (v is IList)
			{
				IList list = (IList)v, copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(CopyValue(e, map, depth));
				return copy;
			}
			if (depth > 7) return null;
			object obj = RuntimeHelpers.GetUninitializedObject(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) ctor.Invoke(obj, null);
			CopyFields(v, obj, map, depth + 1);
			return obj;
		}
	}

	/// <summary>Data asset base; CreateInstance makes one in code, Resources.Load reads one from JSON.</summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// Only the constructor runs here, whereas Unity's CreateInstance also sends the new object
		/// its Awake and OnEnable messages.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }

		internal override Object CloneAsset()
		{
			ScriptableObject copy = CreateInstance(GetType());
			Cloner.CopyFields(this, copy, null, 0);
			return copy;
		}
	}
}
