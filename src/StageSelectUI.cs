using UnityEngine;

public class StageSelectUI : EX2D_GUIController
{
	#region Singleton instance
	/// <summary>
	/// Holds a value only after Initialize has run.
	/// </summary>
	public static StageSelectUI sInstance;
	public static StageSelectUI I {
		get {
			return sInstance;
		}
	}
	#endregion
	
	#region public override methods
	public override void Initialize()
	{
		sInstance = this;
	}
	
	public override void Open(string animationName)
	{
		base.Open(animationName);
	}
	
	public override void Close(string animationName)
	{
		base.Close(animationName);
	}
	
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
	}
	
	protected override void PlayCloseAnimation(string animationName)
	{
		base.PlayCloseAnimation(animationName);
	}
	
	public override void OnOpened()
	{
		base.OnOpened();
	}
	
	public override void OnClosed()
	{
		base.OnClosed();
	}
	#endregion
	
	
	public void StartTriangle()
	{
		ControllerEnabled = false;
        Player.I.TowerIndex = 0;

		// The state change happens in the jump's callback, so the fade-out starts only after the
		// jump completes.
		Player.I.JumpToTower(() => {
            GameCoreControl.I.ChangeState(GameCoreControl.STATE.STAGE_FADE_OUT);
		});
	}
	
	public void StartSquare()
	{
		ControllerEnabled = false;
		Player.I.TowerIndex = 1;
		
		Player.I.JumpToTower(() => {
                        GameCoreControl.I.ChangeState(GameCoreControl.STATE.STAGE_FADE_OUT);
		});
	}
	
	public void StartHexagon()
	{
		ControllerEnabled = false;
		Player.I.TowerIndex = 2;
		
		Player.I.JumpToTower(() => {
                        GameCoreControl.I.ChangeState(GameCoreControl.STATE.STAGE_FADE_OUT);
		});
	}
	

    public void PressTriangle()
    {
        GameCoreControl.I.ReqStageChange(PieceManager.TYPE.TRIANGLE);
    }

    public void PressSquare()
    {
        // Square presses are ignored until the tutorial flag is set.
        if (!CustomSaveData.save_field.tutorialFlag)
            return;

        GameCoreControl.I.ReqStageChange(PieceManager.TYPE.SQUARE);
    }

    public void PressHexagon()
    {
		// Pressing hexagon while already assigned to tower 2 drops the player back to the root
		// when it is on the tower, and otherwise does nothing.
		if (Player.I.TowerIndex != 2) {
			GameCoreControl.I.ReqStageChange (PieceManager.TYPE.HEXAGON);
		} else {
			if(Player.I.IsTower)
				 Player.I.FallToRoot(null);
		}
    }

	#region override method
	protected override void OnUpdateMain()
	{
	}
	#endregion
}
