using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the states of one owner by id and switches between them; only the current state is
/// enabled.
/// </summary>
public class StateManager<TState, TOwner> where TOwner : MonoBehaviour
{
	private Dictionary<TState, State<TOwner>> m_States = new Dictionary<TState, State<TOwner>>();
	private State<TOwner> m_Current = null;
	private TState m_CurrentStateNo;

	/// <summary>
	/// Id of the current state (the default value until the first Change).
	/// </summary>
	public TState CurrentStateNo
	{
		get { return m_CurrentStateNo; }
	}

	/// <summary>
	/// Adds a state of the given State&lt;TOwner&gt; type as a disabled component on the owner's object.
	/// </summary>
	public void AddState(TState id, System.Type stateType, TOwner owner)
	{
		State<TOwner> state = owner.gameObject.AddComponent(stateType) as State<TOwner>;
		state.Owner = owner;
		state.enabled = false;
		m_States[id] = state;
	}

	/// <summary>
	/// Leaves the current state (OnExit, disabled) and enters the state of the id (enabled, OnEnter).
	/// An id never added changes nothing. OnEnter may itself change the state again.
	/// </summary>
	public void Change(TState id)
	{
		State<TOwner> next;
		if (!m_States.TryGetValue(id, out next))
		{
			return;
		}

		if (m_Current != null)
		{
			m_Current.OnExit();
			m_Current.enabled = false;
		}

		m_Current = next;
		m_CurrentStateNo = id;
		next.enabled = true;
		next.OnEnter();
	}
}
