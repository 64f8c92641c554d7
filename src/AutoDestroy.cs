/*
 * Destroys its own GameObject a set number of seconds after it starts, three by default, using a
 * Start coroutine that waits before destroying.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour {
	[SerializeField]
	private float m_Duration = 3.0f;
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <remarks>
	/// 開始からDuration後に破棄
	/// </remarks>
	private IEnumerator Start ()
	{
		yield return new WaitForSeconds (m_Duration);
		Destroy (gameObject);
	}
	
}
