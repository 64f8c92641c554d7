using UnityEngine;

public class StageArrow : MonoBehaviour {
	[SerializeField]
	private float DeltaYPoisionToPlayer = 100;

	private Transform m_CacheTrans;
	private Transform m_CachePlayerTrans;
	// Use this for initialization
	void Start () {
		m_CacheTrans = transform;
		m_CachePlayerTrans = Player.I.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the arrow a fixed distance above the player but never below y = 0.
		var pos = m_CacheTrans.position;
		pos.y = m_CachePlayerTrans.position.y + DeltaYPoisionToPlayer;
		pos.y = Mathf.Max(0, pos.y);
		m_CacheTrans.position = pos;
	}
}
