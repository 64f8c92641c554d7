/*
 * Spawns effect prefabs by name at a given position. Start loads every GameObject under the
 * Resources path Effect/ into a dictionary keyed by prefab name. Create instantiates the matching
 * prefab, parents it under EffectRoot when that is set, and records it so that Clear can later
 * destroy all recorded instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : Singleton<EffectManager>
{
	private Dictionary<string, GameObject> m_PrefabList = new Dictionary<string, GameObject>();
	//---------------
	private List<GameObject> m_EffectList = new List<GameObject>();

	public Transform EffectRoot;

	/// <summary>
	/// Create the specified effectname and pos.
	/// </summary>
	/// <param name="effectname">Effectname.</param>
	/// <param name="pos">Position.</param>
	public bool Create ( string effectName , Vector3 pos )
	{
		//-------
		if ( !m_PrefabList.ContainsKey ( effectName ) ){
			// Unknown names return false without instantiating anything, and so does any request
			// made before Start has filled the dictionary.
			return false;
		}
		//-------
		pos.z = -100f;
		//-------
		GameObject effect = Instantiate ( m_PrefabList[ effectName ] , pos , Quaternion.identity ) as GameObject;
		if ( effect == null ){
			return false;
		}
		//-------
		if ( EffectRoot != null ){
			effect.transform.parent = EffectRoot;
		}
		//-------
		m_EffectList.Add ( effect );
		//-------
		return true;
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear ()
	{
		GameObject effect = null;
		//-------
		for ( int i = 0; i < m_EffectList.Count; i++ ){
			//-------
			effect = m_EffectList[i];
			// Entries already destroyed elsewhere compare equal to null under Unity's object
			// equality and are skipped; the list is emptied afterwards either way.
			if ( effect != null ){
				//-------
				Object.Destroy ( effect );
				effect = null;
			}
		}
		//-------
		m_EffectList.Clear ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		//-------
		 GameObject[] prefabs = Resources.LoadAll<GameObject> ( "Effect/" );
		//-------
		for ( int i = 0; i < prefabs.Length; i++ ){
			// Dictionary.Add throws on a duplicate key, so prefab names under Effect/ must be
			// unique.
			m_PrefabList.Add ( prefabs[i].name , prefabs[i] );
		}
	}
}
