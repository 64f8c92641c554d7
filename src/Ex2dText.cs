/*
 * Sets this object's exSpriteFont text once, at Start, to the message App.UI returns for KEY.
 */
using UnityEngine;

public class Ex2dText : MonoBehaviour {
	public string KEY;

	void Start () {
		GetComponent<exSpriteFont>().text = App.UI.GetGameMessage(KEY);
	}
}
