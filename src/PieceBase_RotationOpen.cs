/*
 * Waits for the owner's RotationFinish flag and then returns the piece to PLAY.
 */
using UnityEngine;

public class PieceBase_RotationOpen : State<PieceBase> {
	public override void OnEnter () {}
	public override void OnExit () {}
	
	void Update () {
		if ( Owner.RotationFinish ) {
			Owner.ChangeState( PieceBase.STATE.PLAY );
		}
	}
}
