/*
 * Serializable data table of question rows, each holding an asset name, a question index and a
 * level.
 */
using UnityEngine;

public class QuestionAroundList : DataClassBase
{
	[SerializeField]
	private InnerClass[] m_Param;

	/// <summary>
	/// Returns the serialized array itself, so callers that edit its entries edit this asset's
	/// data.
	/// </summary>
	public InnerClass[] Param
	{
		get { return m_Param; }
	}

	// ===============================================================================
	[System.Serializable]
	public class InnerClass
	{
		[SerializeField]
		private string m_QuestionAssetName = string.Empty;
		public string QuestionAssetName
		{
			set { m_QuestionAssetName = value; }
			get { return m_QuestionAssetName; }
		}

		[SerializeField]
		private int m_QuestionIndex;
		public int QuestionIndex
		{
			set { m_QuestionIndex = value; }
			get { return m_QuestionIndex; }
		}

		[SerializeField]
		private int m_Level;
		public int Level
		{
			set { m_Level = value; }
			get { return m_Level; }
		}
	}
}
