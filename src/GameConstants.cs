/*
 * Static state shared across scenes for one app session: current level and character, run flags
 * reset by GamePlayManager.Start, counters, and the PlayerPrefs key names that hold saved
 * progress.
 */
using UnityEngine;

public static class GameConstants {

	public static int activeLevel = 1;
	public static int parkingCount = 0;
	public static int bombCount = 0;
	public static int privacyCount = 0;
	/// <summary>
	/// Counts LevelComplete calls: 0 → 1 → 2 → 3, and on the fourth call the rate panel is offered
	/// and the count resets to 0.
	/// </summary>
	public static int rateUsCount = 0;
	/// <summary>
	/// Alternates between 1 and 2 so that successive fails and completions switch which
	/// interstitial call is made.
	/// </summary>
	public static int toggleAdCheck = 1;

	public static int[] riderCount = {1,1,2,1,2,2,3,2,3,2,3,1,4,5,5};
	
	public static int activeCharacter = 0;

	public static string unlockedLevels = "unlockedLevels";
	public static string rateUs = "rateUs";
	public static string turtle1 = "turtle1";
	public static string turtle2 = "turtle2";
	public static string privacy = "privacy";
	public static string removeAds = "removeAds";

	public static string packageName = "com.calvavex.trash.truck.simulator.garbage.truck";
	public static string marketingPackageName = "com.calvavex.driving.academy.parking.simulator";

	public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Example+Studio";
	public static string rateUsLink = "https://play.google.com/store/apps/details?id="+packageName;
	public static string marketingLink = "https://play.google.com/store/apps/details?id="+marketingPackageName;

	public static bool isLevelComplete = false;
	public static bool isLevelFail = false;
	public static int enemyDeadCount = 0;
	public static bool firstObjectiveCleared = false;
	public static bool secondObjectiveCleared = false;

	public static bool policyPanelOn = false;

}
