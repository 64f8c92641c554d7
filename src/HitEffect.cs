using UnityEngine;
using System.Collections;

/// <summary>
/// Removes its own game object after DestroyTime seconds, so an effect prefab cleans itself up.
/// </summary>
public class HitEffect : MonoBehaviour
{
	// ====================================== // 

	public float DestroyTime;

	// ====================================== // 

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start ()
	{
		// Started by name, so the coroutine can also be stopped by that name.
		StartCoroutine( "OutCheck" );
	}
	
	// ===================================== // 

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update ()
	{
	}

	// ===================================== // 

	/// <summary>
	/// Outs the check.
	/// </summary>
	/// <returns>The check.</returns>
	private IEnumerator OutCheck ()
	{
		//-------
		yield return new WaitForSeconds ( DestroyTime );
		
		//-------
		Object.Destroy ( gameObject );
	}
}
