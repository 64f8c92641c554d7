/*
 * Moves the player sprite between towers and climbs each tower's steps. Most motion runs as iTween
 * tweens whose completion callbacks restore state or chain the next step. The fields m_TowerIndex,
 * m_TowerStepIndex and m_IsTower are read and written by every movement method. A climb goes
 * JumpToTower, then GetTowerItem (which may play a pickup coroutine), then the _JumpToTower
 * coroutine. MoveToTower first runs FallToRoot when the player is already on a tower. While a move
 * or climb runs, UI controllers are disabled, and they are re-enabled when it finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Player : Singleton<Player>
{
    /// <summary>
    /// Index of the next tower step a climb starts from. _MoveToTower resets it to 0, FallToRoot to
    /// 1, and _JumpToTower sets it to the number of steps climbed.
    /// </summary>
    [SerializeField]
    private int m_TowerStepIndex = 1;
    
    /// <summary>
    /// Index into GameCoreControl.I.TowerSteps for the current tower. The same index selects the
    /// matching entry in Diamonds.
    /// </summary>
    private int m_TowerIndex = 0;

    private exSpriteAnimation m_SpriteAnimation;
    private exSprite m_Sprite;

    private Transform m_CacheTrans;
    /// <summary>
    /// Position from the previous Update, used to measure horizontal movement per frame.
    /// </summary>
    private Vector3 m_CachePosition;
    private Vector3 m_InitPosition;
    
    /// <summary>
    /// Seconds for each single-step hop in _JumpToTower.
    /// </summary>
    private static readonly float TOWER_MOUNT_DURATION = 0.15f;

    private GameObject m_EffectPrefab = null;

    private bool m_IsMoving = false;
    /// <summary>
    /// True while the player stands above a tower's root. _JumpToTower sets it and FallToRoot
    /// clears it.
    /// </summary>
    private bool m_IsTower = false;

    /// <summary>
    /// One carried core object per tower, indexed like TowerSteps.
    /// </summary>
    public GameObject[] Diamonds;

    public int TowerIndex
    {
        set { m_TowerIndex = value; }
        get { return m_TowerIndex; }
    }

    public bool IsMoving
    {
        set { m_IsMoving = value; }
        get { return m_IsMoving; }
    }

    public bool IsTower
    {
        set { m_IsTower = value; }
        get { return m_IsTower; }
    }

    public int TowerStepIndex
    {
        get { return m_TowerStepIndex; }
    }


    /// <summary>
    /// Components and the start position are cached before Reset, because Reset uses both
    /// m_SpriteAnimation and m_InitPosition.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        m_Sprite = GetComponent<exSprite>();
        m_SpriteAnimation = GetComponent<exSpriteAnimation>();

        m_CacheTrans = transform;
        m_CachePosition = m_CacheTrans.position;
        m_InitPosition = m_CacheTrans.position;

        m_EffectPrefab = Resources.Load("Effect/EffectBlue") as GameObject;

        Reset();
    }

    public void HideEnergyCore()
    {
        foreach (GameObject obj in Diamonds)
        {
            obj.SetActive(false);
        }
    }

    public void ShowTowerCores()
    {
    }

    /// <summary>
    /// Returns the player to the cached start position with the run animation and no cores shown.
    /// </summary>
    public void Reset()
    {
        m_SpriteAnimation.Play("player_run");

        m_CacheTrans.position = m_InitPosition;
        HideEnergyCore();
    }

    /// <summary>
    /// Gets the tower item.
    /// </summary>
    /// <param name='index'>
    /// Index.
    /// </param>
    public void GetTowerItem( int index, System.Action action )
    {
        // Get tower item
        if (m_IsTower)
        {
            action();
            return;
        }

        // A tower whose core is already inactive has nothing to pick up, so the callback runs at
        // once.
        if (!GameCoreControl.I.TowerSteps[index].EnegyCore.activeSelf)
        {
            action();
            return;
        }
        // Input stays off until _GetTowerItem re-enables it at the end of the pickup.
        StageSelectUI.I.ControllerEnabled = false;

        StartCoroutine(_GetTowerItem(index, action));
    }

    /// <summary>
    /// Players the throw enegy core.
    /// </summary>
    /// <param name='action'>
    /// Action.
    /// </param>
    public void PlayerThrowEnergyCore( System.Action action )
    {
        // Use enegy core to active atr
        m_SpriteAnimation.Play("player_throw");

        // Animate the path
        iTween.MoveTo(Diamonds[m_TowerIndex], iTween.Hash(
            "position", GameCoreControl.I.TowerSteps[m_TowerIndex].EnegyCoreTop.transform.position,
            "time", 2f,
            "easetype", iTween.EaseType.easeOutBack,
            "oncomplete", new Action(delegate() {
            action();
            Diamonds[m_TowerIndex].gameObject.SetActive(false);
        })));
    }

    /// <summary>
    /// After a 0.3 s pickup pose, the core moves from the tower to the player: the carried diamond
    /// is shown and the tower's core is hidden. Then input is restored and the callback runs.
    /// </summary>
    public IEnumerator _GetTowerItem( int index, System.Action action )
    {
        // Get tower item
        m_SpriteAnimation.Play("player_get");
        yield return new WaitForSeconds(0.3f);

        Diamonds[index].SetActive(true);
        GameCoreControl.I.TowerSteps[index].EnegyCore.SetActive(false);

        // Else go back to normal
        m_SpriteAnimation.Play("player_run_item");

        StageSelectUI.I.ControllerEnabled = true;

        if (action != null)
        {

            action();
        }
    }

    /// <summary>
    /// Flips the sprite to face its movement only when x changed by more than 1 unit since the last
    /// frame. Because |deltaX| &gt; 1, the clamp always gives exactly -1 or 1. For example, deltaX
    /// = 3 gives scale x -1, and deltaX = -2 gives 1.
    /// </summary>
    public void Update()
    {
        float deltaX = m_CacheTrans.position.x - m_CachePosition.x;
        if (Mathf.Abs(deltaX) > 1f)
        {
            m_CacheTrans.localScale = new Vector3(Mathf.Clamp(deltaX * -1f, -1f, 1f), 1f, 1f);
        }
        m_CachePosition = m_CacheTrans.position;
    }

    /// <summary>
    /// The tower is prepared before moving. If the player is on a tower, the move waits until the
    /// fall to the root has finished.
    /// </summary>
    public void MoveToTower( int towerIndex, Vector3 position )
    {
        Singleton<Opening>.I.StartHexagonTower(towerIndex);
        GameCoreControl.I.TowerSteps[towerIndex].Refresh();
        if (m_IsTower)
        {
            FallToRoot(delegate {
                _MoveToTower(towerIndex, position);
            });
        }
        else
        {
            _MoveToTower(towerIndex, position);
        }
    }

    private void _MoveToTower(int towerIndex, Vector3 position)
    {
        // A fresh tower starts at step 0.
        m_TowerStepIndex = 0;

        Singleton<StageCamera>.I.XLock = false;
        StageSelectUI.I.ControllerEnabled = false;
        GameUI.I.ControllerEnabled = false;
        // These locks are released only in the tween's completion callback 0.8 s later.
        GameCoreControl.I.EscapeLock = true;
        HideEnergyCore();

        m_SpriteAnimation.Play("player_run");
        App.Sound.PlaySE("RUN",-1);
        m_TowerIndex = towerIndex;

        // Animate the path
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "position", position,
            "time", 0.8f,
            "islocal", false,
            "oncomplete", new Action(delegate() {
                StageSelectUI.I.ControllerEnabled = true;
                GameCoreControl.I.EscapeLock = false;
                GameUI.I.ControllerEnabled = true;
        })));
    }

    /// <summary>
    /// Tweens the player down to the first path point of the current tower over 1 s. On completion
    /// it resets the step index to 1 and clears m_IsTower before running the callback.
    /// </summary>
    public void FallToRoot( System.Action action )
    {
        m_SpriteAnimation.Play("player_fall");
        Singleton<StageCamera>.I.XLock = false;

        // Animate the path
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "position", GameCoreControl.I.TowerSteps[m_TowerIndex].PathArray[0].position,
            "time", 1f,
            "islocal", false,
            "easetype", iTween.EaseType.easeInBack,
            "oncomplete", new Action( delegate() {

                m_TowerStepIndex = 1;

                m_IsTower = false;
                ShowTowerCores();
                
                m_SpriteAnimation.Play("player_run");

                if (action != null)
                {
                    action();
                }
        })));
    }

    /// <summary>
    /// Jumps to tower.
    /// </summary>
    /// <param name='action'>
    /// Action.
    /// </param>
    public void JumpToTower( System.Action action )
    {

        // The climb coroutine starts only after the pickup check or animation has invoked its
        // callback.
        GetTowerItem(m_TowerIndex, 
        delegate {
            StartCoroutine( _JumpToTower( action ));
        }
        );
    }

    public IEnumerator _JumpToTower(System.Action action)
    {
        Transform[] progressPath = GameCoreControl.I.TowerSteps[m_TowerIndex].GetProgressPathArray();
        Transform[] fullPath = GameCoreControl.I.TowerSteps[m_TowerIndex].PathArray;
        Singleton<StageCamera>.I.XLock = true;
        GameUI.I.ControllerEnabled = false;
        GameCoreControl.I.EscapeLock = true;
        // A path with at most one point does not count as standing on the tower.
        if (progressPath.Length > 1)
        {
            m_IsTower = true;
        }

        // Animate the path
		int deferredCounter = m_TowerStepIndex;
		
        // Hops run one at a time. Each tween's completion increments deferredCounter, and the
        // while loop waits until it passes index. For example, starting at step 1, index 1 waits
        // until the counter goes from 1 to 2, and then index 2 starts.
        for (int index = m_TowerStepIndex; index < progressPath.Length; index++)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash(
                "position", (progressPath[index].position + (Vector3.back * 10f )),
                "easetype", iTween.EaseType.easeOutBack,
                "time", TOWER_MOUNT_DURATION,
                "oncomplete", new Action(delegate () {
                    deferredCounter++;
		            // Pitch rises with each step: 0.2 for the first hop that completes from step
		            // 1, then 0.3, and so on.
		            int handle = App.Sound.PlaySE("STEP",1);
		            App.Sound.SetPitch(handle, 0.1f*deferredCounter);
            	})));
            
            // Waits until this hop's tween finishes before moving on to the next index.
            while(deferredCounter <= index)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // The next climb resumes after the climbed steps, with a floor of 1. For example, 4
        // progress points give 4, and 0 points give 1.
        m_TowerStepIndex = Mathf.Max(progressPath.Length, 1);

        if (progressPath.Length < fullPath.Length)
        {
            // The effect marks the first unclimbed point. An empty progress path uses point 1.
            int index = progressPath.Length;
            if (progressPath.Length == 0)
            {
                index = 1;
            }
            Transform nextTrans = fullPath[index];
            if (nextTrans != null)
            {
                if (nextTrans.GetComponent<exSprite>() != null)
                {
                    // The effect sits at the bottom edge of a sprite step. For example, a height
                    // of 40 gives an offset of (0, -20, -10).
                    Vector3 delta = new Vector3(0f, nextTrans.GetComponent<exSprite>().height * -0.5f, -10f);
                    Instantiate(m_EffectPrefab, nextTrans.position + delta, Quaternion.identity);
                }
                else
                {
                    Instantiate(m_EffectPrefab, nextTrans.position, Quaternion.identity);
                }
            }
        }
        else
        {
            // When every path point is climbed, the effect is spawned at the tower itself.
            Vector3 position = GameCoreControl.I.TowerSteps[m_TowerIndex].transform.position;
            Instantiate(m_EffectPrefab, position, Quaternion.identity);
        }

        App.Sound.PlaySE("START", -1);

        GameUI.I.ControllerEnabled = true;
        GameCoreControl.I.EscapeLock = false;
        
        // Input is already back on, and the callback runs one second later.
        yield return new WaitForSeconds(1f);
        if (action != null)
        {
            action();
        }
    }
}
