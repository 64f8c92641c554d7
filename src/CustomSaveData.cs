using UnityEngine;
using System;

/// <summary>
/// The game's own save data (progress, scores), kept in PlayerPrefs.
/// </summary>
public static class CustomSaveData
{
	[Serializable]
	public class SaveField
	{
		public bool tutorialFlag = false;
		public bool reviewFlag = false;
		public bool hexagonUnlock = false;
		public bool triangleClear = false;
		public bool squareClear = false;
		public bool hexagonClear = false;
		public int triangleHighScore = 0;
		public int squareHighScore = 0;
		public int hexagonHighScore = 0;
		public int triangleTotalScore = 0;
		public int squareTotalScore = 0;
		public int hexagonTotalScore = 0;

		/// <summary>
		/// Sum of the three mode totals.
		/// </summary>
		public int totalScore
		{
			get { return triangleTotalScore + squareTotalScore + hexagonTotalScore; }
		}
	}

	public static SaveField save_field = new SaveField();

	private static string Key
	{
		get { return Property.SaveVersion() + "CustomSaveData"; }
	}

	/// <summary>
	/// Reads the saved data, or starts fresh data when nothing is saved.
	/// </summary>
	public static void Load()
	{
		save_field = SerializeHelper.Deserialize<SaveField>(Key) ?? new SaveField();
	}

	public static void Save()
	{
		SerializeHelper.Serialize(Key, save_field);
		PlayerPrefs.Save();
	}
}
