/*
 * Hides the piece by zeroing its sprite scale until another state takes over.
 */
using UnityEngine;

public class PieceBase_Wait : State<PieceBase> {
	public override void OnEnter() {
		Owner.CurrentSprite.transform.localScale = Vector3.zero;
	}

	public override void OnExit() {}

	void Update () {}
}
