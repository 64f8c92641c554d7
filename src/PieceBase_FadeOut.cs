/*
 * Starts an owner color tween with 0.25 and moves to FADE_OUT_COMPLETE once FadeFinish is set.
 */
using UnityEngine;

public class PieceBase_FadeOut : State<PieceBase> {
	public override void OnEnter() {
		Owner.iTweenColor(true,0.25f);
	}

	public override void OnExit() {
	}

	void Update () {
		if ( Owner.FadeFinish ) {
			Owner.ChangeState( PieceBase.STATE.FADE_OUT_COMPLETE );
		}
	}
}
