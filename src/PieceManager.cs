/*
 * Keeps the board's pieces in a list and a dictionary keyed by number, builds them from a prefab,
 * and answers board-wide questions about state, completion and arrival. ApplyLink reaches only
 * pieces already created, and Clear destroys every piece and empties both collections. Touch input
 * goes through TouchCheck, which picks a playable piece, and ApplyDrag, which folds that piece
 * toward a linked white neighbour with a zero count. Color lookups give checkerboard defaults or
 * colors chosen by count, and GetPos lays out triangle, square and hexagon grids.
 */
using UnityEngine;
using System.Collections.Generic;

public class PieceManager : Singleton<PieceManager> {
	/// <summary>
	/// NUM follows the last real kind, so it equals the count of kinds, 21.
	/// </summary>
	public enum KIND : int {
		KIND_01		=0,
		KIND_02		,
		KIND_03		,
		KIND_04		,
		KIND_05		,
		KIND_06		,
		KIND_07		,
		KIND_08		,
		KIND_09		,
		KIND_10		,
		KIND_11		,
		KIND_12		,
		KIND_13		,
		KIND_14		,
		KIND_15		,
		KIND_16		,
		KIND_17		,
		KIND_18		,
		KIND_19		,
		KIND_20		,
		KIND_21		,
		NUM			,
	};
	/// <summary>
	/// NUM equals the count of board shapes, 3.
	/// </summary>
	public enum TYPE : int {
		TRIANGLE	=0,
		SQUARE		,
		HEXAGON		,
		NUM			,
	};
	/// <summary>
	/// GetPos uses number % TRIANGLE_BLOCK_NUM to choose one of four triangle orientations, and
	/// GetDefaultColor uses TRIANGLE_WIDTH and TRIANGLE_BLOCK_NUM for color parity.
	/// </summary>
	public const int	TRIANGLE_WIDTH		= 8;
	public const int	TRIANGLE_HEIGHT		= 3;
	public const int	TRIANGLE_BLOCK_NUM	= 4;
	public const float	TRIANGLE_SIZE		= 150;
	
	public const int	SQUARE_WIDTH		= 5;
	public const int	SQUARE_HEIGHT		= 5;
	public const float	SQUARE_SIZE			= 80;
	
	public const int	HEXAGON_WIDTH		= 5;
	public const int	HEXAGON_HEIGHT		= 6;
	public const float	HEXAGON_SIZE		= 108;

	public const int	FIRST_NUM			= 2;

	public GameObject 	PiecePrefab;
	/// <summary>
	/// The PieceDefault*Color arrays give the count-zero colors for each board shape; only types
	/// other than the three shapes reach PieceDefaultColor[0].
	/// </summary>
	public Color[]		PieceDefaultColor;
	public Color[]		PieceDefaultTriangleColor;
	public Color[]		PieceDefaultSquareColor;
	public Color[]		PieceDefaultHexagonColor;
	/// <summary>
	/// GetColor indexes these by count, and counts past the end use the last entry.
	/// </summary>
	public Color[]		PieceColor;
    /// <summary>
    /// GetPieceColor indexes these start/end pairs by count, with the same clamping to the last
    /// entry.
    /// </summary>
    public cPieceColor[] SettingTriangleColor;
    public cPieceColor[] SettingSquareColor;
    public cPieceColor[] SettingHexagonColor;
	/// <summary>
	/// GetSize returns these inspector-editable sizes, which default to the constants above.
	/// </summary>
	public float		TriangleSize	= TRIANGLE_SIZE;
	public float		SquareSize		= SQUARE_SIZE;
	public float		HexagonSize		= HEXAGON_SIZE;

	// リスト
    private List<PieceBase>	m_PieceList = new List<PieceBase>();
	// ディクショナリー
	private Dictionary<int,PieceBase> m_PieceDic = new Dictionary<int,PieceBase>();

	// 幅
	private int	m_Width;
	// 高さ
	private int	m_Height;

	public exSpriteFont StageText;

	/// <summary>
	/// It is serializable so the Setting*Color arrays can be edited in the inspector; both colors
	/// default to white, so each fallback new cPieceColor() is a white pair.
	/// </summary>
	[System.Serializable]
	public class cPieceColor {
		public Color startColor = Color.white;
		public Color endColor = Color.white;
	}

	//==================================================================
	//! <summary>
	//! アクセサ
	//! </summary>
	public int Width { get { return m_Width; } }
	//! <summary>
	//! アクセサ
	//! </summary>
	public int Height { get { return m_Height; } }
	//! <summary>
	//! アクセサ
	//! </summary>
	public List<PieceBase> PieceList { get { return m_PieceList; } }
	//! <summary>
	//! アクセサ
	//! </summary>
	public Dictionary<int,PieceBase> PieceDic { get { return m_PieceDic; } }
	//==================================================================

	void Start() {
		// The stage label is hidden whenever Property.release is set.
		if ( Property.release ) {
			StageText.gameObject.SetActive(false);
		}
	}

	//==================================================================
	//! <summary>
	//! 作成する
	//! </summary>
	public PieceBase Create(int count,int number,int pathCount,int blockNumber,TYPE type,KIND kind,int width,int height,float size ) {
		// Width and height are stored before any early return, so even a failed create updates the
		// manager's board size.
		m_Width		= width;
		m_Height	= height;
		if ( PiecePrefab == null ) { return null; }
		GameObject obj = Instantiate( PiecePrefab ) as GameObject;
		if ( obj ==  null ) { return null; }
		// 親子
		obj.transform.parent = GameController.I.PieceRootObject.transform;
		// アタッチ
		PieceBase work = obj.GetComponent< PieceBase >();
		// After this check the piece is initialized and added to the list, then to the dictionary;
		// a repeated number makes Dictionary.Add throw, so numbers must be unique until Clear. A
		// null return means neither collection changed.
		if ( work == null ) { return null; }
		// 初期化
		work.Init(count,number,pathCount,blockNumber,type,kind,width,height,size );
		// 追加
		m_PieceList.Add( work );
		// ディクショナリー
		m_PieceDic.Add(number,work);
		return work;
	}

	//==================================================================
	//! <summary>
	//! クリア
	//! </summary>
	public void Clear() {
		// Unity's Destroy takes effect at the end of the frame, so the objects remain briefly
		// after both collections are already empty.
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			Destroy( m_PieceList[i].gameObject );
		}
		// クリアする
		m_PieceList.Clear();
		// ディクショナリー
		m_PieceDic.Clear();
	}

	//==================================================================
	//! <summary>
	//! リンクを設定する
	//! </summary>
	public void ApplyLink( TYPE type,int width,int height ) {
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			m_PieceList[i].ApplyLink(type,width,height);
		}
	}

	//==================================================================
	//! <summary>
	//! 一番近くにある塊を検索する
	//! </summary>
	public PieceBase GetNearObj(Vector3 pos) {
		// Returns the closest piece whose XY distance from pos is under 32, or null if none is
		// that close. The 999 start value only has to exceed that limit. For example, pieces at 10
		// and 20 give the one at 10, and pieces at 32 and 50 give null.
		float kyori = 999;
		float work = 999;
		Vector3 posWork = Vector3.zero;
		PieceBase piece = null;
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			posWork = m_PieceList[i].GetPosition();
			// Z is zeroed on both points so depth does not count toward the distance.
			pos.z = 0;
			posWork.z = 0;
			work = Vector3.Distance(pos,posWork);
			if ( work >= 32 ) { continue; }
			if ( kyori > work ) {
				kyori	= work;
				piece	= m_PieceList[i];
			}
		}
		return piece;
	}

	//==================================================================
	//! <summary>
	//! オブジェクトを取得する
	//! </summary>
	public PieceBase GetObject(int number) {
		// Returns null for an unknown number instead of letting the indexer throw.
		if ( !PieceDic.ContainsKey(number)) {
			return null;
		}
		return PieceDic[number];
	}

	//==================================================================
	//! <summary>
	//! マウスタッチ
	//! </summary>
	public PieceBase TouchCheck(ref Vector3 savePos ) {
		// Returns the touched piece only if it is active, has a positive Count and is in PLAY;
		// otherwise it returns null.
		Vector3 touchPos	= Vector3.zero;
		PieceBase result	= null;

		// タッチの位置
		if ( !Common.GetTouchPosition(ref touchPos) ) { return null; }

		Vector2 offset = Vector2.zero;
		TouchPhase touchPhase = 0;
		// savePos is filled from the TouchHit layer before any piece test, so it is set even when
		// null is returned below.
		if ( !Common.GetRaycastPoint(GameController.I.GameCamera,1 << LayerMask.NameToLayer("TouchHit"),ref savePos,ref touchPhase,offset )) {
			return null;
		}

		// タッチしているピースのアタッチを取得
		GameObject hitObj = Common.RaycastNearObject( GameController.I.GameCamera, touchPos, 1000, string.Empty,1 << LayerMask.NameToLayer("Piece"));
		if ( hitObj != null ) {
			// The piece collider sits three levels below the PieceBase object, so the component is
			// read from its great-grandparent.
			result = hitObj.transform.parent.parent.parent.GetComponent<PieceBase>();
			if ( result != null ) {
				if ( !result.Active ) { return null; }
				if ( result.Count <= 0) { return null; }
				if ( result.GetCurrentStateNo() != PieceBase.STATE.PLAY ) { return null; }
				return result;
			}
		}
		return null;
	}

	//==================================================================
	//! <summary>
	//! ドラックを開始
	//! </summary>
	public bool ApplyDrag(Vector3 startPos,ref Vector3 nextPos,ref PieceBase drag,ref PieceBase.FOLD fold,ref PieceBase hit,ref PieceBase targetPiece) {
		// Runs one step of a drag. It reads the pointer on the TouchHit layer and turns its
		// direction from startPos into a fold. When the fold changes it re-rotates the dragged
		// piece, then moves the piece by the pointer's offset from the fold axis and searches the
		// links for a target. It returns true, setting hit and nextPos, once the pointer has
		// travelled at least the target's hit size.
		float kyori = 0;
		Vector2 offset = Vector2.zero;
		Vector3 savePos = Vector3.zero;
		Vector3 inputVec = Vector3.zero;
		TouchPhase touchPhase	= 0;
		PieceBase workPiece = null;
		// Cleared on every call so a target from an earlier frame does not remain when no link
		// matches.
		targetPiece = null;

		if ( drag == null ) {
			// NULLので処理中断
			return false;
		}

		// タッチ情報を取得
		if ( !Common.GetRaycastPoint(GameController.I.GameCamera,1 << LayerMask.NameToLayer("TouchHit"),ref savePos,ref touchPhase,offset ) ) {
			return false;
		}

		// Depth is dropped so direction and distance are measured in the XY plane only.
		savePos.z	= 0;
		startPos.z	= 0;

		// 方向ベクトルを取得
		inputVec = savePos - startPos;
		// Only the direction is passed to GetFold; the distance check further down uses the raw
		// difference instead.
		inputVec.Normalize();

		// 折る方向を取得
		PieceBase.FOLD workFold = drag.GetFold( inputVec );

		// ドラッグ方向かどうかを判定
		if ( !drag.CheckDragDir(workFold )) {
			// A direction the piece may not be dragged in becomes NONE, and the link loop then
			// matches against NONE.
			workFold = PieceBase.FOLD.NONE;
		}

		// 方向が変わっていたら処理
		if ( fold != workFold ) {
			if ( fold == PieceBase.FOLD.NONE ) {
				nextPos	= savePos;
				fold	= workFold;
				drag.RestoreRotation(false);
				drag.ApplyRotation(workFold);
			}else {
				nextPos	= savePos;
				fold	= workFold;
				drag.RestoreRotation(false);
				drag.ApplyRotation(workFold);
			}
		}

		Vector3 axisVec = drag.GetAxisVector();
		// savePointPos is the point Common.PointSegmentPosition gives for the pointer on the
		// segment from startPos plus the axis to startPos minus the axis; only the pointer's
		// offset from that point is passed to the piece.
		Vector3 savePointPos = Common.PointSegmentPosition( savePos,(startPos + axisVec),(startPos - axisVec)	);

		drag.ApplyDrag( workFold, (savePos-savePointPos));

		// A link is a candidate only if it matches the current fold and its piece is in PLAY,
		// differs from the dragged piece, is WHITE, has a Count of 0 or less and is active.
		for ( int i = 0; i < drag.LinkList.Count; i++ ) {
			workPiece = drag.LinkList[i].Piece;
			if ( drag.LinkList[i].Fold != workFold ) { continue; }
			// プレイではない
			if ( workPiece.GetCurrentStateNo() != PieceBase.STATE.PLAY ) { continue; }
			// 同じだったら
			if ( drag.GetInstanceID() == workPiece.GetInstanceID() ) { continue; }
			// 色違いだったらダメ
			if ( workPiece.ColorKind != PieceBase.COLOR.WHITE ) { continue; }
			// 0以上だったらダメ
			if ( workPiece.Count > 0 ) { continue; }
			// アクティブじゃない
			if ( !workPiece.Active ) { continue; }
			// チュートリアル判定
			if ( GameCoreControl.I.NowTutorial && GameCoreControl.I.ModeSelect == PieceManager.TYPE.TRIANGLE ) {
				// In the triangle tutorial a locked next step ends the whole search with false;
				// the remaining links are not tried.
				if ( !GameCoreControl.I.FingerControl.CheckLock(GameCoreControl.I.ProgressCount+1,workPiece.Number )) {
					return false;
				}
			}
			// targetPiece is set as soon as a link passes every test, even before the distance
			// suffices, and a later passing link overwrites it.
			targetPiece = workPiece;

			// This measures raw pointer travel from startPos; a hit size of 60 is reached once the
			// pointer is 60 units away in XY.
			kyori = Vector3.Magnitude( savePos-startPos);
			if ( kyori >= workPiece.GetHitSize() ) {
				hit = workPiece;
				nextPos = savePos;
				return true;
			}
		}
		return false;
	}

	//==================================================================
	//! <summary>
	//! 状態を取得する
	//! </summary>
	public bool CheckState( ) {
		// Returns true only when no piece is in PLAY; an empty list also gives true.
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			if ( m_PieceList[i].GetCurrentStateNo() == PieceBase.STATE.PLAY ) {
				return false;
			}
		}
		return true;
	}

	//==================================================================
	//! <summary>
	//! クリア状態かどうかをチェック
	//! </summary>
	public bool CheckComplete( int max = 1 ) {
		// Counts pieces with a positive Count and stops with false once max are found. With the
		// default of 1 the board is complete only when every Count is zero or less; with 3, up to
		// two may remain.
		int work= 0;
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			if ( m_PieceList[i].Count > 0 ) {
				work++;
				if ( work >= max ) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the count-zero color from the piece number alone and never reads count. Each shape's
	/// check for an empty array returns white.
	/// </summary>
	public Color GetDefaultColor(TYPE type,int number,int count) {
		if ( type == TYPE.TRIANGLE ) {
			if ( PieceDefaultTriangleColor.Length <= 0 ) { return Color.white; }
			// Triangle colors alternate between entries 0 and 1 using three parities: number/8,
			// number/4 and number itself, where each odd one flips the pick. For number 5, 5/8 is
			// 0, 5/4 is 1 and 5 is odd, giving two flips and entry 0.
			if ( ( ( number / TRIANGLE_WIDTH) % 2) == 0) {
				if ( ((number / TRIANGLE_BLOCK_NUM) % 2) == 0) {
					if ( (number % 2) == 0) {
						return PieceDefaultTriangleColor[0];
					} else {
						return PieceDefaultTriangleColor[1];
					}
				}else {
					if ( (number % 2) == 0) {
						return PieceDefaultTriangleColor[1];
					} else {
						return PieceDefaultTriangleColor[0];
					}
				}
			} else {
				if ( ((number / TRIANGLE_BLOCK_NUM) % 2) == 0) {
					if ( (number % 2) == 0) {
						return PieceDefaultTriangleColor[1];
					} else {
						return PieceDefaultTriangleColor[0];
					}
				}else {
					if ( (number % 2) == 0) {
						return PieceDefaultTriangleColor[0];
					} else {
						return PieceDefaultTriangleColor[1];
					}
				}
			}

		} else if ( type == TYPE.SQUARE ) {
			if ( PieceDefaultSquareColor.Length <= 0 ) { return Color.white; }
			// Squares form a checkerboard on the 5-wide grid; number 7 is row 1, column 2 and gets
			// entry 1.
			if ( ((number / SQUARE_WIDTH) % 2) == 0) {
				if ( (number % SQUARE_WIDTH) % 2 == 0) {
					return PieceDefaultSquareColor[0];
				}else {
					return PieceDefaultSquareColor[1];
				}
			}else {
				if ( (number % SQUARE_WIDTH) % 2 == 0) {
					return PieceDefaultSquareColor[1];
				}else {
					return PieceDefaultSquareColor[0];
				}
			}
		} else if ( type == TYPE.HEXAGON ) {
			if ( PieceDefaultHexagonColor.Length <= 0 ) { return Color.white; }
			// For hexagons the column, number % 5, and the row's parity pick one of seven entries,
			// so the array needs at least seven. Columns 1 and 3 share colors, as do columns 0 and
			// 4. Number 8 is column 3, row 1, and gets entry 4.
			if ( (number % HEXAGON_WIDTH) == 0 ) {
				// byte.MinValue is 0, so this tests for an even row.
				if ( ((number / HEXAGON_WIDTH))  % 2 == byte.MinValue) {
					return PieceDefaultHexagonColor[6];
				}else {
					return PieceDefaultHexagonColor[5];
				}
			}else if ( (number % HEXAGON_WIDTH) == 1 ) {
				if ( ((number / HEXAGON_WIDTH))  % 2 == byte.MinValue) {
					return PieceDefaultHexagonColor[0];
				}else {
					return PieceDefaultHexagonColor[4];
				}
			}else if ( (number % HEXAGON_WIDTH) == 2 ) {
				if ( ((number / HEXAGON_WIDTH))  % 2 == byte.MinValue) {
					return PieceDefaultHexagonColor[2];
				}else {
					return PieceDefaultHexagonColor[3];
				}
			}else if ( (number % HEXAGON_WIDTH) == 3 ) {
				if ( ((number / HEXAGON_WIDTH))  % 2 == byte.MinValue) {
					return PieceDefaultHexagonColor[0];
				}else {
					return PieceDefaultHexagonColor[4];
				}
			}else if ( (number % HEXAGON_WIDTH) == 4 ) {
				if ( ((number / HEXAGON_WIDTH))  % 2 == byte.MinValue) {
					return PieceDefaultHexagonColor[6];
				}else {
					return PieceDefaultHexagonColor[5];
				}
			}
		}
		return PieceDefaultColor[0];
	}

    public cPieceColor GetPieceColor(TYPE type, int number, int count)
    {
        // Count 0 builds a pair whose start is the default board color and whose end stays white.
        // Otherwise the type's Setting array is indexed by count and clamped to its last entry, so
        // count 9 with 4 entries uses entry 3. Null or empty arrays and unknown types give a white
        // pair.
        int max = 0;
        // 色を設定
        if (count == 0)
        {
            cPieceColor baseColor = new cPieceColor();
            baseColor.startColor = GetDefaultColor(type, number, count);
            return baseColor;
        }
        if (type == TYPE.TRIANGLE)
        {
            if (SettingTriangleColor == null) { return new cPieceColor(); }
            if (SettingTriangleColor.Length <= 0) { return new cPieceColor(); }
            max = SettingTriangleColor.Length;
            if (count >= max) { count = max - 1; }
            // For a count above zero the array element itself is returned, so a caller that
            // changes it changes the setting.
            return SettingTriangleColor[count];
        }
        else if (type == TYPE.SQUARE)
        {
            if (SettingSquareColor == null) { return new cPieceColor(); }
            if (SettingSquareColor.Length <= 0) { return new cPieceColor(); }
            max = SettingSquareColor.Length;
            if (count >= max) { count = max - 1; }
            return SettingSquareColor[count];
        }
        else if (type == TYPE.HEXAGON)
        {
            if (SettingHexagonColor == null) { return new cPieceColor(); }
            if (SettingHexagonColor.Length <= 0) { return new cPieceColor(); }
            max = SettingHexagonColor.Length;
            if (count >= max) { count = max - 1; }
            return SettingHexagonColor[count];
        }
        return new cPieceColor();
    }
	//==================================================================
	//! <summary>
	//! アタッチされている色を返す
	//! </summary>
	public Color GetColor(TYPE type,int number,int count) {
		// A null or empty PieceColor gives white even for count 0. The clamp runs before the zero
		// test, so a one-entry array turns every count into 0 and yields default colors. With 5
		// entries, count 7 gives PieceColor[4].
		int work = 0;
		if ( PieceColor == null ) { return Color.white; }
		if ( PieceColor.Length <= 0 ) { return Color.white; }
		work = PieceColor.Length;
		if ( count >= work ) { count = work-1; }
			// 色を設定
		if ( count == 0 ) {
			return GetDefaultColor(type,number,count);
		}
		return PieceColor[count];
	}

	//==================================================================
	//! <summary>
	//! すべて落下
	//! </summary>
	public void AllFall() {
		// Calls ChangeFall on every piece; the list and dictionary are left as they are.
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			m_PieceList[i].ChangeFall();
		}
	}

	//==================================================================
	//! <summary>
	//! すべてアライバル
	//! </summary>
	public bool AllArrival() {
		// Starts arrival from every piece in list order and reports whether any start succeeded.
		bool result = false;
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			if ( LoopArrival( 1,m_PieceList[i] ) ) {
				result = true;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Spreads arrival outward along links, adding 0.03 to the delay per step: depth 1 waits 0.03
	/// and its neighbours 0.06. The 0.07 argument is passed unchanged, and the results of the
	/// recursive calls are ignored. The walk stops at a piece only when ChangeArrival returns false
	/// for it or the piece has no links.
	/// </summary>
	public bool LoopArrival(int count,PieceBase piece) {
		if ( !piece.ChangeArrival(0.0f + count*0.03f,0.07f) ) { return false;}
		for ( int i = 0; i < piece.LinkList.Count; i++ ) {
			LoopArrival(count+1,piece.LinkList[i].Piece);
		}
		return true;
	}

	//==================================================================
	//! <summary>
	//! 到着しているかどうか
	//! </summary>
	public bool CheckArrival(  ) {
		// Returns true while any piece is still in ARRIVAL; an empty list gives false.
		for ( int i = 0; i < m_PieceList.Count; i++ ) {
			if ( m_PieceList[i].GetCurrentStateNo() == PieceBase.STATE.ARRIVAL ) {
				return true;
			}
		}
		return false;
	}

	//==================================================================
	//! <summary>
	//! サイズを取得
	//! </summary>
	public float GetSize(TYPE type) {
		// Unknown types fall back to the triangle size.
		if ( type == TYPE.TRIANGLE ) {
			return TriangleSize;
		}else if ( type == TYPE.SQUARE ) {
			return SquareSize;
		}else if ( type == TYPE.HEXAGON ) {
			return HexagonSize;
		}
		return TriangleSize;
	}

	//==================================================================
	//! <summary>
	//! 位置を取得する
	//! </summary>
	public static void GetPos(ref Vector2 pos,ref Quaternion qua,ref Vector3 fontPos,TYPE type,float size,int number,int posX,int posY,int width,int height,ref int dirIndex) {
		// Computes a piece's local position from its grid cell, centered on the origin for squares
		// and hexagons. For triangles it then shifts the position and sets the rotation, label
		// offset and direction index from number % 4. Hexagons reset only qua, and squares leave
		// qua, fontPos and dirIndex as passed in.
		pos = Vector3.zero;
		float sabun = 0;

		// 位置の設定
		if ( type == TYPE.TRIANGLE ) {
			// sabun is size divided by √2; size 150 gives about 106.07, so cells are about 212.13
			// apart.
			sabun = Mathf.Sqrt( (size * size) / 2);
			// This x shift reduces to subtracting sabun whatever the width. y starts at 1.5 times
			// sabun plus sabun/2 for height 3, about 212.13 for size 150.
			pos.x -= (sabun * 2 * 2) / 2 - sabun;
			pos.y += (sabun * 2 * (height / 2f)) / 2 + sabun / 2;
			pos.x += posX * (sabun*2);
			pos.y -= posY * (sabun*2);
		}

		if ( type == TYPE.SQUARE ) {
			// With width 5 and size 80, the first column lands at -160 and the fifth at +160.
			pos.x -= (size * width) / 2 - size / 2;
			pos.y += (size * height) / 2 - size / 2;
			pos.x += posX * (size);
			pos.y -= posY * (size);
		}

		if ( type == TYPE.HEXAGON ) {
			float columnStep = size*0.77f;
			// Mathf.Sin takes radians, so Abs(Sin(60)) is about 0.305 and rowStep is about
			// size*0.896, roughly 96.8 for size 108.
			float rowStep = size*3*Mathf.Abs(Mathf.Sin(60))*0.98f;
			pos.x -= (columnStep * width) / 2 - columnStep / 2;
			pos.y += (rowStep * height) / 2 - rowStep / 2;
			// Odd columns sit half a row lower, which staggers the hex columns.
			if ( (posX % 2) == 1) {
				pos.y -= rowStep/2;
			}
			pos.x += posX * (columnStep);
			pos.y -= posY * (rowStep);
		}

		if ( type == TYPE.TRIANGLE ) {
			// Each of the four triangles in a cell moves half of sabun toward one side and is
			// rotated 270, 180, 90 or 0 degrees. fontPos moves its label a third of sabun back
			// toward the cell centre, and dirIndex equals number % 4.
			if ( (number % TRIANGLE_BLOCK_NUM) == 0) {
				pos.x -= sabun/2;
				pos.y = pos.y;
				fontPos = new Vector2(sabun/3,0);
				qua = Quaternion.Euler(0,0,270);
				dirIndex = 0;
			}else if ( (number % TRIANGLE_BLOCK_NUM) == 1) {
				pos.x = pos.x;
				pos.y += sabun/2;
				fontPos = new Vector2(0,-sabun/3);
				qua = Quaternion.Euler(0,0,180);
				dirIndex = 1;
			}else if ( (number % TRIANGLE_BLOCK_NUM) == 2) {
				pos.x += sabun/2;
				pos.y = pos.y;
				fontPos = new Vector2(-sabun/3,0);
				qua = Quaternion.Euler(0,0,90);
				dirIndex = 2;
			}else if ( (number % TRIANGLE_BLOCK_NUM) == 3) {
				pos.x = pos.x;
				pos.y -= sabun/2;
				fontPos = new Vector2(0,sabun/3);
				qua = Quaternion.Euler(0,0,0);
				dirIndex = 3;
			}
		}
		if ( type == TYPE.HEXAGON ) {
			// Hexagons get no rotation and keep fontPos and dirIndex as passed in.
			qua = Quaternion.Euler(0,0,0);
		}
	}
}
