using UnityEngine;

/// <summary>
/// Spins the object about its y axis to 900 degrees over one second at constant speed, starting
/// once when the object starts.
/// </summary>
public class EffectAction : MonoBehaviour
{
	// ====================================== // 

	// ====================================== // 

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		//---------------------
		iTween.RotateTo ( gameObject , iTween.Hash( "y" , 900f , "time" , 1f , "easeType" , iTween.EaseType.linear ) );
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update ()
	{
	}
}
