using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One question: board settings plus a per-piece list. Clear restores the field defaults.
/// </summary>
public class QuestionDataList : DataClassBase {

	public QuestSettingData questSettingData = new QuestSettingData();
	public List<PieceData> pieceData = new List<PieceData>();

	public void Clear()
	{
        questSettingData.Clear();

        pieceData.Clear();
	}
	
	[System.Serializable]
	public class QuestSettingData
	{
		public PieceManager.TYPE SettingType = PieceManager.TYPE.TRIANGLE;		// Setting Type.
		public PieceManager.KIND SettingKind = PieceManager.KIND.KIND_01;		// Setting Kind.
		/// <summary>
		/// Count of pieces to place, including corners; SettingMinCount is the lowest allowed.
		/// </summary>
		public int SettingCount = 2;					// Number of pieces to be set (including corner).
		public int SettingMinCount = 1;					// Minimum count . (Including corner).
		public int SettingWidth = 8;					// Width to be set.
		public int SettingHeight = 3;					// Height to be set.
		public int SettingLevel = 0;
		/// <summary>
		/// These values must stay the same as the field initializers above, or a cleared object and
		/// a new one will differ.
		/// </summary>
		public void Clear()
		{
           SettingType = PieceManager.TYPE.TRIANGLE;		// Setting Type.
		   SettingKind = PieceManager.KIND.KIND_01;		// Setting Kind.
		   SettingCount = 2;					// Number of pieces to be set (including corner).
		   SettingMinCount = 1;					// Minimum count . (Including corner).
		   SettingWidth = 8;					// Width to be set.
		   SettingHeight = 3;					// Height to be set.
		   SettingLevel = 0;
		}

	}

	[System.Serializable]
	public class PieceData
	{
		/// <summary>
		/// Count is how many of this piece are placed; EnableCount is how many are available.
		/// </summary>
		public int Number = 0;					// piece number
		public int Count = 0;					// Number of pieces set
		public int EnableCount = 0;				// Number of pieces available
		public void Clear()
		{
            Number = 0;					// piece number
		    Count = 0;					// Number of pieces set
			EnableCount = 0;				// Number of pieces available
		}
	}
}
