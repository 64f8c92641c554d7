/*
 * Holds the serialized rows of a character data asset: CharacterList exposes its m_Param array
 * through Param, and each InnerClass row stores an index, a name key, a description key, a speed
 * and a point bonus. Speed and point bonus default to 1. Each row's sprite name is derived from
 * its index rather than stored.
 */
using UnityEngine;

internal class CharacterListImporterUtil
{
	public static readonly string KEY_WORD = "???????????????";
}

public class CharacterList : DataClassBase
{

	// ------------------------ //

	[SerializeField]
	private CharacterList.InnerClass[] m_Param;

	public CharacterList.InnerClass[] Param {
		get {
			return m_Param;
		}
	}

	[System.Serializable]
	public class InnerClass
	{
		private const string SPRITE_HEADER = "character_";

		[SerializeField]
		private int m_Index;

		[SerializeField]
		private string m_NameMsgKey = string.Empty;

		[SerializeField]
		private string m_DesMsgKey = string.Empty;

		[SerializeField]
		private float m_Speed = 1.0f;

		[SerializeField]
		private float m_PointBonus = 1.0f;

		public int Index
		{
			get
			{
				return m_Index;
			}
			set
			{
				m_Index = value;
			}
		}

		public string NameMsgKey
		{
			get
			{
				return m_NameMsgKey;
			}
			set
			{
				m_NameMsgKey = value;
			}
		}

		public string DesMsgKey
		{
			get
			{
				return m_DesMsgKey;
			}
			set
			{
				m_DesMsgKey = value;
			}
		}

		public float Speed
		{
			get
			{

				return m_Speed;
			}
			set
			{
				m_Speed = value;
			}
		}

		public float PointBonus
		{
			get
			{
				return m_PointBonus;
			}
			set
			{
				m_PointBonus = value;
			}
		}

		public string SpriteName
		{
			get
			{
				// The index is left-padded to at least two digits, so Index 3 gives character_03
				// and Index 12 gives character_12.
				return SPRITE_HEADER + m_Index.ToString().PadLeft(2,'0');
			}
		}
	}

}
