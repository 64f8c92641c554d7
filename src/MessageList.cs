/*
 * Holds key-text pairs filled by Unity's serializer; UIManager.GetGameMessage loads this asset
 * once into a dictionary, where a repeated key keeps its last text, and looks up Message enum
 * names there.
 */
using UnityEngine;

/// <summary>
/// Serialized list of message texts by key (Resources/MessageList).
/// </summary>
public class MessageList : DataClassBase
{
	[SerializeField]
	private InnerClass[] m_Param;

	public InnerClass[] Param
	{
		get { return m_Param; }
	}

	// ===============================================================================
	[System.Serializable]
	public class InnerClass
	{
		[SerializeField]
		private string m_Key = string.Empty;
		public string Key
		{
			get { return m_Key; }
		}

		[SerializeField]
		private string m_Text = string.Empty;
		public string Text
		{
			get { return m_Text; }
		}
	}
}
