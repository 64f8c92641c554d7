using UnityEngine;

public class EX2D_GUIController : MonoBehaviour
{
	[System.NonSerialized]
	public Camera		GUICamera;
	public LayerMask	GUILayerMask;
	public bool			ControllerEnabled;
	public bool			BackKeyEnabled;
	public bool			CurrentFlag		= false;

	public enum State
	{
		Idle,
		Opening,
		Opened,
		Closing,
		Closed,
	}

	private State		currentState								= State.Closed;

	private GameObject	dummyBackKeyButton							= null;

	protected Object	payloadObject;

	public State GetState()
	{
		return currentState;
	}

	protected	bool	IsMoving()
	{
		return currentState == State.Opening || currentState == State.Closing;
	}

	private static Vector3 mPressedScale = new Vector3( 1.05f, 1.05f, 1 );
	public	Vector3 aInputPosition;
	protected Vector3 mBeginInputPosition;
	protected Vector3 mPrevInputPosition;
	protected string mBeginInputButton;
	
	protected EX2D_Button mPressedButton;

	//--------------------------------------------
	/// <summary>
	/// Awake this instance.
	/// </summary>
	//--------------------------------------------
	void Awake()
	{
		Initialize();
	}

	//--------------------------------------------
	/// <summary>
	/// Start this instance.
	/// </summary>
	//--------------------------------------------
	void Start()
	{
		// The controller sits on its own UI camera; touches are cast through it.
		GUICamera = GetComponent<Camera>();
		// Create dummy objects
		dummyBackKeyButton			= new GameObject("ButtonBack");
		// This hidden child button points back at this controller, so the back key can be sent
		// through the same button path.
		EX2D_Button			buttonController		= dummyBackKeyButton.AddComponent<EX2D_Button>();
		buttonController.CallBackClass				= this.gameObject;
		dummyBackKeyButton.transform.parent			= this.gameObject.transform;
	}

	//--------------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	//--------------------------------------------
	void Update()
	{
		// OnUpdateMain runs every frame, even while input is disabled. Touch handling and
		// OnUpdateSub run only when ControllerEnabled is true.
		OnUpdateMain();

		if( ControllerEnabled == false )
		{
			return;
		}

		CheckTouch();

		OnUpdateSub();
	}
	
	//--------------------------------------------
	/// <summary>
	/// Checks the touch.
	/// </summary>
	//--------------------------------------------
	protected void CheckTouch()
	{
		// Stationary is the default, so a frame with no touch and no mouse change follows none of
		// the branches below.
		TouchPhase touchPhase = TouchPhase.Stationary;

		if (Input.touchCount > 0)
		{
			aInputPosition	= Input.GetTouch(0).position;
			touchPhase		= Input.GetTouch(0).phase;
		}
		else 
		{
			if (Input.GetMouseButtonDown(0))
			{
				touchPhase				= TouchPhase.Began;
				mPrevInputPosition		= Input.mousePosition;
			}
			// Any pointer offset from the last stored position counts as Moved, even with the
			// button up. Began and Ended are checked after this one, so they take precedence in
			// the same frame.
			if( mPrevInputPosition != Input.mousePosition )
			{
				touchPhase				= TouchPhase.Moved;
			}
			if (Input.GetMouseButtonUp(0))
			{
				touchPhase				= TouchPhase.Ended;
			}
			aInputPosition				= Input.mousePosition;
		}
		
		if (touchPhase == TouchPhase.Began)
		{
			mBeginInputPosition							= aInputPosition;
			mBeginInputButton							= string.Empty;
			
			// The down press records which button was hit by name. A release later counts as a
			// click only on that same button.
			Ray ray			= GUICamera.ScreenPointToRay(aInputPosition);
			RaycastHit hitInfo;

			// Physics raycast only for flicking the scroll view
			if (Physics.Raycast(ray, out hitInfo, 1000, GUILayerMask.value))
			{
				EX2D_Button obj					= hitInfo.collider.gameObject.GetComponent<EX2D_Button>();
				if (obj != null)
				{
					// Now both physics.raycast and ngui raycast uses Vector3
					mBeginInputButton			= obj.name;
					mPressedButton				= obj;
					if (obj.ButtonScaleEnable == true)
					{
						Vector3 scale 				= mPressedButton.gameObject.transform.localScale;
						mPressedButton.gameObject.transform.localScale = new Vector3( scale.x * mPressedScale.x, scale.y * mPressedScale.y, scale.z * mPressedScale.z );
					}
					// Touch-began callbacks fire only for buttons that belong to this controller,
					// matched by GameObject name.
					if(mPressedButton.CallBackClass != null && mPressedButton.CallBackClass.name == this.gameObject.name)
					{
						mPressedButton.OnTouchBeganCallBack();
					}
				}
			}
			
			OnTouchBegan();
		}
		else if (touchPhase == TouchPhase.Moved)
		{
			mPrevInputPosition							= aInputPosition;
			OnTouchMoved();
		}
		else if (touchPhase == TouchPhase.Ended)
		{
			// Subclasses can return false from OnTouchEnded to stop the click, for example after a
			// drag.
			bool isPressed					= OnTouchEnded();
			
			// Physics raycast only for flicking the scroll view
			if(isPressed){
				Ray ray		= GUICamera.ScreenPointToRay(aInputPosition);
				RaycastHit hitInfo;
				
				if (Physics.Raycast(ray, out hitInfo, 1000, GUILayerMask.value))
				{
					EX2D_Button obj				= hitInfo.collider.gameObject.GetComponent<EX2D_Button>();
					// The click fires only when released over the button where the press began,
					// while the view is not opening or closing, with the component enabled and
					// owned by this controller.
					if (obj != null 
						&& obj.name == mBeginInputButton 
						&& obj.CallBackClass != null 
						&& !IsMoving()
						&& obj.enabled
						&& obj.CallBackClass.name == this.gameObject.name)
					{
						// Invoke the method of the callback class
						obj.InvokeCallBack();
					}
				}
			}

			if( mPressedButton && mPressedButton.ButtonScaleEnable == true )
			{
				// The scale is reset to exactly 1, not divided back, so buttons are assumed to
				// rest at unit scale.
				mPressedButton.gameObject.transform.localScale = new Vector3(1,1,1);
			}
			mPressedButton								= null;
		}

		// キーボード（Androidのバックキーのつもりで）
		if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape is checked even when no touch phase was handled this frame.
			OnEscape();
		}
	}

	//--------------------------------------------
	/// <summary>
	/// Checks the transition.
	/// </summary>
	//--------------------------------------------
	private void CheckTransition()
	{
       	switch (currentState)
        {
        	case State.Opening:
        		break;
        	case State.Closing:
        	break;
        }
	}
	
	//--------------------------------------------
	/// <summary>
	/// Open the view with the specified animation
	/// </summary>
	//--------------------------------------------
	public virtual void Open(string animationName)
	{
		this.gameObject.SetActive(true);

		// Assign localized strings to labels
		AssignLocalizedStrings();

		// "None" opens at once and enables input. Any other name leaves the view in Opening until
		// OnOpened is called.
		if (animationName.Equals("None"))
		{
			currentState		= State.Opened;
			ControllerEnabled	= true;
			OnOpened();
		}
		else
		{
			PlayOpenAnimation(animationName);
		}
	}

	//--------------------------------------------
	/// <summary>
	/// Open the view with the specified animation and payload object
	/// </summary>
	//--------------------------------------------
	public virtual void Open(string animationName, Object payload)
	{
	    payloadObject				= payload;
		Open(animationName);
	}

	//--------------------------------------------
	/// <summary>
	/// Close the view with the specified animation
	/// </summary>
	//--------------------------------------------
	public virtual void Close(string animationName)
	{
		// The payload is destroyed on close, so the caller hands over ownership when it passes it
		// to Open.
		if (payloadObject != null)
		{
			Destroy(payloadObject);
			payloadObject			= null;
		}

		if (animationName.Equals("None"))
		{
			currentState			= State.Closed;
			ControllerEnabled		= false;
			OnClosed();
			this.gameObject.SetActive(false);
		}
		else
		{
			// Input is disabled at once for an animated close too, so no clicks land while
			// closing.
			ControllerEnabled		= false;
			PlayCloseAnimation(animationName);
		}
	}

	//--------------------------------------------
	/// <summary>
	/// Assign localized strings to labels
	/// </summary>
	//--------------------------------------------
	protected virtual void AssignLocalizedStrings()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// Play the open animation
	/// </summary>
	//--------------------------------------------
	protected virtual void PlayOpenAnimation(string animationName)
	{
		currentState			= State.Opening;
	}

	//--------------------------------------------
	/// <summary>
	/// Play the close animation
	/// </summary>
	//--------------------------------------------
	protected virtual void PlayCloseAnimation(string animationName)
	{
		currentState			= State.Closing;
	}

	//--------------------------------------------
	/// <summary>
	/// On opened.
	/// </summary>
	//--------------------------------------------
	public virtual void OnOpened()
	{
		currentState			= State.Opened;
		ControllerEnabled		= true;
	}

	//--------------------------------------------
	/// <summary>
	/// On closed.
	/// </summary>
	//--------------------------------------------
	public virtual void OnClosed()
	{
		currentState			= State.Closed;
		ControllerEnabled		= false;
		this.gameObject.SetActive(false);
	}


	//--------------------------------------------
	/// <summary>
	/// On the button pressed.
	/// </summary>
	//--------------------------------------------
	public virtual void OnButtonPressed(EX2D_Button iButton)
	{
	}

	//--------------------------------------------
	/// <summary>
    /// Update this instance.
    /// </summary>
    //--------------------------------------------
	protected virtual void OnUpdateMain()
	{
	}
	protected virtual void OnUpdateSub()
	{
	}

	protected virtual bool OnTouchBegan()
	{
		return true;
	}

	protected virtual bool OnTouchMoved()
	{
		return true;
	}

	protected virtual bool OnTouchEnded()
	{
		return true;
	}
	
	//--------------------------------------------
	/// <summary>
	/// On the button touched.
	/// </summary>
	//--------------------------------------------
	public virtual void OnButtonTouched(EX2D_Button iButton)
	{
	}

	
	//--------------------------------------------
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	//--------------------------------------------
	public virtual void Initialize()
	{
		
	}

	
	//--------------------------------------------
	/// <summary>
	/// Raises the escape event.
	/// </summary>
	//--------------------------------------------
	public virtual void OnEscape()
	{
		// The back key pauses only when this view takes input and has back-key handling turned on.
		if(ControllerEnabled && BackKeyEnabled)
		{
			GameController.I.ApplyPause();
		}
	}
	
	//--------------------------------------------
	/// <summary>
	/// Gets the camera.
	/// </summary>
	/// <returns>The camera.</returns>
	//--------------------------------------------
	public Camera GetCamera()
	{
		return GUICamera;
	}
}

public class GameUI : EX2D_GUIController
{
	public GameObject		m_Ad			= null;

	private static GameUI sInstance;

	//--------------------------------------------
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	//--------------------------------------------
	public static GameUI I { get { return sInstance; } }

	//--------------------------------------------
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	//--------------------------------------------
	public override void Initialize()
	{
		// The most recently initialized GameUI becomes the static instance.
		sInstance				= this;

		// The ad object is hidden only in release builds.
		if ( Property.release && m_Ad != null )
		{
			m_Ad.SetActive( false );
		}
	}
	
	//--------------------------------------------
	/// <summary>
	/// Open the view with the specified animation
	/// </summary>
	//--------------------------------------------
	public override void Open(string animationName)
	{
		base.Open(animationName);
	}
	
	//--------------------------------------------
	/// <summary>
	/// Close the view with the specified animation
	/// </summary>
	//--------------------------------------------
	public override void Close(string animationName)
	{
		base.Close(animationName);
	}
	
	//--------------------------------------------
	/// <summary>
	/// Play the open animation
	/// </summary>
	//--------------------------------------------
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
	}
	
	//--------------------------------------------
	/// <summary>
	/// Play the close animation
	/// </summary>
	//--------------------------------------------
	protected override void PlayCloseAnimation(string animationName)
	{
		base.PlayCloseAnimation(animationName);
	}
	
	//--------------------------------------------
	/// <summary>
	/// On opened.
	/// </summary>
	//--------------------------------------------
	public override void OnOpened()
	{
		base.OnOpened();
	}
	
	//--------------------------------------------
	/// <summary>
	/// On closed.
	/// </summary>
	//--------------------------------------------
	public override void OnClosed()
	{
		base.OnClosed();
	}
	
	//--------------------------------------------
	/// <summary>
    /// Update this instance.
    /// </summary>
    //--------------------------------------------
	protected override void OnUpdateMain()
	{
	}
	
	//--------------------------------------------
	/// <summary>
	/// Press the pause button.
	/// </summary>
	//--------------------------------------------
	public void PressPause()
	{
		App.Sound.PlaySE("OK", -1.0f);
		GameController.I.ApplyPause();
	}
	
	//--------------------------------------------
	/// <summary>
	/// Press the retry button.
	/// </summary>
	//--------------------------------------------
	public void PressRetry()
	{
		// During the tutorial, and only in triangle mode, retry is refused with a cancel sound.
		if ( Singleton<GameCoreControl>.I.NowTutorial == true && Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.TRIANGLE )
		{
			App.Sound.PlaySE("CANCEL", -1.0f);
			return;
		}

		App.Sound.PlaySE("RETRY", -1.0f);
		GameController.I.ApplyRetry();
	}
	
	public void PressSkip()
	{
		App.Sound.PlaySE("RETRY", -1.0f);
		GameController.I.ApplySkip();
	}

	//--------------------------------------------
	/// <summary>
	/// Press the title button.
	/// </summary>
	//--------------------------------------------
	public void PressTitle()
	{
		if ( GameController.I.GotoTitle() )
		{
			App.Sound.PlaySE("OUT", -1.0f );
		}
	}
}
