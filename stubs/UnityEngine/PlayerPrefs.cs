// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file under
// Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Saved key/value strings; read lazily from the current persistentDataPath, written by Save (and at quit).</summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.json";
		private static Dictionary<string, string> s_Data;
		private static string s_LoadedFrom;

		/// <summary>The values of the current data folder; a changed folder is read afresh.</summary>
		private static Dictionary<string, string> Data
		{
			get
			{
				string dir = Application.persistentDataPath;
				if (s_Data != null && s_LoadedFrom == dir) return s_Data;
				string file = Path.Combine(dir, FileName);
				s_Data = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				s_LoadedFrom = dir;
				return s_Data;
			}
		}

		public static void SetString(string key, string value) { Data[key] = value; }
		public static string GetString(string key) { string v; return Data.TryGetValue(key, out v) ? v : ""; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		/// <summary>Writes the values to the file of the folder they were read from.</summary>
		public static void Save()
		{
			if (s_Data == null) return;
			Directory.CreateDirectory(s_LoadedFrom);
			File.WriteAllText(Path.Combine(s_LoadedFrom, FileName), JsonSerializer.Serialize(s_Data));
		}

		/// <summary>Forgets the values in memory, so the next access reads the file (a new run).</summary>
		internal static void Unload() { s_Data = null; s_LoadedFrom = null; }
	}
}
