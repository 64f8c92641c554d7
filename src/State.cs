using UnityEngine;

/// <summary>
/// One state of a StateManager: a component on the owner's object that is enabled only while it is
/// the current state, so the engine runs its Update and OnGUI only then.
/// </summary>
public class State<T> : MonoBehaviour where T : MonoBehaviour
{
	private T m_Owner;

	/// <summary>
	/// The component whose states these are; set when the state is added.
	/// </summary>
	public T Owner
	{
		get { return m_Owner; }
		set { m_Owner = value; }
	}

	/// <summary>
	/// Called when the state becomes current, after it is enabled.
	/// </summary>
	public virtual void OnEnter() {}

	/// <summary>
	/// Called when another state takes over, before this one is disabled.
	/// </summary>
	public virtual void OnExit() {}
}
