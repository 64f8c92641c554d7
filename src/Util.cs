/*
 * Serializable data holding an array of entries, each pairing a class name with an integer score,
 * exposed read-only through Param, alongside a constant string key.
 */
using UnityEngine;
using System;

internal class ClassListImporterUtil
{
	public static readonly string KEY_WORD = "彰墺枳豸";
}

public class ClassList : DataClassBase
{
	[Serializable]
	public class InnerClass
	{
		[SerializeField]
		private int m_Score;

		[SerializeField]
		private string m_ClassName = string.Empty;

		public string ClassName {
			get {
				return m_ClassName;
			}
			set {
				this.m_ClassName = value;
			}
		}

		public int Score {
			get {
				return m_Score;
			}
			set {
				m_Score = value;
			}
		}
	}
	
	[SerializeField]
	private InnerClass[] m_Param;
	
	public InnerClass[] Param
	{
		get {
			return m_Param;
		}
	}
}
