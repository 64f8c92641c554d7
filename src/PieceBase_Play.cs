/*
 * Does nothing; PieceManager only lets pieces in PLAY be touched or become drag targets.
 */
using UnityEngine;

public class PieceBase_Play : State<PieceBase> {
	public override void OnEnter() {
	}

	public override void OnExit() {
	}
	
	void Update () {
	}
}
