// Stand-in for the Unity engine (UnityEngine): the attributes the scripts carry and SendMessageOptions.
using System;

namespace UnityEngine
{
	/// <summary>Serializes a private field (Instantiate copies it).</summary>
	public sealed class SerializeField : Attribute { }

	/// <summary>Editor-only marker; no effect here.</summary>
	public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>Editor menu placement; no effect here.</summary>
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	/// <summary>AddComponent first adds the required component when the object lacks it.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	/// <summary>Whether SendMessage logs an error when no component has the method.</summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
