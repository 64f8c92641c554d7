/*
 * Moves a tutorial finger sprite in a loop along a list of points, and compares given numbers
 * against a parallel list. Callers fill both lists with AddPosition. Play then shows the object at
 * the first point, and Update moves it one segment every 0.3 seconds. Clear empties the lists and
 * hides the object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアル用指
/// </summary>
public class TutorialFinger : MonoBehaviour {
	/// <summary>
	/// 指スプライト
	/// </summary>
	private exSprite m_Sprite;
	
	/// <summary>
	/// 現在のパスインデックス
	/// </summary>
	private int m_Index = 0;
	
	/// <summary>
	/// 移動フラグ
	/// </summary>
	private bool m_IsMoving = false;
	
	/// <summary>
	/// 移動点間時間
	/// </summary>
	private float m_Time = 0.0F;
	
	/// <summary>
	/// 移動点間最大時間
	/// </summary>
	private float m_TimeMax = 0.3F;
	
	/// <summary>
	/// 移動位置リスト
	/// </summary>
	private List<Vector3> m_PosList = new List<Vector3>();
	
	/// <summary>
	/// 組み合わせロックリスト
	/// </summary>
	private List<int> m_LockList = new List<int>();
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start ()
	{
		m_Sprite = GetComponent<exSprite>();
	}

	/// <summary>
	/// クリア処理
	/// </summary>
	public void Clear ()
	{
		m_Index = 0;
		m_IsMoving = false;
		m_PosList.Clear();
		m_LockList.Clear();
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 組み合わせロック解除
	/// </summary>
	/// <returns><c>true</c>, if lock was checked, <c>false</c> otherwise.</returns>
	/// <param name="count">Count.</param>
	/// <param name="number">Number.</param>
	public bool CheckLock (int count, int number)
	{
		// count indexes the numbers in the order they were added; a count outside the list throws
		// ArgumentOutOfRangeException.
		if (m_LockList[count] != number)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 移動位置追加
	/// </summary>
	/// <param name="pos">Position.</param>
	public void AddPosition (Vector3 pos, int number)
	{
		m_PosList.Add (pos);
		m_LockList.Add (number);
	}
	
	/// <summary>
	/// 移動開始
	/// </summary>
	public bool Play ()
	{
		if (m_PosList.Count <= 0)
		{
			return false;
		}
		
		gameObject.SetActive (true);
		
		m_Index = 0;
		m_IsMoving = true;
		transform.position = m_PosList[0];
		return true;
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	private void Apply ()
	{
		m_Time = Mathf.Clamp (m_Time + Time.deltaTime, 0.0F, m_TimeMax);
		
		// The end index is capped at the last point, so with a single point the finger holds
		// still.
		transform.position = Vector3.Lerp (m_PosList[m_Index], m_PosList[Mathf.Min (m_Index+1, m_PosList.Count-1)], m_Time/m_TimeMax);
		
		if (m_Time >= m_TimeMax)
		{
			m_Time = 0.0F;
			m_Index ++;
			// With three points the finger goes from 0 to 1, then 1 to 2, then jumps back to 0, so
			// the last point never starts a segment.
			if (m_Index >= m_PosList.Count-1)
			{
				m_Index = 0;
			}
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update ()
	{
		if (m_IsMoving)
		{
			Apply();	
		}
	
	}
}
