/// <summary>
/// Message ids; each name is a key of Resources/MessageList.
/// </summary>
public static class Message
{
	public enum Game_msg
	{
		GAME_TITLE,
		ANDROID_URL,
		HINT_REVIEW,
		RESULT_SNS_00_MSG,
		RESULT_SNS_01_MSG,
		RESULT_SNS_02_MSG,
		SNS_HASH_TAG,
	}

	public enum Common_msg
	{
		LINE_FEED,
		GAMEOVER,
		STAGECLEAR,
	}
}
