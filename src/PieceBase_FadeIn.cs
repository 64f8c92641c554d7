/*
 * Starts an owner color tween at RewindSpeed, then returns to PLAY once FadeFinish is set.
 */
using UnityEngine;

public class PieceBase_FadeIn : State<PieceBase> {
	public override void OnEnter() {
		Owner.iTweenColor(false,Owner.RewindSpeed);
	}
	
	public override void OnExit() {
	}
	
	void Update () {
		if ( Owner.FadeFinish ) {
			Owner.ChangeState( PieceBase.STATE.PLAY );
		}
	}
}
