/*
 * Waits for the owner's RotationFinish flag, then moves to ROTATION_CLOSE_COMPLETE; it starts
 * nothing itself.
 */
using UnityEngine;

public class PieceBase_RotationClose : State<PieceBase> {
	public override void OnEnter () {
	}
	
	public override void OnExit () {
	}
	
	void Update () {
		if ( Owner.RotationFinish ) {
			Owner.ChangeState( PieceBase.STATE.ROTATION_CLOSE_COMPLETE );
		}
	}
}
