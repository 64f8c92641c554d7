// Stand-in for the NGUI library: a button that sends a message to a target when clicked.
using UnityEngine;

/// <summary>
/// On the trigger event (UICamera's OnClick) sends functionName, with this button's GameObject as
/// the argument, to target (this object when none).
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (!enabled || trigger != Trigger.OnClick || string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
