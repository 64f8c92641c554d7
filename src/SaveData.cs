using UnityEngine;
using System;

/// <summary>
/// Application save data (play count, sound switches, ranking user), kept in PlayerPrefs.
/// </summary>
public static class SaveData
{
	[Serializable]
	public class SystemData
	{
		public int PlayCount = 0;
		public bool BGEnabled = true;
		public bool SEEnabled = true;
		public string UserName = string.Empty;
		public int CurrentRankingPoint = 0;
		public bool RegisterFlag = false;
	}

	public static SystemData SystemSaveData = new SystemData();

	private static string Key
	{
		get { return Property.SaveVersion() + "SystemSaveData"; }
	}

	/// <summary>
	/// Reads the saved data, or starts fresh data when nothing is saved.
	/// </summary>
	public static void Load()
	{
		SystemSaveData = SerializeHelper.Deserialize<SystemData>(Key) ?? new SystemData();
	}

	public static void Save()
	{
		SerializeHelper.Serialize(Key, SystemSaveData);
		PlayerPrefs.Save();
	}
}
