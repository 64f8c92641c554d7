/*
 * Shows one tower's progress from its saved total score. The score, clamped to m_MaxPataCount,
 * sets the fraction of path entries drawn with the cleared sprite. The energy cores follow the
 * clear flag. When the score is full and the player stands on the last step, the player throws the
 * core; the clear flag is then saved and an achievement unlocked. After that triangle and square
 * drop the player to the root, while hexagon starts the ending. FadeIn and FadeOut change the
 * alpha of all child sprites, either at once or through iTween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class TowerSteps : MonoBehaviour {


    [SerializeField]
    private exAtlas m_SpriteAtlas;

    [SerializeField]
    private string m_ClearedSpriteName;

    [SerializeField]
    private PieceManager.TYPE TowerType;

    /// <summary>
    /// Filled in Awake, which runs before any Start, so fade calls made from other Start methods
    /// already see these sprites.
    /// </summary>
    private exSprite[] m_Sprites;

    [SerializeField]
    private GameObject m_EnegyCore;

    [SerializeField]
    private GameObject m_EnegyCoreTop;

	[SerializeField]
	private List<Transform> m_PathList = new List<Transform>();
	
	/// <summary>
	/// The score that counts as full progress; scores above it are clamped.
	/// </summary>
	[SerializeField]
	private int m_MaxPataCount = 1000;

	public int MaxPataCount
	{
		get {
			return m_MaxPataCount;
		}
	}

	/// <summary>
	/// Returns a new array on each call.
	/// </summary>
	public Transform[] PathArray
	{
		get {
			return m_PathList.ToArray();
		}
	}

    public GameObject EnegyCore
    {
        get
        {
            return m_EnegyCore;
        }
    }

    public GameObject EnegyCoreTop
    {
        get
        {
            return m_EnegyCoreTop;
        }
    }

	// Use this for initialization
	void Awake () {
        m_Sprites = GetComponentsInChildren<exSprite>();
	}

    /// <summary>
    /// Progress is redrawn every time the tower is enabled.
    /// </summary>
    protected void OnEnable()
    {
        Refresh();
    }
    
	public void Refresh()
	{
        float per = 0;
        int stepCount = 0;
        if (TowerType == PieceManager.TYPE.TRIANGLE)
        {
            // Example: score 500, max 1000 and 20 path entries give per 0.5 and stepCount 10; any
            // score of 1000 or more gives every entry.
            per = Mathf.Clamp(CustomSaveData.save_field.triangleTotalScore, 0, m_MaxPataCount) / (float)m_MaxPataCount;
            stepCount = Mathf.FloorToInt(m_PathList.Count * per);

            // The base core shows only while the tower is uncleared and the player's diamond for
            // this tower is inactive.
            m_EnegyCore.SetActive(!CustomSaveData.save_field.triangleClear && !Player.I.Diamonds[0].activeSelf);
            m_EnegyCoreTop.SetActive(CustomSaveData.save_field.triangleClear);

            // Triggers only when the score is full, the tower is not yet cleared, and the player
            // is on this tower standing at the last step index.
            if (stepCount == m_PathList.Count && !CustomSaveData.save_field.triangleClear && per == 1 && 
                Player.I.TowerIndex == (int)TowerType && Player.I.TowerStepIndex == stepCount)
            {
                Player.I.PlayerThrowEnergyCore(() =>
                    {
                        // Setting and saving the flag in the callback stops later Refresh calls
                        // from triggering the throw again.
                        CustomSaveData.save_field.triangleClear = true;
                        CustomSaveData.Save();
                        m_EnegyCoreTop.SetActive(true);
                        GooglePlayGameService.GetInstance().UnlockAchievement("YOUR_TRIANGLE_ACHIEVEMENT_ID", 100f);
                        Player.I.FallToRoot(null);
                    });
            }
        }

        if (TowerType == PieceManager.TYPE.SQUARE)
        {
            per = Mathf.Clamp(CustomSaveData.save_field.squareTotalScore, 0, m_MaxPataCount) / (float)m_MaxPataCount;
            stepCount = Mathf.FloorToInt(m_PathList.Count * per);
            m_EnegyCore.SetActive(!CustomSaveData.save_field.squareClear && !Player.I.Diamonds[1].activeSelf);
            m_EnegyCoreTop.SetActive(CustomSaveData.save_field.squareClear);

            if (stepCount == m_PathList.Count && !CustomSaveData.save_field.squareClear && per == 1 && 
                Player.I.TowerIndex == (int)TowerType && 
                Player.I.TowerStepIndex == stepCount)
            {
                Player.I.PlayerThrowEnergyCore(() =>
                    {
                        CustomSaveData.save_field.squareClear = true;
                        CustomSaveData.Save();
                        GooglePlayGameService.GetInstance().UnlockAchievement("YOUR_SQUARE_ACHIEVEMENT_ID", 100f);
                        
                        m_EnegyCoreTop.SetActive(true);
                        Player.I.FallToRoot(null);
                    });
            }
        }

        if (TowerType == PieceManager.TYPE.HEXAGON)
        {
            per = Mathf.Clamp(CustomSaveData.save_field.hexagonTotalScore, 0, m_MaxPataCount) / (float)m_MaxPataCount;
            stepCount = Mathf.FloorToInt(m_PathList.Count * per);
            
            m_EnegyCore.SetActive(!CustomSaveData.save_field.hexagonClear && !Player.I.Diamonds[2].activeSelf);
            m_EnegyCoreTop.SetActive(CustomSaveData.save_field.hexagonClear);
            
            if (stepCount == m_PathList.Count && !CustomSaveData.save_field.hexagonClear && per == 1 && 
                Player.I.TowerIndex == (int)TowerType && 
                Player.I.TowerStepIndex == stepCount)
            {
                Player.I.PlayerThrowEnergyCore(() =>
                    {
                        
                        CustomSaveData.save_field.hexagonClear = true;
                        CustomSaveData.Save();
                        GooglePlayGameService.GetInstance().UnlockAchievement("YOUR_HEXAGON_ACHIEVEMENT_ID", 100f);
                        m_EnegyCoreTop.SetActive(true);
                        // Clearing the hexagon starts the ending instead of dropping the player to
                        // the root.
                        Opening.I.StartEnding();
                    });
            }
        }

		// stepCount comes from whichever type branch matched. Only entries named "Step_..." get
		// the cleared sprite; other entries count toward progress but keep their look.
		for (int i = 0; i < stepCount; i++)
		{
			if (m_PathList[i].name.StartsWith ("Step_")) {
				var s = m_PathList [i].GetComponent<exSprite> ();
				s.SetSprite(m_SpriteAtlas, m_SpriteAtlas.GetIndexByName(m_ClearedSpriteName), false);
				s.customSize = false;
			}
		}
	}

	/// <summary>
	/// Uses the same clamped fraction as Refresh. Example: score 250, max 1000 and 20 entries
	/// return the first 5 path transforms.
	/// </summary>
	public Transform[] GetProgressPathArray()
	{
		float per = 0;
		if (TowerType == PieceManager.TYPE.TRIANGLE)
		{
			per = Mathf.Clamp(CustomSaveData.save_field.triangleTotalScore, 0, m_MaxPataCount) / (float)m_MaxPataCount;
		}
		
		if (TowerType == PieceManager.TYPE.SQUARE)
		{
			per = Mathf.Clamp(CustomSaveData.save_field.squareTotalScore, 0, m_MaxPataCount) / (float)m_MaxPataCount;
		}
		
		if (TowerType == PieceManager.TYPE.HEXAGON)
		{
			per = Mathf.Clamp(CustomSaveData.save_field.hexagonTotalScore, 0, m_MaxPataCount) / (float)m_MaxPataCount;
		}
		
		int stepCount = Mathf.FloorToInt (m_PathList.Count * per);
		return m_PathList.GetRange(0, stepCount).ToArray();
	}

	/// <summary>
	/// With time exactly 0 the alpha drops at once and the action runs before returning. Otherwise
	/// iTween tweens white to transparent, recolouring every cached sprite on each update, and runs
	/// the action on completion.
	/// </summary>
	public void FadeOut(float time = 1f, Action action = null)
	{

        if (time == 0)
        {
            foreach (exSprite s in m_Sprites) { s.color = new Color(1f, 1f, 1f, 0f); }
            if (action != null)
            {
                action();
            }
			return;
        }

		iTween.ValueTo(gameObject, 
                       iTween.Hash("from", Color.white,
		            "to", new Color(1f, 1f, 1f, 0f),
		            "time", time,
		            "onupdate", (Action<Color>)((Color c) =>
                    {
                        foreach (exSprite s in m_Sprites) { s.color = c; }
			        }),
                       "oncomplete", (Action<Color>)((Color c) =>
                    {
                        if (action != null)
                        {
                            action();
                        }
			        })
			));
	}
	
	/// <summary>
	/// Mirrors FadeOut, going from transparent to opaque white with the same instant path for a
	/// time of 0.
	/// </summary>
	public void FadeIn(float time = 1f, Action action = null)
	{
        if (time == 0)
        {
            foreach (exSprite s in m_Sprites) { s.color = Color.white; }
            if (action != null)
            {
                action();
            }
            return;
        }

		iTween.ValueTo(gameObject, 
                       iTween.Hash("from", new Color(1f, 1f, 1f, 0f),
		            "to", Color.white,
		            "time", time,
		            "onupdate", (Action<Color>)((Color c) =>
                    {
                        foreach (exSprite s in m_Sprites) { s.color = c; }
                    }),
                       "oncomplete", (Action<Color>)((Color c) =>
                    {
                        if (action != null)
                        {
                            action();
                        }
                    })
			));
	}
}
