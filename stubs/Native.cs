// Plain stand-in for the native plugin (analytics, installed-app check, social posts, Google+
// sign-in): nothing is installed or connected here, and every call is logged.
using UnityEngine;

/// <summary>
/// Native plugin calls, answered as on a device with no other app installed and no sign-in.
/// </summary>
public static class Native
{
	public static void TrackPageView(string page)
	{
		Debug.Log("Native.TrackPageView " + page);
	}

	public static void SNSTrackPageView(string page)
	{
		Debug.Log("Native.SNSTrackPageView " + page);
	}

	/// <summary>
	/// Always false: no other app is installed here.
	/// </summary>
	public static bool checkInstallPackage(string package)
	{
		return false;
	}

	public static void postFacebook(string linkUrl, string linkName, string description, string pictureUrl)
	{
		Debug.Log("Native.postFacebook " + linkUrl + " | " + linkName + " | " + description + " | " + pictureUrl);
	}

	public static void postGooglePlus(string text)
	{
		Debug.Log("Native.postGooglePlus " + text);
	}

	public static bool isConnectedGooglePlus()
	{
		return false;
	}

	/// <summary>
	/// Sign-in is not rebuilt: it fails at once, answered to the share menu that asked.
	/// </summary>
	public static void signInGooglePlus()
	{
		Debug.Log("Native.signInGooglePlus: not available");
		if (App.UI != null && App.UI.SNSMenu != null)
		{
			App.UI.SNSMenu.SendMessage("OnFailedSigninGooglePlus", SendMessageOptions.DontRequireReceiver);
		}
	}
}
