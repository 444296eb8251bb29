using UnityEngine;
using UnityEngine.Analytics;

public static class StaticResources
{
	// lil ol color and url variables
	public static Color PrimaryColor    = new Color(34f / 255f, 98f / 255f, 219f / 255f);
	/// <summary>
	/// Channels are given as 0 to 255 and divided by 255, because Color takes 0 to 1. Example: 231
	/// / 255 ≈ 0.906.
	/// </summary>
	public static Color SecondaryColor  = new Color(231f / 255f, 76f / 255f, 60f / 255f);

	public static string PolicyURL         = "https://privacy.example/policy";
	/// <summary>
	/// Holds the application's own version from Application.version.
	/// </summary>
	public static string AppVersion        = Application.version;
	public static string GooglePlayAppURL  = "https://play.google.com/store/apps/details?id=com.example.pinballgame";
	public static string GooglePlayDeveloperURL
		                                   = "https://play.google.com/store/apps/dev?id=0000000000000000000";
}
