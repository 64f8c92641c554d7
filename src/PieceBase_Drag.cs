/*
 * Turns off shadow receiving on entry and does nothing per frame.
 */
using UnityEngine;

public class PieceBase_Drag : State<PieceBase> {
	public override void OnEnter () {
		Owner.SetReceiveShadow( false );
	}
	
	public override void OnExit () {
	}
	
	void Update () {
	}
}
