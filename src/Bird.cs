/*
 * Keeps this object a fixed height above the player on every frame, and shows the saved total
 * score of one tower type as a percentage of 5000.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
    [SerializeField] PieceManager.TYPE TowerType;
    [SerializeField] float DeltaYPoisionToPlayer = 100f;

    exSpriteFont m_TextScore;
    Transform m_CacheTrans;
    Transform m_CachePlayerTrans;

	void Start () {
        m_CacheTrans = this.transform;
        m_CachePlayerTrans = Singleton<Player>.I.transform;
        m_TextScore = m_CacheTrans.FindChild("Text").GetComponent<exSpriteFont>();
	}

	void Update () {
        int TotalScore = 0;
        if (TowerType == PieceManager.TYPE.TRIANGLE) TotalScore = CustomSaveData.save_field.triangleTotalScore;
        if (TowerType == PieceManager.TYPE.SQUARE) TotalScore = CustomSaveData.save_field.squareTotalScore;
        if (TowerType == PieceManager.TYPE.HEXAGON) TotalScore = CustomSaveData.save_field.hexagonTotalScore;
        // The score is clamped to 0..5000 before it is scaled, so 2500 shows 50% and 7000 shows
        // 100%.
        m_TextScore.text = (Mathf.Clamp(TotalScore, 0, 5000) / 5000f * 100f).ToString("0") + "%";

        Vector3 lookat = m_CacheTrans.position;
        lookat.y = m_CachePlayerTrans.position.y + DeltaYPoisionToPlayer;
        m_CacheTrans.position = lookat;
	}
}
