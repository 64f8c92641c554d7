// Stand-in for the Unity engine (UnityEngine): Application (paths, language, OpenURL) and Debug,
// which write to the console.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>The running application: its folders and language; OpenURL logs the address (no browser here).</summary>
	public static class Application
	{
		private static string s_DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		private static string s_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		/// <summary>The game's data folder (settable so tests can point it at their own folder).</summary>
		public static string dataPath { get { return s_DataPath; } set { s_DataPath = value; } }
		/// <summary>Where PlayerPrefs keep their file; the host and tests point it at their own folder.</summary>
		public static string persistentDataPath { get { return s_PersistentDataPath; } set { s_PersistentDataPath = value; } }

		/// <summary>Japanese when the system's UI language is, otherwise English.</summary>
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	/// <summary>Log output to the console.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		internal static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	/// <summary>Languages, in Unity's order.</summary>
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}
}
