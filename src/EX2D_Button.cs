/*
 * Routes a UI button's presses and touches to a handler object: either the OnButtonPressed and
 * OnButtonTouched methods of an EX2D_GUIController on CallBackClass, bound once in Start, or a
 * method named by MethodToInvoke reached through SendMessage. Each entry point first checks
 * ButtonEnable, may play a sound effect, then passes the button itself to the handler.
 */
using UnityEngine;

public class EX2D_Button : MonoBehaviour
{
	public GameObject		CallBackClass;
	public string			MethodToInvoke;
	/// <summary>
	/// Set only in Start, and only when MethodToInvoke is empty; otherwise stays null.
	/// </summary>
	private OnButtonPressedDelegate		MethodDelegate;
	private OnButtonTouchedDelegate		OnTouchedDelegate;
	public Object			PayloadObject;
	public string			AliasName;
	public bool				UseClickSound;
	public string			ClickSoundName;
	/// <summary>
	/// When false, all three callbacks return at once, with no sound and no handler call.
	/// </summary>
	public bool				ButtonEnable		= true;
	public bool				ButtonScaleEnable	= true;
	public int				id;

	//--------------------------------------------
	/// <summary>
	/// Start this instance.
	/// </summary>
	//--------------------------------------------
	void Start()
	{
		// Binding happens only when the name is exactly empty; a non-empty or null MethodToInvoke
		// leaves both delegates null.
		if(CallBackClass != null && MethodToInvoke == string.Empty)
		{
			MethodDelegate		= new OnButtonPressedDelegate(CallBackClass.GetComponent<EX2D_GUIController>().OnButtonPressed);
			OnTouchedDelegate	= new OnButtonTouchedDelegate(CallBackClass.GetComponent<EX2D_GUIController>().OnButtonTouched);
		}
	}
	
	//--------------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	//--------------------------------------------
	void Update()
	{
	}
	
	//--------------------------------------------
	/// <summary>
	/// Invokes the call back.
	/// </summary>
	//--------------------------------------------
	public void InvokeCallBack()
	{
		if (ButtonEnable == false)
			return;

		// The sound plays only when a sound name is given.
		if ( UseClickSound == true && ClickSoundName != string.Empty )
		{
			App.Sound.PlaySE(ClickSoundName, -1.0f);
		}

		if(MethodDelegate !=null)
		{
			// The return keeps the SendMessage branch below from firing as well.
			if(MethodToInvoke == string.Empty || MethodToInvoke==null)
			{
				MethodDelegate(this);
				return;
			}
		}
		
		if(CallBackClass != null && MethodToInvoke!=null && MethodToInvoke!=string.Empty)
		{
			// DontRequireReceiver makes a missing method a silent no-op instead of a logged error.
			CallBackClass.SendMessage(MethodToInvoke, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	//--------------------------------------------
	/// <summary>
	/// Raises the touch began call back event.
	/// </summary>
	//--------------------------------------------
	public void OnTouchBeganCallBack()
	{
		if (ButtonEnable == false)
			return;

		// Unlike InvokeCallBack, the sound name is not checked here.
		if ( UseClickSound == true )
		{
			App.Sound.PlaySE(ClickSoundName, -1.0f);
		}
		
		if(OnTouchedDelegate != null)
		{
			OnTouchedDelegate(this);
		}
	}

	//--------------------------------------------
	/// <summary>
	/// Raises the touch move call back event.
	/// </summary>
	//--------------------------------------------
	public void OnTouchMoveCallBack()
	{
		if (ButtonEnable == false)
			return;

		if ( UseClickSound == true )
		{
			App.Sound.PlaySE(ClickSoundName, -1.0f);
		}
		
		// Uses the same delegate and argument as touch-began, so the handler can't tell the two
		// apart from the call alone.
		if(OnTouchedDelegate != null)
		{
			OnTouchedDelegate(this);
		}
	}
}
