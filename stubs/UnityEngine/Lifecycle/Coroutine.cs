// Stand-in for the Unity engine (UnityEngine): coroutine handles and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of the objects a coroutine yields to wait.</summary>
	public class YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal object m_Wait;
		internal int m_Frame;
		internal bool m_InEndOfFrame;
		internal double m_Until;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }
	}

	/// <summary>Waits the given seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>Waits until the end of the frame, after OnGUI.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
