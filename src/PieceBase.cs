/*
 * Models one board piece that can be a triangle, square or hexagon: it shows a count as sprite
 * text, colours itself from that count, knows its grid neighbours, and can fold over one of its
 * edges. Init must run before anything else, because it finds the child transforms, picks the
 * shape sprite, places the piece through PieceManager.GetPos, registers one behaviour class per
 * STATE and enters WAIT. The static ApplyLink turns a grid number into neighbour numbers with fold
 * directions, and the instance ApplyLink resolves those numbers into pieces through PieceManager.
 * A drag begins with ChangeDrag, which records the sprite's axes; GetFold maps a drag direction to
 * a fold, ApplyRotation saves the transforms and moves the hinge onto that edge, ApplyDrag and
 * SetRotation turn it by up to 180 degrees, and RestoreRotation puts it back. The Change* methods
 * guard most state transitions by the current state and return false when refused.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PieceBase : MonoBehaviour
{
	/// <summary>
	/// Init registers a behaviour class for every value except NUM, so NUM is a count and never a
	/// state to change to.
	/// </summary>
	public enum STATE
	{
		WAIT,
		ARRIVAL,
		PLAY,
		DRAG,
		ROTATION_BACK,
		FALL,
		FADE_OUT,
		ROTATION_CLOSE,
		FADE_OUT_COMPLETE,
		ROTATION_CLOSE_COMPLETE,
		FADE_IN,
		ROTATION_OPEN,
		NUM,
	};
	
	/// <summary>
	/// NONE (-1) means no fold. The other values are grouped by shape, and GetFold only returns
	/// values from the group that matches the piece's own type.
	/// </summary>
	public enum FOLD
	{
		NONE = -1,
		
		TRIANGLE_DOWN,
		TRIANGLE_LEFT,
		TRIANGLE_RIGHT,
		
		SQUARE_UP,
		SQUARE_DOWN,
		SQUARE_LEFT,
		SQUARE_RIGHT,
		
		HEXAGON_UP,
		HEXAGON_DOWN,
		HEXAGON_LEFT_UP,
		HEXAGON_LEFT_DOWN,
		HEXAGON_RIGHT_UP,
		HEXAGON_RIGHT_DOWN,
		NUM,
	}
	
	/// <summary>
	/// A neighbour given by grid number, as produced by the static ApplyLink before the numbers are
	/// resolved into pieces.
	/// </summary>
	public class LinkData
	{
		public int Number;
		public FOLD Fold;
	}

	/// <summary>
	/// A neighbour resolved into a live piece, together with the direction this piece folds to
	/// reach it; CheckLink and CheckDragDir read these.
	/// </summary>
	public class LinkData2
	{
		public PieceBase Piece;
		public FOLD Fold;
	}

	/// <summary>
	/// UpdateFont always applies WHITE. In UpdateColor, any other value gives a plain white colour
	/// instead of the count-based one.
	/// </summary>
	public enum COLOR
	{
		NONE = -1,
		WHITE,
		NUM,
	};
	
	/// <summary>
	/// Init sets this as the main texture only when the renderer has a single material;
	/// multi-material renderers keep their own textures.
	/// </summary>
	public Texture	PixelTexture = null;
	
	
	
	COLOR							m_ColorKind = COLOR.NONE;
	PieceManager.TYPE				m_Type;
	

	
	// データ
	float							m_Size;
	/// <summary>
	/// Grid index of the piece; it drives the name, the neighbour links, the grid column and row,
	/// and the colour lookup.
	/// </summary>
	int								m_Number = 0;
	/// <summary>
	/// The value shown in the count label; a value of zero or less shows no text.
	/// </summary>
	int								m_Count = 0;
	/// <summary>
	/// The reference count for the colour gradient in GetNowColor; it only changes in Init and in
	/// SetCount when applyColor is true.
	/// </summary>
	int								m_BaseCount = 0;
	int								m_PathCount = 0;
	int								m_BlockNumber = -1;
	/// <summary>
	/// Mirrors the last state that SetActive actually applied.
	/// </summary>
	bool							m_Active = true;
	
	/// <summary>
	/// Rebuilt by ApplyLink, and cleared in Init so no links remain from an earlier setup.
	/// </summary>
	List<LinkData2>					m_LinkList = new List<LinkData2>();
	
	/// <summary>
	/// Start and end colours from PieceManager for this type, number and base count; GetNowColor
	/// blends between them.
	/// </summary>
	PieceManager.cPieceColor		m_Color = new PieceManager.cPieceColor();
	/// <summary>
	/// Grid column and row worked out in Init and passed to PieceManager.GetPos; they are not used
	/// after placement.
	/// </summary>
	int								m_Width = 0;
	int								m_Height = 0;
	
	Renderer						m_Renderer = null;
	Transform						m_CacheTrans = null;
	/// <summary>
	/// Rotation1 gets a fixed turn for each triangle orientation, and Rotation2 under it is the
	/// hinge that turns during a fold, so fold axes are given in Rotation1's frame.
	/// </summary>
	Transform						m_Rotation1Trans = null;
	Transform						m_Rotation2Trans = null;
	Transform						m_FontCacheTrans = null;
	Transform						m_SpriteCacheTrans = null;
	GameObject						m_CurrentSprite = null;
	GameObject						m_Triangle = null;
	GameObject						m_Square = null;
	GameObject						m_Hexagon = null;
	exSpriteFont					m_SpriteFont = null;
	exSpriteFont					m_SpriteNumber = null;
	/// <summary>
	/// The fold currently applied. While it is NONE, SetRotation stores the progress but does not
	/// turn anything.
	/// </summary>
	FOLD							m_ChangeRotation = FOLD.NONE;
	
	/// <summary>
	/// Local axis of the hinge turn, set by ApplyRotation for each fold.
	/// </summary>
	Vector3							m_AxisVector = Vector3.zero;
	Vector3							m_BaseScale = Vector3.one;
	/// <summary>
	/// Fold progress from 0 (flat) to 1 (turned 180 degrees), always clamped by SetRotation.
	/// </summary>
	float							m_RotationProgress = 0;
	/// <summary>
	/// True from ApplyRotation until a RestoreRotation that completes; while it is false,
	/// RestoreRotation has no snapshot to put back.
	/// </summary>
	bool							m_ApplyRotationFlag = false;
	/// <summary>
	/// Reset when a tween starts and set true by that tween's completion callback, so a caller can
	/// poll whether the animation has ended.
	/// </summary>
	bool							m_FadeFinish = false;
	bool							m_RotationFinish = false;
	
	Color							m_RotationColorStart = Color.white;
	Color							m_RotationColorEnd = Color.white;
	
	
	/// <summary>
	/// Snapshot taken by ApplyRotation and written back by RestoreRotation; each new ApplyRotation
	/// overwrites it.
	/// </summary>
	Vector3							m_RestoreCurrentPos = Vector3.zero;
	Vector3							m_RestoreSpritePos = Vector3.zero;
	Quaternion						m_RestoreSpriteQua = Quaternion.identity;
	Quaternion						m_RestoreRotation1Qua = Quaternion.identity;
	Quaternion						m_RestoreRotation2Qua = Quaternion.identity;
	Vector3							m_RestoreRotation2Pos = Vector3.zero;
	Color							m_RestoreColor = Color.white;
	
	/// <summary>
	/// Added to the root's local z while a fold is applied and removed again by restoring the saved
	/// position.
	/// </summary>
	public const float				DragDepth = -0.2f;
	
	/// <summary>
	/// Sprite axes captured by ChangeDrag at the start of a drag; GetFold and GetAxisVector measure
	/// against this frame rather than the live sprite.
	/// </summary>
	Vector3							m_DragForward = Vector3.forward;
	Vector3							m_DragUpper = Vector3.up;
	
	/// <summary>
	/// Set by SetPilePiece. ChangeRotationOpen uses it to take that piece's count back and then
	/// clears it.
	/// </summary>
	PieceBase						m_PilesPiece = null;
	/// <summary>
	/// Duration passed to the rewind tweens; Init resets it, and ChangeFadeIn and
	/// ChangeRotationOpen overwrite it.
	/// </summary>
	float							m_RewindSpeed = 0.25f;
	
	/// <summary>
	/// Maps each STATE to the behaviour class registered in Init, so ChangeState only works once
	/// Init has run.
	/// </summary>
	StateManager<STATE,PieceBase>	m_StateManager = new StateManager<STATE,PieceBase>();
	/// <summary>
	/// Arrival delay and duration, stored by ChangeArrival before it enters ARRIVAL.
	/// </summary>
	float							m_ArrivalWaitTime = 0;
	float							m_ArrivalTime = 0;
	
	/// <summary>
	/// Unlike the Change* helpers below, this switches state without checking the current one.
	/// </summary>
	public void	ChangeState( STATE state ) { m_StateManager.Change(state);	}
	public STATE GetCurrentStateNo(){ return m_StateManager.CurrentStateNo; }
	
	public Transform	CacheTrans { get { return	m_CacheTrans; } }
	public Transform	FontCacheTrans { get { return	m_FontCacheTrans; } }
	public Transform	SpriteCacheTrans { get { return	m_SpriteCacheTrans; } }
	public int		Number { get { return m_Number; } set { m_Number = value; } }
	public int		Count { get { return m_Count; } set { m_Count = value; } }
	public int		BaseCount { get { return m_BaseCount; } set { m_BaseCount = value; } }
	public int		PathCount { get { return m_PathCount; } set { m_PathCount = value; } }
	public int		BlockNumber { get { return m_BlockNumber; } set { m_BlockNumber = value; } }
	public COLOR	ColorKind { get { return m_ColorKind; } }
	public bool		Active { get { return m_Active; } }
	public FOLD		ChangeFold { get { return m_ChangeRotation; } }
	public List<LinkData2>		LinkList { get { return m_LinkList; } }
	public float	Size {  get { return m_Size; } }
	public GameObject	CurrentSprite { get { return m_CurrentSprite; } }
	public float	RotationProgress { get { return m_RotationProgress; } }
	public bool		FadeFinish { get { return m_FadeFinish; } }
	public bool		RotationFinish { get { return m_RotationFinish; } }
	public exSpriteFont SpriteFont { get { return m_SpriteFont; } }
	public float	RewindSpeed { get { return m_RewindSpeed; } set { m_RewindSpeed = value; } }
	public float	ArrivalTime { get { return m_ArrivalTime; } }
	public float	ArrivalWaitTime { get { return m_ArrivalWaitTime; } }
	public Vector3	BaseScale { get { return m_BaseScale; } }
	public PieceManager.TYPE PieceType {  get { return m_Type; } }
	
	/// <summary>
	/// Order matters here: the child transforms and the sprite must be found before scaling,
	/// placement and colour, and the renderer must be known before UpdateFont runs, because
	/// SetColor writes to it.
	/// </summary>
	public void	Init( int count, int number, int pathCount, int blockNumber, PieceManager.TYPE type, PieceManager.KIND kind, int width, int height, float size )
	{
		// Zero-padded to two digits, so number 7 names the object "07".
		gameObject.name = number.ToString( "D2" );
		
		m_Number = number;
		m_Count = count;
		m_PathCount = pathCount;
		m_BlockNumber = blockNumber;
		// The base count starts equal to the count, so a new piece shows the start colour of its
		// gradient.
		m_BaseCount = m_Count;
		m_Type = type;
		
		m_CacheTrans = transform;
		// The prefab needs a child "Rotation1" with its own child "Rotation2"; if Rotation1 is
		// missing, the lookup on the next line dereferences null.
		m_Rotation1Trans = m_CacheTrans.FindChild( "Rotation1" );
		m_Rotation2Trans = m_Rotation1Trans.FindChild( "Rotation2" );
		m_Size = size;
		
		m_ChangeRotation = FOLD.NONE;
		m_AxisVector = Vector3.zero;
		m_RotationColorStart = Color.white;
		m_RotationColorEnd = Color.white;
		// Colour fields are reset and fetched here before UpdateFont uses them further down.
		m_Color = Singleton<PieceManager>.I.GetPieceColor( m_Type, m_Number, m_Count );
		m_FadeFinish = false;
		m_RotationFinish = false;
		m_BaseScale = Vector3.one;
		m_PilesPiece = null;
		m_RewindSpeed = 0.25f;
		m_ArrivalWaitTime = 0;
		m_ArrivalTime = 0;
		
		m_LinkList.Clear();

		m_FontCacheTrans = transform.FindChild( "Rotation1/Rotation2/Count" );	
		if ( m_FontCacheTrans != null )
		{
			m_SpriteFont = m_FontCacheTrans.FindChild( "Count" ).GetComponent<exSpriteFont>();
		}
		
		Transform	tempTrans = transform.FindChild( "Number" );
		
		if ( tempTrans != null )
		{
			m_SpriteNumber = tempTrans.GetComponent<exSpriteFont>();
		}
		
		if ( m_Type == PieceManager.TYPE.TRIANGLE )
		{
			// For triangles the column is the parity of the block index Number /
			// TRIANGLE_BLOCK_NUM, so it is always 0 or 1.
			m_Width = Number / PieceManager.TRIANGLE_BLOCK_NUM % 2;
			m_Height = Number / width;
		}
		
		if ( m_Type == PieceManager.TYPE.SQUARE )
		{
			// For example, width 5 and Number 12 give column 2 and row 2.
			m_Width = Number % width;
			m_Height = Number / width;
		}
			
		if ( m_Type == PieceManager.TYPE.HEXAGON )
		{
			m_Width = Number % width;
			m_Height = Number / width;
		}
		
		tempTrans = m_Rotation2Trans.FindChild( "Triangle" );
		
		if ( tempTrans != null )
		{
			m_Triangle = tempTrans.gameObject;
		}
		
		tempTrans = m_Rotation2Trans.FindChild( "Square" );
		
		if ( tempTrans != null )
		{
			m_Square = tempTrans.gameObject;
		}
		
		tempTrans = m_Rotation2Trans.FindChild( "Hexagon" );
		
		if ( tempTrans != null )
		{
			m_Hexagon = tempTrans.gameObject;
		}
				
		// Children named "old" and "old2" are hidden whenever they are present.
		tempTrans = m_Rotation2Trans.FindChild( "old" );
		if ( tempTrans != null )
		{
			tempTrans.gameObject.SetActive( false );
		}
		
		tempTrans = m_Rotation2Trans.FindChild( "old2" );
		if ( tempTrans != null )
		{
			tempTrans.gameObject.SetActive( false );
		}
		
		// All three shape children are hidden first, and then only the one that matches m_Type is
		// shown again below.
		if ( m_Triangle != null )
		{
			m_Triangle.gameObject.SetActive( false );
		}
		
		if ( m_Square != null )
		{
			m_Square.gameObject.SetActive( false );
		}
			
		if ( m_Hexagon != null )
		{
			m_Hexagon.gameObject.SetActive( false );
		}
		
		// The child for the piece's own type must exist; otherwise m_CurrentSprite stays null and
		// the scale line throws.
		if ( m_Type == PieceManager.TYPE.TRIANGLE )
		{
			if ( m_Triangle != null )
			{
				m_CurrentSprite = m_Triangle.gameObject;
			}
			
			// The scale is the requested size over the shape's reference size, so a size equal to
			// TRIANGLE_SIZE gives a scale of 1.
			m_CurrentSprite.transform.localScale = Vector3.one * ( m_Size / PieceManager.TRIANGLE_SIZE );
			m_SpriteCacheTrans = m_Triangle.transform;
			m_Triangle.gameObject.SetActive( true );
			
		}
		if (  m_Type == PieceManager.TYPE.SQUARE )
		{
			if ( m_Square != null )
			{
				m_CurrentSprite = m_Square.gameObject;
			}
			
			m_CurrentSprite.transform.localScale = Vector3.one * ( m_Size / PieceManager.SQUARE_SIZE );
			
			m_SpriteCacheTrans = m_Square.transform;
			m_Square.gameObject.SetActive( true );
		}
		if (  m_Type == PieceManager.TYPE.HEXAGON )
		{
			if ( m_Hexagon != null )
			{
				m_CurrentSprite = m_Hexagon.gameObject;
			}
			
			m_CurrentSprite.transform.localScale = Vector3.one * ( m_Size / PieceManager.HEXAGON_SIZE );
			
			m_SpriteCacheTrans = m_Hexagon.transform;
			m_Hexagon.gameObject.SetActive( true );
		}
		
		// Kept so that the fade-in in iTweenColor can grow the sprite back to this scale.
		m_BaseScale = m_CurrentSprite.transform.localScale;
		
		if ( m_CurrentSprite != null )
		{
			m_Renderer = m_CurrentSprite.renderer;
		}
		
		// The count label is moved under the shape sprite, so it follows the sprite's rotation and
		// scale from now on.
		m_FontCacheTrans.transform.parent = m_SpriteCacheTrans;
		m_FontCacheTrans.transform.localScale = Vector3.one;

		Vector2	pos = Vector2.zero;
		Vector3	rot = Vector3.zero;
		Quaternion	q = Quaternion.identity;
		
		// Starts at -1 so that, if GetPos does not set it, none of the triangle label offsets
		// below apply.
		int	reverseDirection = -1;
		PieceManager.GetPos( ref pos, ref q, ref rot, m_Type, m_Size, Number, m_Width, m_Height, width, height, ref reverseDirection );
		
		// The rotation from GetPos goes onto the shape sprite only; the root keeps its own
		// rotation.
		m_SpriteCacheTrans.localRotation = q;
		
		if (m_Type == PieceManager.TYPE.HEXAGON) {
			pos.y = pos.y - 85;
		} else {
			pos.y = pos.y - 30;
		}

		m_CacheTrans.localPosition = pos;

		if ( m_Renderer.materials.Length > 1 )
		{
			
		}
		else
		{
			m_Renderer.material.mainTexture = PixelTexture;
		}
		
		// UpdateFont sets the text and applies the count colour through the renderer found above.
		UpdateFont();
		
		// Set in world space, so the digits stay upright even though the sprite is rotated.
		m_SpriteFont.transform.rotation = Quaternion.identity;
		
		Vector3	vec = m_FontCacheTrans.transform.localPosition;
		
		// Squares and hexagons get a fixed label height. Triangles pick an offset from
		// reverseDirection 0, 1 or 2, and any other value leaves the label where it is.
		if ( m_Type == PieceManager.TYPE.SQUARE )
		{
			vec.y = -8;
		}
		
		if ( m_Type == PieceManager.TYPE.HEXAGON )
		{
			vec.y = -8;
		}
		
		if ( m_Type == PieceManager.TYPE.TRIANGLE )
		{
			if ( reverseDirection == 0 )
			{
				vec.x = 6;
				vec.y -= 4;
			}

			if ( reverseDirection == 2 )
			{
				vec.x = -6;
				vec.y = 0;
			}
			
			if ( reverseDirection == 1 )
			{
				vec.x = -vec.x;
				vec.y = 0;
			}
		}
		
		m_FontCacheTrans.transform.localPosition =  vec;

		// Every state class receives this piece as its owner, and the piece starts in WAIT, which
		// ChangeArrival requires.
		m_StateManager.AddState(  STATE.WAIT, typeof(PieceBase_Wait), this  );
		m_StateManager.AddState(  STATE.ARRIVAL, typeof(PieceBase_Arrival), this  );
		m_StateManager.AddState(  STATE.PLAY, typeof(PieceBase_Play), this  );
		m_StateManager.AddState(  STATE.DRAG, typeof(PieceBase_Drag), this  );
		m_StateManager.AddState(  STATE.FALL, typeof(PieceBase_Fall), this  );
		m_StateManager.AddState(  STATE.ROTATION_BACK, typeof(PieceBase_RotationBack), this  );
		m_StateManager.AddState(  STATE.ROTATION_CLOSE, typeof(PieceBase_RotationClose), this  );
		m_StateManager.AddState(  STATE.ROTATION_CLOSE_COMPLETE, typeof(PieceBase_RotationCloseComplete), this  );
		m_StateManager.AddState(  STATE.FADE_OUT, typeof(PieceBase_FadeOut), this  );
		m_StateManager.AddState(  STATE.FADE_OUT_COMPLETE, typeof(PieceBase_FadeOutComplete), this  );
		m_StateManager.AddState(  STATE.FADE_IN, typeof(PieceBase_FadeIn), this  );
		m_StateManager.AddState(  STATE.ROTATION_OPEN, typeof(PieceBase_RotationOpen), this  );
		ChangeState( STATE.WAIT );
	}
	
	/// <summary>
	/// Does nothing before Init has found a renderer.
	/// </summary>
	public void	SetReceiveShadow( bool enable )
	{
		if ( m_Renderer != null )
		{
			m_Renderer.receiveShadows = enable;
		}
	}
	
	/// <summary>
	/// Numbers for which PieceManager returns no object are skipped, so no link points at a missing
	/// piece.
	/// </summary>
	public void	SetLink( LinkData linkData )
	{
		PieceBase piece = Singleton<PieceManager>.I.GetObject( linkData.Number );
		
		if ( piece == null )
		{
			return;
		}
		
		LinkData2	link = new LinkData2();
		
		link.Piece = piece;
		link.Fold = linkData.Fold;
		
		m_LinkList.Add( link );
	}
	
	/// <summary>
	/// Every neighbour piece must already be registered in PieceManager, or that link is silently
	/// left out.
	/// </summary>
	public void	ApplyLink( PieceManager.TYPE type, int width, int height )
	{
		m_LinkList.Clear();
		
		List<LinkData>	list = new List<LinkData>();
		
		ApplyLink( ref list, type, Number, width, height );
		
		for ( int n = 0; n < list.Count; ++n )
		{
			SetLink( list[ n ] );
		}
	}
	
	/// <summary>
	/// Each call also resets the colour kind to WHITE and applies the count-based colour again, so
	/// changing the count always updates the colour as well.
	/// </summary>
	public void	UpdateFont()
	{
		if ( m_SpriteFont != null )
		{
			if ( Count > 0 )
			{
				m_SpriteFont.text = Count.ToString();
			}
			else
			{
				m_SpriteFont.text = string.Empty;
			}
		}
		
		if ( m_SpriteNumber != null )
		{
			// The separate number label is always cleared.
			m_SpriteNumber.text = string.Empty;
		}
		
		UpdateColor( COLOR.WHITE );
	}
	
	public void	UpdateColor( COLOR color )
	{
		m_ColorKind = color;
		
		if ( m_CurrentSprite != null )
		{
			Color curColor = Color.white;
			
			if ( m_ColorKind == COLOR.WHITE )
			{
				curColor = GetNowColor();
			}
			
			SetColor( curColor );
		}
	}
	
	/// <summary>
	/// With two or more materials only the first two are tinted; with one, the shared material
	/// property is used. The renderer must already exist.
	/// </summary>
	public void	SetColor( Color color )
	{
		if ( m_Renderer.materials.Length > 1 )
		{
			m_Renderer.materials[ 0 ].SetColor( "_Color", color );
			m_Renderer.materials[ 1 ].SetColor( "_Color", color );
		}
		else
		{
			m_Renderer.material.SetColor( "_Color", color );
		}
	}
	
	/// <summary>
	/// The count changes here but the base count does not, so the colour moves along the existing
	/// gradient.
	/// </summary>
	public void		AddCount( int count )
	{
		Count += count;
		UpdateFont();
	}
	
	/// <summary>
	/// baseCount is used only when applyColor is true; that path also fetches a new start and end
	/// colour from PieceManager for the new base.
	/// </summary>
	public void		SetCount( int count, int baseCount, bool applyColor )
	{
		m_Count = count;

		if ( applyColor )
		{
			m_BaseCount = baseCount;
			m_Color = Singleton<PieceManager>.I.GetPieceColor( m_Type, m_Number, m_BaseCount );
		}
		
		UpdateFont();
	}
	
	/// <summary>
	/// Adds the other piece's count to this one; the other piece's count is left unchanged.
	/// </summary>
	public void		AddPiece( PieceBase piece )
	{
		m_Count += piece.Count;
		UpdateFont();
	}
	
	/// <summary>
	/// The world position with z set to 0, so the depth offset of a fold does not change it; it
	/// returns zero before Init.
	/// </summary>
	public Vector3	GetPosition()
	{
		if ( m_CacheTrans == null )
		{
			return Vector3.zero;
		}
		
		Vector3	vec = m_CacheTrans.position;
		vec.z = 0;
		return vec;
	}
	
	/// <summary>
	/// Returns the first link to that number; fold is written only when a link is found.
	/// </summary>
	public bool	CheckLink( int number, ref FOLD fold )
	{
		for ( int n = 0; n < m_LinkList.Count; ++n )
		{
			if ( m_LinkList[ n ].Piece.Number == number )
			{
				fold = m_LinkList[ n ].Fold;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Compares against activeInHierarchy, so m_Active is updated only when the state in the
	/// hierarchy differs from the requested one.
	/// </summary>
	public void	SetActive( bool act )
	{
		if ( gameObject.activeInHierarchy != act )
		{
			gameObject.SetActive( act );
			m_Active = act;
		}
	}
	
	/// <summary>
	/// Each branch turns the grid number into a column and row, adds neighbour numbers with the
	/// fold that reaches them, and relies on the static SetLink to drop numbers outside
	/// 0..width*height-1 and duplicates.
	/// </summary>
	public static void	ApplyLink( ref List<LinkData>	list, PieceManager.TYPE type, int number, int width, int height )
	{
		if ( type == PieceManager.TYPE.HEXAGON )
		{
			int		y = number / width;
			int		x = number % width;
			int		max = width * height;
			
			// Hexagon columns alternate: even columns link diagonally to the row above and the
			// same row, odd columns to the same row and the row below. With width 5, number 7
			// (column 2, row 1) links to 1, 3, 6, 8, 2 and 12.
			if ( x % 2 == 0 )
			{
				if ( y != 0 && x != 0 )
				{
					SetLink( ref	list, number - width - 1, max, FOLD.HEXAGON_LEFT_UP );
				}
				
				// The row is not checked here; in row 0 the result is negative and SetLink rejects
				// it.
				if ( x != width - 1 && true )
				{
					SetLink( ref	list, number - width + 1, max, FOLD.HEXAGON_RIGHT_UP );
				}
				
				if ( x != 0 )
				{
					SetLink( ref	list, number - 1, max, FOLD.HEXAGON_LEFT_DOWN );
				}
				
				if ( x != width - 1 )
				{
					SetLink( ref	list, number + 1, max, FOLD.HEXAGON_RIGHT_DOWN );
				}
			}
			else
			{
				// With width 5, number 8 (column 3, row 1) links to 12, 14, 7, 9, 3 and 13.
				if ( y != height - 1 )
				{
					if ( x != 0 )
					{
						SetLink( ref	list, number + width - 1, max, FOLD.HEXAGON_LEFT_DOWN );
					}
					
					if ( x != width - 1 )
					{
						SetLink( ref	list, number + width + 1, max, FOLD.HEXAGON_RIGHT_DOWN );
					}
				}
				
				if ( x != 0 )
				{
					SetLink( ref	list, number - 1, max, FOLD.HEXAGON_LEFT_UP );
				}
				
				if ( x != width - 1 )
				{
					SetLink( ref	list, number + 1, max, FOLD.HEXAGON_RIGHT_UP );
				}
			}
			
			if ( y != 0 )
			{
				SetLink( ref	list, number - width, max, FOLD.HEXAGON_UP );
			}
			
			if ( y != height - 1  )
			{
				SetLink( ref	list, number + width, max, FOLD.HEXAGON_DOWN );
			}
		}
		
		if ( type == PieceManager.TYPE.SQUARE )
		{
			int		y = number / width;
			int		x = number % width;
			int		max = width * height;
			
			// Square neighbours: with width 5, number 12 links up to 7, left to 11, right to 13
			// and down to 17.
			if ( y != 0 )
			{
				SetLink( ref	list, number - width, max, FOLD.SQUARE_UP );
			}
			
			if ( x != 0 )
			{
				SetLink( ref	list, number - 1, max, FOLD.SQUARE_LEFT );
			}
			
			if ( x != width - 1 )
			{
				SetLink( ref	list, number + 1, max, FOLD.SQUARE_RIGHT );
			}
			
			if ( y != height - 1  )
			{
				SetLink( ref	list, number + width, max, FOLD.SQUARE_DOWN );
			}
		}
		
		if ( type == PieceManager.TYPE.TRIANGLE )
		{
			// Triangle neighbours use fixed offsets chosen by the position m inside the block.
			// Only m 0 and 2 have a column guard, and every other case relies on SetLink's range
			// check.
			int		m = number % PieceManager.TRIANGLE_BLOCK_NUM;
			int		x = number % width;
			int		max = width * height;
			
			if ( m == 0 )
			{
				SetLink( ref	list, number + 1, max, FOLD.TRIANGLE_LEFT );
				SetLink( ref	list, number + 3, max, FOLD.TRIANGLE_RIGHT );
					
					if ( x >= 4 )
					{
						SetLink( ref	list, number - 2, max, FOLD.TRIANGLE_DOWN );
					}
			}
			
			if ( m == 1 )
			{				
				SetLink( ref	list, number - 6, max, FOLD.TRIANGLE_DOWN );
				SetLink( ref	list, number - 1, max, FOLD.TRIANGLE_RIGHT );
				SetLink( ref	list, number + 1, max, FOLD.TRIANGLE_LEFT );
			}
			
			if ( m == 2 )
			{				
				SetLink( ref	list, number - 1, max, FOLD.TRIANGLE_RIGHT );
				SetLink( ref	list, number + 1, max, FOLD.TRIANGLE_LEFT );
				
					if ( x != width - 2 )
					{
						SetLink( ref	list, number + 2, max, FOLD.TRIANGLE_DOWN );
					}
			}
			
			if ( m == 3 )
			{				
				SetLink( ref	list, number - 3, max, FOLD.TRIANGLE_LEFT );
				SetLink( ref	list, number - 1, max, FOLD.TRIANGLE_RIGHT );
				SetLink( ref	list, number + 6, max, FOLD.TRIANGLE_DOWN );
			}
		}
	}
	/// <summary>
	/// Returns false and adds nothing when the number is out of range or already listed, so the
	/// first fold recorded for a number is kept.
	/// </summary>
	public static bool SetLink( ref List<LinkData> list, int number, int max, FOLD fold )
	{
		if( number < 0 || number >= max )
		{
			return false;
		}

		for( int i=0; i < list.Count; i++ )
		{
			if( list[i].Number == number )
			{
				return false;
			}
		}

		LinkData data = new LinkData();
		data.Number = number;
		data.Fold = fold;
		
		list.Add( data );
		
		return true;
	}
	
	/// <summary>
	/// Returns false for the numbers listed for the given type and kind, and true for everything
	/// else, including any kind without a list.
	/// </summary>
	public static bool	CheckNumber( PieceManager.TYPE type, PieceManager.KIND kind, int number )
	{
		
		if ( type == PieceManager.TYPE.TRIANGLE )
		{
			
			if ( kind == PieceManager.KIND.KIND_01 )
			{
				if ( number == 0 ||  number == 1 || number == 5 ||  number == 6 )
				{
					return false;
				}
				if ( number == 16 || number == 19 || number == 22 ||  number == 23 )
				{
					return false;
				}
			}

			if ( kind == PieceManager.KIND.KIND_02 )
			{
				if ( number == 0 ||  number == 1 || number == 14 ||  number == 16 || number == 19 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_03 ) 
			{
				if ( number == 5 ||  number == 6 || number == 16 || number == 19  )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_04 ) 
			{
				if ( number == 10 ||  number == 12 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_05 ) 
			{
				if ( number == 0 ||  number == 1 || number == 8 || number == 14 ||  number == 22 || number == 23 )
				{
					return false;
				}
			}

			if ( kind == PieceManager.KIND.KIND_06 ) 
			{
				if ( number == 12 || number == 13 || number == 14 ||  number == 15 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_07 ) 
			{
				if ( number == 0 || number == 1 || number == 14 ||  number == 15 || 
					 number == 20 || number == 21 || number == 22 || number == 23 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_08 ) 
			{
				if ( number == 5 || number == 6 || number == 8 ||  number == 14 ||
					 number == 22 || number == 23 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_09 ) 
			{
				if ( number == 8 || number == 14 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_10 ) 
			{
				if ( number == 5 || number == 6 || number == 10 ||  number == 12 ||
					 number == 16 ||  number == 19 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_11 ) 
			{
				if ( number == 5 || number == 8 ||  number == 10 || 
					 number == 23 )
				{
					return false;
				}
			}
						
			if ( kind == PieceManager.KIND.KIND_12 ) 
			{
				if ( number == 7 || number == 8 || number == 13 || number == 14 ||
					 number == 15 || number == 21 )
				{
					return false;
				}
			}
		}
		
		if ( type == PieceManager.TYPE.SQUARE )
		{
			if ( kind == PieceManager.KIND.KIND_01 )
			{
			}
			
			if ( kind == PieceManager.KIND.KIND_02 )
			{
				if ( number == 6 || number == 8 ||  number == 16 ||  
					 number == 18 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_03 )
			{
				if ( number == 5 ||  number == 10 || number == 14 ||  number == 19 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_04 )
			{
				if ( number == 12 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_05 )
			{
				if ( number == 7 ||  number == 11 || number == 12 || number == 13 || number == 17 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_06 )
			{
				if ( number == 6 || number == 8 || number== 12 || number == 16 || number == 18 )
				{
					return false;
				}
			}

			if ( kind == PieceManager.KIND.KIND_07 ) 
			{
				if ( number == 0 || number == 4 ||  number == 20 || 
					 number == 24 ||  number == -1 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_08 )
			{
				if ( number == 5 || number == 6 || number== 7 || number == 17 || number == 18 || number == 19 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_09 ) 
			{
				if ( number == 6 || number == 7 || number == 8 || number == 16 || number == 17 || number == 18 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_10 )
			{
				if ( number == 0 ||  number == 13 || number == 14 || number == 20 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_11 )
			{
				if ( number == 2 ||  number == 10 || number == 14 || number == 22 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
						
			if ( kind == PieceManager.KIND.KIND_12 )
			{
				if ( number == 4 ||  number == 8 || number == 16 || number == 20 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_13 ) 
			{
				if ( number == 6 || number == 7 || number== 11 || number == 12 || number == 13 || number == 17 || number == 18 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_14 )
			{
				if ( number == 3 ||  number == 21 || number == -1 ||  number == -1 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
    	
			if ( kind == PieceManager.KIND.KIND_15 )
			{
				if ( number == 7 ||  number == 12 || number == 16 || number == 18 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_16 )
			{
				if ( number == 0 ||  number == 10 || number == 14 || number == 24 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_17 )
			{
				if ( number == 7 ||  number == 12 || number == 17 || 
					 number == -1 ||  number == -1 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_18 )
			{
				if ( number == 6 ||  number == 10 || number == 11 || number== 13 ||
					 number == 14 || number == 18 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_19 )
			{
				if ( number == 6 ||  number == 8 ||  number == 11 || number== 12 ||
					 number == 13 || number == 16 || number == 18 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_20 )
			{
				if ( number == 9 ||  number == 11 || number == 13 || number == 15 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_21 )
			{
				if ( number == 5 ||  number == 9 || number == 12 || number == 15 || 
					 number == 19 ||  number == -1 )
				{
					return false;
				}
			}
		}
		
		// For hexagons, these numbers are rejected for every kind before the per-kind lists are
		// checked.
		if ( type == PieceManager.TYPE.HEXAGON )
		{
			if ( number == 21 || number == 23 || number == 25  || number == 26 || number == 27 || number == 28 || number == 29 )
			{
				return false;
			}
			
			if ( kind == PieceManager.KIND.KIND_01 )
			{			
			}
			
			if ( kind == PieceManager.KIND.KIND_02 )
			{
				if ( number == 6 || number == 12 ||  number == 8 || 
					 number == 11 ||  number == 13 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_03 ) 
			{
				if ( number == 12 || number == -1 ||  number == -1 || 
					 number == -1 ||  number == -1 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_04 )
			{
				if ( number == 10 ||  number == 14 || number == -1 || number == -1 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_05 )
			{
				if ( number == 5 ||  number == 9 || number == 15 || number == 19 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_06 )
			{
				if ( number == 2 ||  number == 7 || number == 17 || number == 22 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_07 ) 
			{
				if ( number == 6 ||  number == 11 || number == 8 || number == 13 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_08 ) 
			{
				if ( number == 12 ||  number == 17 || number == 11 || number == 13 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_09 ) 
			{
				if ( number == 11 ||  number == 8 || number == -1 || number == -1 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_10 )
			{
				if ( number == 1 || number == 3 || number == 16 ||  number == 18 ||
					 number == -1 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_11 )
			{
				if ( number == 6 || number == 8 || number == -1 || number == -1 ||
					 number == -1 || number == -1 )
				{
					return false;
				}
			}
						
			if ( kind == PieceManager.KIND.KIND_12 )
			{
				if ( number == 0 ||  number == 4 || number == 20 || number == 24 ||
					 number == -1 ||  number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_13 ) 
			{
				if ( number == 0 ||  number == 4 || number == 20 || number == 24 || 
					number == 12 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_14 ) 
			{
				if ( number == 0 ||  number == 4 || number == 8 || number == 9 || 
					number == 15 || number == 11 || number == 20 || number == 24 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_15 )
			{
				if ( number == 5 ||  number == 19 || number == -1 || number == -1 ||
					number == -1 ||  number == -1 )
				{
					return false;
				}
			}
    	
			if ( kind == PieceManager.KIND.KIND_16 )
			{
				if ( number == 2 ||  number == 22 || number == -1 || number == -1 ||
					 number == -1 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_17 )
			{
				if ( number == 5 ||  number == 19 || number == 2 || number == 22 ||
					 number == -1 || number == -1 )
				{
					return false;
				}
			}
			
			if ( kind == PieceManager.KIND.KIND_18 )
			{
				if ( number == 0 ||  number == 4 || number == 20 || number == 24 ||
					 number == 11 || number == 8 )
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// With startFlag true the sprite shrinks to zero in x and y. With startFlag false the piece is
	/// reactivated, given a count of 1 with its colour fetched again from the base count, and grown
	/// back to BaseScale. Either way the tween runs for speed seconds in local space.
	/// </summary>
	public void	iTweenColor( bool startFlag, float speed )
	{
		Vector3		scale = Vector3.one;
		
		m_FadeFinish = false;
		
		if ( startFlag )
		{
			scale = new Vector3( 0, 0, 1 );
			
			m_RotationColorStart = m_Renderer.material.color;
			m_RotationColorEnd = new Color(  m_RotationColorStart.r, m_RotationColorStart.g, m_RotationColorStart.b, 0 );
		}
		else
		{
			scale = m_BaseScale;
			
			m_RotationColorStart = m_Renderer.material.color;
			m_RotationColorEnd = new Color(  m_RotationColorStart.r, m_RotationColorStart.g, m_RotationColorStart.b, 1 );

			SetActive( true );
			SetCount( 1, m_BaseCount, true );
		}
		
		iTween.ScaleTo( m_CurrentSprite.gameObject, iTween.Hash( 
			"scale", scale, 
			"time", speed,	
			"islocal", true,
			"oncomplete", (Action)(() => {
					// The completion callback marks the fade finished and sets the count to 0
					// without changing the base count.
					m_FadeFinish = true;
					SetCount( 0, 0, false );
					})
			) );
	}
	
	/// <summary>
	/// Unfolds from 1 to 0. The fold argument goes unused; the callback reads m_ChangeRotation on
	/// every tick.
	/// </summary>
	public void	iTweenRotation( FOLD fold, float speed )
	{
		m_RotationFinish = false;
		
		// The hinge value runs from 1 to 0, so the piece turns from 180 degrees back to flat;
		// RotationFinish becomes true when the tween ends.
		iTween.ValueTo ( m_Rotation2Trans.gameObject, iTween.Hash(
					"from", 1.0f, 
					"to", 0.0f,
					"time", speed,
					"looptype", iTween.LoopType.none,
					"onupdate", (Action<float>)((c) => {
							SetRotation( m_ChangeRotation, c );		
							}),
					"oncomplete", (Action)(() => {
						m_RotationFinish = true;
						})
					));
	}
	
	/// <summary>
	/// The value is clamped first, so 1.4 becomes 1 (180 degrees) and 0.5 gives 90 degrees about
	/// the axis that ApplyRotation set.
	/// </summary>
	public void	SetRotation( FOLD fold, float val )
	{
		val = Mathf.Clamp( val, 0.0f, 1.0f );
		m_RotationProgress = val;

		if ( fold != FOLD.NONE )
		{
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 180 * val, m_AxisVector );
		}
	}

	/// <summary>
	/// With dragOnly set, the restore only runs while the piece is in DRAG. The fold is cleared before
	/// any early return, so SetRotation stops turning even when nothing is restored.
	/// </summary>
	public void RestoreRotation( bool dragOnly = false )
	{
		m_ChangeRotation = FOLD.NONE;

		if ( m_ApplyRotationFlag == false )
		{
			return;
		}

		if ( dragOnly )
		{
			if ( GetCurrentStateNo() != PieceBase.STATE.DRAG )
			{
				return;
			}
		}

		// Every transform saved by ApplyRotation is written back, and the saved colour is applied
		// again.
		m_Rotation2Trans.localPosition = m_RestoreRotation2Pos;
		m_Rotation2Trans.localRotation = m_RestoreRotation2Qua;
		m_Rotation1Trans.localRotation = m_RestoreRotation1Qua;
		
		m_CurrentSprite.transform.localRotation = m_RestoreSpriteQua;
		m_CurrentSprite.transform.localPosition = m_RestoreSpritePos;
		m_CacheTrans.localPosition = m_RestoreCurrentPos;
		
		SetColor( m_RestoreColor );
		
		m_ApplyRotationFlag = false;
	}
	/// <summary>
	/// Saves every transform and the colour first so RestoreRotation can undo the fold; the saved
	/// values are overwritten on each call, so calling it twice loses the first state.
	/// </summary>
	public void ApplyRotation( FOLD fold )
	{
		float	checkSize = 0;
		m_ChangeRotation = fold;

		m_ApplyRotationFlag = true;
		
		m_RestoreCurrentPos = m_CacheTrans.localPosition;
		m_RestoreSpritePos = m_CurrentSprite.transform.localPosition;
		m_RestoreSpriteQua = m_CurrentSprite.transform.localRotation;
		m_RestoreRotation1Qua = m_Rotation1Trans.localRotation;
		m_RestoreRotation2Qua = m_Rotation2Trans.localRotation;
		m_RestoreRotation2Pos = m_Rotation2Trans.localPosition;
		m_RestoreColor = m_Renderer.material.color;
		
		// The root is moved by DragDepth along z only after its position has been saved, so
		// restoring the saved position removes the offset.
		m_CacheTrans.localPosition += new Vector3( 0, 0, DragDepth );
		// The sprite is reset to identity at the origin under Rotation2, so the hinge offsets
		// below fully decide where it sits.
		m_CurrentSprite.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
		m_CurrentSprite.transform.localPosition = Vector3.zero;


		if ( m_Type == PieceManager.TYPE.TRIANGLE )
		{
			// Triangle hinge distance is the size divided by the square root of 2; for example, a
			// size of 100 gives about 70.7.
			checkSize = Mathf.Sqrt( m_Size * m_Size / 2 );
			

			// The position in the block selects a fixed z turn of Rotation1, and the triangle axes
			// below are read in that turned frame.
			if ( ( Number % PieceManager.TRIANGLE_BLOCK_NUM ) == 0 )
			{
				m_Rotation1Trans.localRotation = Quaternion.Euler( 0, 0, 270 );
			}

			if ( ( Number % PieceManager.TRIANGLE_BLOCK_NUM ) == 1 )
			{
				m_Rotation1Trans.localRotation = Quaternion.Euler( 0, 0, 180 );
			}

			if ( ( Number % PieceManager.TRIANGLE_BLOCK_NUM ) == 2 )
			{
				m_Rotation1Trans.localRotation = Quaternion.Euler( 0, 0, 90 );
			}

			if ( ( Number % PieceManager.TRIANGLE_BLOCK_NUM ) == 3 )
			{
				m_Rotation1Trans.localRotation = Quaternion.Euler( 0, 0, 0 );
			}
		}
		
		// Square folds use m_Size directly, so checkSize is not set for them.
		if ( m_Type == PieceManager.TYPE.SQUARE )
		{
		}
		
		if ( m_Type == PieceManager.TYPE.HEXAGON )
		{			
			// Only the hexagon up and down folds use this distance; the diagonal ones use m_Size /
			// 2.
			checkSize = m_Size * 3 * Mathf.Abs( Mathf.Sin( 60 ))  * 0.98f;
		}
		
		// Each fold moves Rotation2 onto the hinge edge and the sprite by the opposite amount, so
		// at angle 0 nothing moves on screen. A square UP fold with size 100 puts Rotation2 at
		// (0,50) and the sprite at (0,-50). A fold that matches no branch leaves the previous axis
		// and the hinge where it was.
		if ( fold == FOLD.TRIANGLE_LEFT )
		{
			m_AxisVector = new Vector3( 0.5f, 0.5f, 0 );
			m_Rotation2Trans.localPosition = new Vector3( -checkSize,  -checkSize / 2, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( checkSize, checkSize / 2, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.TRIANGLE_RIGHT )
		{
			m_AxisVector = new Vector3( 0.5f, -0.5f, 0 );
			m_Rotation2Trans.localPosition = new Vector3( checkSize,  -checkSize / 2, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( -checkSize, checkSize / 2, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.TRIANGLE_DOWN )
		{
			m_AxisVector = new Vector3( -1, 0, 0 );
			m_Rotation2Trans.localPosition = new Vector3( 0,  -checkSize / 2, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( 0, checkSize / 2, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.SQUARE_UP )
		{
			m_AxisVector = new Vector3( 1, 0, 0 );
			m_Rotation2Trans.localPosition = new Vector3( 0,  m_Size / 2, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( 0, -m_Size / 2, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.SQUARE_DOWN )
		{
			m_AxisVector = new Vector3( -1, 0, 0 );
			m_Rotation2Trans.localPosition = new Vector3( 0,  -m_Size / 2, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( 0, m_Size / 2, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.SQUARE_LEFT )
		{
			m_AxisVector = new Vector3( 0, 1, 0 );
			m_Rotation2Trans.localPosition = new Vector3( -m_Size / 2,  0, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( m_Size / 2, 0, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.SQUARE_RIGHT )
		{
			m_AxisVector = new Vector3( 0, -1, 0 );
			m_Rotation2Trans.localPosition = new Vector3( m_Size / 2,  0, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( -m_Size / 2, 0, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.HEXAGON_UP )
		{
			m_AxisVector = new Vector3( 1, 0, 0 );

			m_Rotation2Trans.localPosition = new Vector3( 0,  checkSize / 2, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( 0, -checkSize / 2, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.HEXAGON_DOWN )
		{
			m_AxisVector = new Vector3( -1, 0, 0 );

			m_Rotation2Trans.localPosition = new Vector3( 0,  -checkSize / 2, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( 0, checkSize / 2, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		if ( fold == FOLD.HEXAGON_LEFT_DOWN )
		{
			// The diagonal hexagon axes are up or down turned by 30 or 150 degrees about z.
			m_AxisVector = Quaternion.Euler( 0, 0, 30 ) * Vector3.up;

			m_Rotation2Trans.localPosition = new Vector3( -m_Size / 2,  0, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( m_Size / 2, 0, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.HEXAGON_LEFT_UP )
		{
			m_AxisVector = Quaternion.Euler( 0, 0, 150 ) * Vector3.down;

			m_Rotation2Trans.localPosition = new Vector3( -m_Size / 2,  0, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( m_Size / 2, 0, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.HEXAGON_RIGHT_DOWN )
		{
			m_AxisVector = Quaternion.Euler( 0, 0, 150 ) * Vector3.up;

			m_Rotation2Trans.localPosition = new Vector3( m_Size / 2,  0, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( -m_Size / 2, 0, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
		
		if ( fold == FOLD.HEXAGON_RIGHT_UP )
		{
			m_AxisVector = Quaternion.Euler( 0, 0, 30 ) * Vector3.down;

			m_Rotation2Trans.localPosition = new Vector3( m_Size / 2,  0, 0 );
			m_CurrentSprite.transform.localPosition = new Vector3( -m_Size / 2, 0, 0 );
			m_Rotation2Trans.localRotation = Quaternion.AngleAxis( 0, m_AxisVector );
		}
	}
	
	/// <summary>
	/// Allowed only from PLAY. It clears the fold progress and records the sprite's forward and up
	/// vectors as the frame for this drag.
	/// </summary>
	public bool	ChangeDrag()
	{	
		if ( GetCurrentStateNo() != PieceBase.STATE.PLAY )
		{
			return false;
		}
		
		m_RotationProgress = 0.0f;
		
		m_DragForward = m_CurrentSprite.transform.forward;
		m_DragUpper = m_CurrentSprite.transform.up;
		
		ChangeState( STATE.DRAG );
		
		return true;
	}
	
	/// <summary>
	/// Allowed only from DRAG.
	/// </summary>
	public bool	ChangeRotationBack()
	{
		if ( GetCurrentStateNo() != PieceBase.STATE.DRAG )
		{
			return false;
		}
		
		ChangeState( STATE.ROTATION_BACK );	
		
		return true;
	}
	
	/// <summary>
	/// Switches to FADE_OUT from any state and always returns true.
	/// </summary>
	public bool	ChangeFadeOut()
	{
		ChangeState( STATE.FADE_OUT );
		return true;
	}

	/// <summary>
	/// Creates one of two effects at the piece's world position, depending on finish.
	/// </summary>
	public void	PlayEffect( bool finish )
	{
		if ( finish == false )
		{
			Singleton<EffectManager>.I.Create( "ClashEffect_00_blue", m_CacheTrans.position );
		}
		else
		{
			Singleton<EffectManager>.I.Create( "ClashEffect_01_blue", m_CacheTrans.position );
		}
	}
	
	/// <summary>
	/// Allowed only from FADE_OUT_COMPLETE; the speed is stored for the fade-in.
	/// </summary>
	public	bool	ChangeFadeIn( float speed )
	{
		if ( GetCurrentStateNo() != STATE.FADE_OUT_COMPLETE )
		{
			return false;
		}

		m_RewindSpeed = speed;
		
		ChangeState( STATE.FADE_IN );
		
		return true;
	}
	
	/// <summary>
	/// From DRAG or PLAY, the piece goes straight to ROTATION_CLOSE_COMPLETE.
	/// </summary>
	public	bool	ChangeRotationClose( FOLD fold )
	{
		if ( GetCurrentStateNo() != STATE.DRAG && GetCurrentStateNo() != STATE.PLAY )
		{
			return false;
		}
		
		ChangeState( STATE.ROTATION_CLOSE_COMPLETE );
		
		return true;
	}
	
	/// <summary>
	/// Allowed only from ROTATION_CLOSE_COMPLETE. It reactivates the piece and starts the unfold
	/// tween for the stored fold. If a pile piece was recorded, this piece takes that count plus
	/// one (3 becomes 4) and the pile piece drops to 0.
	/// </summary>
	public	bool	ChangeRotationOpen( float speed )
	{
		if ( GetCurrentStateNo() != STATE.ROTATION_CLOSE_COMPLETE )
		{
			return false;
		}

		m_RewindSpeed = speed;
		
		SetActive( true );
		
		iTweenRotation( m_ChangeRotation, m_RewindSpeed );
		if ( m_PilesPiece != null )
		{
			SetCount( m_PilesPiece.Count + 1, 0, false );
			m_PilesPiece.SetCount( 0, 0, false );
		}
		m_PilesPiece = null;
		ChangeState( STATE.ROTATION_OPEN );
		
		return true;
	}
	
	/// <summary>
	/// Switches to FALL from any state and always returns true.
	/// </summary>
	public	bool	ChangeFall()
	{
		ChangeState( STATE.FALL );
		return true;
	}
	
	/// <summary>
	/// Allowed only from WAIT, which is where Init leaves the piece.
	/// </summary>
	public	bool	ChangeArrival( float wait, float arrival )
	{
		if ( GetCurrentStateNo() != STATE.WAIT )
		{
			return false;
		}
		
		m_ArrivalWaitTime = wait;
		m_ArrivalTime = arrival;
		
		ChangeState( STATE.ARRIVAL );
		
		return true;
	}
	
	/// <summary>
	/// Measures the drag direction against the sprite's up vector recorded at drag start, as an
	/// angle from 0 to 360 around the recorded forward vector, and then picks the shape's fold
	/// sector.
	/// </summary>
	public FOLD		GetFold( Vector3 dir2 )
	{
		Vector3	vec1 = m_DragUpper;
		Vector3	vec2 = m_DragForward;
		
		Vector3	vec11 = Quaternion.AngleAxis( CurrentSprite.transform.rotation.z, vec2 ) * vec1;

		vec11.Normalize();
		dir2.Normalize();
		
		// A zero-length direction stays zero after normalising, so no fold is chosen.
		if ( dir2.magnitude <= 0 )
		{
			return FOLD.NONE;
		}

		
		Quaternion	qua1 = Quaternion.identity;
		Quaternion	qua2 = Quaternion.identity;
		
		Vector3	checkVec = Vector3.Cross( dir2, vec11 );
			
		qua1.SetLookRotation( vec11, vec2 );
		qua2.SetLookRotation( dir2, vec2 );
		
		// Quaternion.Angle only gives 0 to 180 degrees, so a negative cross product z mirrors it
		// to the other side; for example, 40 becomes 320.
		float	angle = Quaternion.Angle( qua1, qua2 );
		if ( checkVec.z == 0 ){}
		else if ( checkVec.z > 0 ){}
		else
		{
			if ( checkVec.z < 0 )
			{
				angle = 180 + ( 180 - angle );
			}			
		}

		if ( m_Type == PieceManager.TYPE.TRIANGLE )
		{
			// Triangles have gaps between sectors, such as 0 to 10 and 80 to 100, and those angles
			// return NONE.
			if ( ( angle >= 10 &&  angle <=  80 ) )
			{
				return FOLD.TRIANGLE_RIGHT;
			}

			if ( ( angle >= 280 &&  angle <=  350 ) )
			{
				return FOLD.TRIANGLE_LEFT;
			}

			if ( ( angle >= 100 &&  angle <=  260 ) )
			{
				return FOLD.TRIANGLE_DOWN;
			}
		}
		
		if ( m_Type == PieceManager.TYPE.SQUARE )
		{
			// Squares use four 90-degree sectors, and a boundary goes to the earlier test, so 45
			// gives UP.
			if ( angle >= 315 || angle <= 45 )
	        {
	            return FOLD.SQUARE_UP;
	        }
			
			if ( angle >= 45 && angle <= 135 )
			{
				return FOLD.SQUARE_RIGHT;
			}
			
			if ( angle >= 135 && angle <= 225 )
			{
				return FOLD.SQUARE_DOWN;
			}
			
			if ( angle >= 225 && angle <= 315 )
			{
				return FOLD.SQUARE_LEFT;
			}
		}
		
		if ( m_Type == PieceManager.TYPE.HEXAGON )
		{
			// Hexagons use six 60-degree sectors, and a boundary goes to the earlier test, so 30
			// gives UP.
			if ( angle >= 330 || angle <= 30 )
	        {
	            return FOLD.HEXAGON_UP;
	        }
			
			if ( angle >= 30 && angle <= 90 )
			{
				return FOLD.HEXAGON_RIGHT_UP;
			}
			
			if ( angle >= 90 && angle <= 150 )
			{
				return FOLD.HEXAGON_RIGHT_DOWN;
			}
			
			if ( angle >= 150 && angle <= 210 )
			{
				return FOLD.HEXAGON_DOWN;
			}
			
			if ( angle >= 210 && angle <= 270 )
			{
				return FOLD.HEXAGON_LEFT_DOWN;
			}
			
			if ( angle >= 270 && angle <= 330 )
			{
				return FOLD.HEXAGON_LEFT_UP;
			}
		}
		
		return FOLD.NONE;
	}
	
	/// <summary>
	/// The drag length that counts as a full fold: for example, a square of size 100 needs 85.
	/// </summary>
	public float GetHitSize()
	{
		if ( PieceType == PieceManager.TYPE.TRIANGLE )
		{
	        return Size * 0.5f; 
		}

        // それ以外は大体足りそう
        if ( PieceType == PieceManager.TYPE.SQUARE )
        {
            return Size * 0.85f;
        }

        if ( PieceType == PieceManager.TYPE.HEXAGON )
        {
            return Size * 0.71f;
        }

        return Size;
	}
	
	/// <summary>
	/// A NaN length counts as 0. For example, a square of size 100 dragged 42.5 reaches progress
	/// 0.5, which is a 90-degree turn.
	/// </summary>
	public void	ApplyDrag( FOLD fold, Vector3 dir )
	{
		float	len = dir.magnitude;
		
		if ( float.IsNaN( len ) )
		{
			len = 0;
		}
		
		float	progress = len / GetHitSize();
		
		progress = Mathf.Clamp( progress, 0.0f, 1.0f );
		
		SetRotation( fold, progress );
	}
	
	/// <summary>
	/// True only when a linked neighbour in that direction has a count of 0 and is in PLAY.
	/// </summary>
	public bool	CheckDragDir( FOLD fold )
	{
		for ( int n = 0; n < m_LinkList.Count; ++n )
		{
			if ( m_LinkList[ n ].Fold != fold )
			{
				continue;
			}

			if ( m_LinkList[ n ].Piece.Count != 0 )
			{
				continue;
			}

			if ( m_LinkList[ n ].Piece.GetCurrentStateNo() != STATE.PLAY )
			{
				continue;
			}

			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A count of 0 uses PieceManager's colour, and counts and bases of 1 or less use the start
	/// colour. Otherwise t = (count-1)/(base-1): count 3 with base 5 gives the midpoint, count 1
	/// gives the end colour, and counts at or above the base give the start colour.
	/// </summary>
	public Color	GetNowColor()
	{
		if ( m_Count == 0 )
		{
			return Singleton<PieceManager>.I.GetColor( m_Type, m_Number, m_Count );
		}
		
		if ( m_Count <= 1 && m_BaseCount <= 1 )
		{
			return m_Color.startColor;
		}
		
		float	t = Mathf.Clamp( (float)( m_Count - 1 ) / (float)( m_BaseCount - 1 ), 0, 1 );
		
		return Color.Lerp( m_Color.endColor, m_Color.startColor, t );
	}

	/// <summary>
	/// Read and cleared by ChangeRotationOpen.
	/// </summary>
	public void SetPilePiece( PieceBase piece )
	{
		m_PilesPiece = piece;
	}

	/// <summary>
	/// Turns the hinge axis into the frame of the drag-start forward and up vectors.
	/// </summary>
	public Vector3 GetAxisVector()
	{
		return Quaternion.LookRotation( m_DragForward, m_DragUpper ) * m_AxisVector;
	}
}
