/// <summary>
/// Shortcuts to the application-wide managers.
/// </summary>
public static class App
{
	/// <summary>
	/// Reached through the generic Singleton accessor.
	/// </summary>
	public static SoundManager Sound { get { return Singleton<SoundManager>.I; } }
	public static UIManager UI { get { return UIManager.I; } }
	public static ApplicationManager State { get { return ApplicationManager.I; } }
	/// <summary>
	/// Null until something assigns GameControllerBase.BaseInstance; ApplicationManager.Change
	/// sends its GAME hooks through it.
	/// </summary>
	public static GameControllerBase GameControl { get { return GameControllerBase.BaseInstance; } }
	public static RankingController Ranking { get { return RankingController.I; } }
}
