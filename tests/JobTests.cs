/*
 * Tests GamePlay and CharacterSelection with xUnit by feeding command lines through Example.Do, so
 * each command is followed by one engine frame, and "wait" steps 50 frames a second. The
 * constructor resets the static state that outlives a test: GameConstants, Time.timeScale, the ad
 * flags, the Services log and a new PlayerPrefs file. The helpers look things up in SceneRunner's
 * lists by type or name. Assertions read object activity, the lines logged to Services.said,
 * PlayerPrefs and GameConstants.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, then the rules it rests on. The scenes are laid out and driven
/// by the example's own commands. One class, so the tests, which share static state, run one at a
/// time; each starts clean with its own PlayerPrefs file.
/// </summary>
public class JobTests {

	/// <summary>
	/// A new file alone is not enough: PlayerPrefs keeps its values in a static cache, so DeleteAll
	/// must also drop what the previous test left there.
	/// </summary>
	public JobTests () {
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".prefs"));
		PlayerPrefs.DeleteAll ();
		// GameConstants fields are static and survive both scene loads and tests, so each field
		// that a test changes is put back here.
		GameConstants.activeLevel = 1;
		GameConstants.activeCharacter = 0;
		GameConstants.rateUsCount = 0;
		GameConstants.toggleAdCheck = 1;
		// A test that ends paused would otherwise leave deltaTime at 0.02 × 0, and the next test's
		// waits would move no time.
		Time.timeScale = 1;
		Services.said.Clear ();
		Advertisement.initialized = false;
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		// A new instance drops the event handlers that an earlier scene attached to the old one.
		RewardBasedVideoAd.Instance = new RewardBasedVideoAd ();
		RewardBasedVideoAd.noFill = false;
		// Set here as well as in Main, because the tests call Do without going through Main.
		SceneRunner.loadScene = Scenes.Load;
	}

	static void run (params string[] lines) {
		foreach (string line in lines) {
			Example.Do (line);
		}
	}

	static T script<T> () {
		// Throws when no such behaviour exists, which fails the test at that point.
		return SceneRunner.behaviours.OfType<T> ().First ();
	}

	static GameObject obj (string name) {
		return SceneRunner.objects.FirstOrDefault (o => o.name == name);
	}

	static bool active (string name) {
		// Gives false for an object that is missing and for one under an inactive parent.
		return obj (name)?.activeInHierarchy == true;
	}

	// 1. Browse trucks
	[Fact]
	public void startShowsTruckOneAndCachesAnInterstitial () {
		run ("load CharacterSelection");
		Assert.True (active ("Truck1") && active ("SelectButton") && !active ("LockImage") && !active ("UnlockButton"));
		// Skip(1) passes over "Application.LoadLevel CharacterSelection", which the load logs
		// first.
		Assert.Equal (new[] { "TsAdsManager.ShowAdmobInterstitial", "TsAdsManager.InitializeAdmobInterstitial" }, Services.said.Skip (1).Take (2));
	}

	[Fact]
	public void trucksWrapBothWaysAndOpenByProgress () {
		// With no progress saved, prevCar from Truck1 wraps to Truck3, which is locked.
		run ("load CharacterSelection", "CharacterSelection.prevCar");
		Assert.True (active ("Truck3") && active ("LockImage") && active ("UnlockButton") && !active ("SelectButton"));
		// Two steps forward go 3 → 1 → 2; Truck2 is still locked.
		run ("CharacterSelection.nextCar", "CharacterSelection.nextCar");
		Assert.True (active ("Truck2") && active ("LockImage"));
		// Progress set between commands counts on the next nextCar, which moves 2 → 3 and shows
		// Truck3 unlocked.
		PlayerPrefs.SetInt (GameConstants.turtle1, 1);
		PlayerPrefs.SetInt (GameConstants.turtle2, 1);
		run ("CharacterSelection.nextCar");
		Assert.True (active ("Truck3") && !active ("LockImage") && active ("SelectButton"));
		// 3 → 1 → 3 checks that the wrap works in both directions with progress kept.
		run ("CharacterSelection.nextCar", "CharacterSelection.prevCar");
		Assert.True (active ("Truck3") && !active ("LockImage"));
		run ("CharacterSelection.prevCar");
		Assert.True (active ("Truck2") && !active ("LockImage") && !active ("UnlockButton"));
	}

	// 2. Unlock truck 2 with a rewarded video
	[Fact]
	public void admobVideoUnlocksTruckTwo () {
		// The scene is laid out twice; Assert.Single checks that the unlock event is still logged
		// only once.
		run ("load CharacterSelection", "load CharacterSelection", "CharacterSelection.nextCar", "CharacterSelection.showAdmobRewardedVideo");
		Assert.Contains ("RewardBasedVideoAd.Show", Services.said);
		Assert.Single (Services.said, "Analytics.LogEvent RewardedVideo UnlockVehicle 1");
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.turtle1));
		Assert.True (active ("SelectButton") && !active ("LockImage") && !active ("UnlockButton"));
	}

	[Fact]
	public void withoutAdmobUnityAdsDecideTheUnlock () {
		// AdMob fails to load, and Unity Ads is initialized before the scene, so the Unity Ads
		// result alone decides whether the truck unlocks.
		RewardBasedVideoAd.noFill = true;
		Advertisement.Initialize ("game");
		Advertisement.result = ShowResult.Skipped;
		// A skipped video sets the message and grants nothing; the next call, with Finished,
		// unlocks the truck and closes the panel.
		run ("load CharacterSelection", "CharacterSelection.nextCar", "CharacterSelection.unlockCharacter", "CharacterSelection.showAdmobRewardedVideo");
		Assert.Equal ("No Reward At the Moment Or No Internet Available!", script<CharacterSelection> ().dialogTxt.text);
		Assert.Equal (0, PlayerPrefs.GetInt (GameConstants.turtle1));
		Advertisement.result = ShowResult.Finished;
		run ("CharacterSelection.showAdmobRewardedVideo");
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.turtle1));
		Assert.True (active ("SelectButton") && !active ("ConfirmationPanel"));
	}

	[Fact]
	public void noVideoReadyOnlySetsTheMessageAndTestGrants () {
		RewardBasedVideoAd.noFill = true;
		// With no AdMob fill and Unity Ads never initialized, the call only sets the message.
		run ("load CharacterSelection", "CharacterSelection.nextCar", "CharacterSelection.showAdmobRewardedVideo");
		Assert.Equal ("No Reward At the Moment Or No Internet Available!", script<CharacterSelection> ().dialogTxt.text);
		Assert.True (active ("LockImage") && PlayerPrefs.GetInt (GameConstants.turtle1) == 0);
		run ("CharacterSelection.test");
		Assert.True (active ("SelectButton") && PlayerPrefs.GetInt (GameConstants.turtle1) == 1);
	}

	// 3. Locked-truck panels
	[Fact]
	public void unlockOpensThePanelOfTheShownTruck () {
		// Truck1 is not locked, so unlockCharacter opens neither panel.
		run ("load CharacterSelection", "CharacterSelection.unlockCharacter");
		Assert.False (active ("ConfirmationPanel") || active ("CompletionPanel"));
		run ("CharacterSelection.nextCar", "CharacterSelection.unlockCharacter");
		Assert.True (active ("ConfirmationPanel") && !active ("LockImage"));
		// The argument "false" is converted to bool. The panel that opens depends on the truck
		// shown: Truck2 opens the confirmation panel and Truck3 the completion panel.
		run ("CharacterSelection.toggleConfirmationPanel false", "CharacterSelection.nextCar", "CharacterSelection.unlockCharacter");
		Assert.True (active ("CompletionPanel") && !active ("ConfirmationPanel") && !active ("LockImage"));
		run ("CharacterSelection.toggleCompletionPanel false");
		Assert.True (!active ("CompletionPanel") && active ("LockImage"));
	}

	// 4. Go on or back
	[Fact]
	public void leavingKeepsTheTruckAndLoadsTheScene () {
		// After one nextCar the test expects activeCharacter 2.
		run ("load CharacterSelection", "CharacterSelection.nextCar", "CharacterSelection.toLevelSelection");
		Assert.Equal (2, GameConstants.activeCharacter);
		Assert.Equal ("Application.LoadLevel LevelSelection", Services.said.Last ());
		run ("load CharacterSelection");
		// Cleared after the reload, so only toMainMenu's lines are compared.
		Services.said.Clear ();
		run ("CharacterSelection.toMainMenu");
		Assert.Equal (new[] { "TsAdsManager.InitializeAdmobInterstitial", "Application.LoadLevel MainMenu" }, Services.said);
	}

	// 5. Level start
	[Fact]
	public void levelStartClearsFlagsAndShowsTheObjective () {
		// The flags are set beforehand so the assertions prove that the level start clears them.
		GameConstants.isLevelFail = true;
		GameConstants.firstObjectiveCleared = true;
		RCC_Settings.Instance.useSteeringWheelForSteering = true;
		run ("load GamePlay 8");
		Assert.False (GameConstants.isLevelFail || GameConstants.firstObjectiveCleared);
		Assert.False (active ("Music") || obj ("NextButton").activeSelf);
		Assert.True (Advertisement.initialized);
		Assert.Contains ("Analytics.LogScreen GamePlay", Services.said);
		Assert.Contains ("Analytics.LogLevelStart 8", Services.said);
		Assert.StartsWith ("Drive the Truck and Pick Up Garbage from Vehetable Market", script<DialogScript> ().dialogText.text);
		// Steering is switched off after 0.6 s (30 frames).
		run ("wait 0.6");
		Assert.False (RCC_Settings.Instance.useSteeringWheelForSteering);
		// At 4.5 s the dialog is still up with "complete" set; by 5.7 s it is gone.
		run ("wait 3.9");
		Assert.True (active ("Dialog") && script<DialogScript> ().gameObject.GetComponentInChildren<Animator> ().GetBool ("complete"));
		run ("wait 1.2");
		Assert.False (active ("Dialog"));
		// scaleUp shows the dialog again with the whole rest of the line as its text, and it hides
		// again within 4.8 s.
		run ("DialogScript.scaleUp Well done");
		Assert.True (active ("Dialog") && script<DialogScript> ().dialogText.text == "Well done");
		run ("wait 4.8");
		Assert.False (active ("Dialog"));
	}

	[Fact]
	public void levelsPastTenKeepTheScenesText () {
		// Level 11 keeps the scene's default text, and NextButton stays active itself.
		run ("load GamePlay 11");
		Assert.Equal ("Reach the destination before the time runs out!", script<DialogScript> ().dialogText.text);
		Assert.True (obj ("NextButton").activeSelf);
	}

	// 6. Pause and resume
	[Fact]
	public void pauseFreezesTimeAndResumeRestartsIt () {
		run ("load GamePlay 1", "GamePlayManager.pauseGame", "wait 1");
		Assert.True (Time.timeScale == 0 && active ("PausePanel"));
		// Precision 1 rounds to one decimal. The load's frame took 0.02 s and later frames took 0,
		// so 179.98 counts as 180.
		Assert.Equal (180, script<Timer> ().timeLeft, 1);
		run ("GamePlayManager.resumeGame");
		Assert.True (Time.timeScale == 1 && !active ("PausePanel"));
	}

	// 7. Change controls
	[Fact]
	public void changeControlsSwapsSteeringAndSprite () {
		// The wait lets the level start switch steering off first, so one changeControls turns it
		// on.
		run ("load GamePlay 1", "wait 0.6", "GamePlayManager.changeControls");
		GamePlayManager gpm = script<GamePlayManager> ();
		Assert.True (RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.Same (gpm.ButtonBtn, gpm.changeControlsBtn.GetComponent<Image> ().sprite);
		run ("GamePlayManager.changeControls");
		Assert.False (RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.Same (gpm.steeringBtn, gpm.changeControlsBtn.GetComponent<Image> ().sprite);
	}

	// 8. Garbage pickup
	static void pickUp () {
		run ("wait 1.3");
		Assert.True (active ("PickupCamera") && active ("Civilian") && active ("TrashCan") && active ("Garbage") && !active ("MainCamera"));
		run ("wait 2", "GarbageTruck.CivilianReturn", "wait 5");
		Assert.True (!active ("Civilian") && active ("PickupButton"));
		Assert.Equal (script<MyWayPoint> ().waypoints[0].position, script<MyWayPoint> ().transform.position);
		run ("GarbageTruck.pickUpGarbage", "wait 15.3");
		Assert.True (active ("MainCamera") && !active ("PickupCamera") && !active ("TrashCan") && active ("Traffic"));
		Assert.False (script<GamePlayManager> ().player.GetComponent<Rigidbody> ().isKinematic);
	}

	[Fact]
	public void levelOnePickupCompletesTheLevel () {
		run ("load GamePlay 1", "enter Start");
		Assert.True (script<GamePlayManager> ().player.GetComponent<Rigidbody> ().isKinematic);
		// Entering the pickup freezes the truck's physics, hides the point and traffic, and fades
		// the camera to 1.
		Assert.True (!active ("PickupPoint") && !active ("Traffic") && iTween.fadeAmount == 1);
		pickUp ();
		Assert.False (active ("JunkYard"));
		// The complete panel appears 1.5 s after the pickup ends.
		run ("wait 1.5");
		Assert.True (active ("LevelCompletePanel"));
		Assert.Contains ("Analytics.LogLevelComplete 1", Services.said);
	}

	[Fact]
	public void pickupEndsByLevel () {
		// In level 3 the JunkYard lights up during the pickup, and 16.8 s later no level complete
		// has come.
		run ("load GamePlay 3", "enter Start", "wait 1.3");
		Assert.True (active ("JunkYard"));
		run ("wait 2", "GarbageTruck.pickUpGarbage", "wait 16.8");
		Assert.False (active ("LevelCompletePanel"));
		run ("load GamePlay 4", "enter Start");
		// Pointing the truck back at the PickupPoint gives level 4 a second pickup; the first one
		// only clears the first objective.
		script<GarbageTruck> ().nextDestination = obj ("PickupPoint");
		pickUp ();
		Assert.True (active ("PickupPoint") && GameConstants.firstObjectiveCleared);
		run ("wait 1.5");
		Assert.False (active ("LevelCompletePanel"));
		run ("enter Start");
		pickUp ();
		run ("wait 1.5");
		Assert.True (active ("LevelCompletePanel"));
	}

	// 9. Dump
	[Fact]
	public void dumpAtTheLastPointCompletesTheLevel () {
		// Level 2 starts with the JunkYard active, and its tag is "last".
		run ("load GamePlay 2", "enter last", "wait 1.3");
		Assert.True (active ("DumpScene") && active ("DumpSceneTrash") && !active ("MainCamera") && !active ("JunkYard"));
		// The dump scene ends after 10.5 s, and the panel follows 1.5 s later with time frozen.
		run ("wait 10.5");
		Assert.True (active ("MainCamera") && active ("MainCanvas") && !active ("LevelCompletePanel"));
		run ("wait 1.5");
		Assert.True (active ("LevelCompletePanel") && Time.timeScale == 0);
	}

	// 10. Level fail
	[Fact]
	public void enemyZoneFailsTheLevel () {
		run ("load GamePlay 1", "enter Enemy");
		Assert.True (active ("LevelFailPanel") && Time.timeScale == 0);
		Assert.Contains ("TsAdsManager.ShowChartboost", Services.said);
		Assert.Contains ("Analytics.LogLevelFail 1", Services.said);
	}

	[Fact]
	public void timerRunningOutFailsTheLevelOneSecondLater () {
		run ("load GamePlay 1");
		// 0.5 s runs out after 25 frames and sets isLevelFail, but the panel comes only 1 s later,
		// so it is still hidden at 1.0 s and shown by 2.0 s.
		script<Timer> ().timeLeft = 0.5f;
		run ("wait 1");
		Assert.True (GameConstants.isLevelFail && !active ("LevelFailPanel"));
		run ("wait 1");
		Assert.True (active ("LevelFailPanel") && Time.timeScale == 0);
	}

	[Fact]
	public void adsAlternateAndTheFirstEndStateWins () {
		// Whichever end call comes first shuts out the other. Four scenes give exactly four ad
		// lines, so a second end call in the same scene adds none.
		run ("load GamePlay 1", "GamePlayManager.GameOver", "GamePlayManager.LevelComplete");
		Assert.False (active ("LevelCompletePanel"));
		run ("load GamePlay 1", "GamePlayManager.GameOver", "GamePlayManager.GameOver");
		run ("load GamePlay 1", "GamePlayManager.LevelComplete", "GamePlayManager.GameOver");
		Assert.False (active ("LevelFailPanel"));
		run ("load GamePlay 1", "GamePlayManager.LevelComplete");
		Assert.Equal (new[] { "TsAdsManager.ShowChartboost", "TsAdsManager.ShowUnityAd", "TsAdsManager.ShowChartboost", "TsAdsManager.ShowAdmobInterstitial" },
			Services.said.Where (l => l.StartsWith ("TsAdsManager.Show")));
	}

	// 11. Hitting a car
	[Fact]
	public void hitTakesThreeSecondsAndFlashesTheTimeImage () {
		run ("load GamePlay 1", "hit");
		// 180 − 3 = 177; the load and hit frames took another 0.04 s, and 176.96 rounds to 177.0.
		Assert.Equal (177, script<Timer> ().timeLeft, 1);
		Assert.True (active ("TimeImage"));
		run ("wait 1");
		// The time image is gone after 1 s.
		Assert.False (active ("TimeImage"));
	}

	// 12. Level complete
	[Fact]
	public void levelCompleteSavesTheFrontierAndFreezesTime () {
		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 3);
		// Completing the frontier level 3 moves both the active level and the saved frontier to 4.
		run ("load GamePlay 3", "GamePlayManager.LevelComplete");
		Assert.True (active ("LevelCompletePanel") && Time.timeScale == 0);
		Assert.Equal (4, GameConstants.activeLevel);
		Assert.Equal (4, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
	}

	[Fact]
	public void nextLevelBelowTheFrontierSavesNothingAndLevelFourUnlocksTruckThree () {
		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 6);
		// Level 5 stays below the frontier 6, so the frontier stays 6, while passing level 4
		// unlocks truck 3 and shows the UnlockPanel.
		run ("load GamePlay 4", "GamePlayManager.nextLevel");
		Assert.Equal (5, GameConstants.activeLevel);
		Assert.Equal (6, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Assert.True (active ("UnlockPanel") && PlayerPrefs.GetInt (GameConstants.turtle2) == 1);
	}

	[Fact]
	public void ratePanelOnEveryFourthCompletionUntilRated () {
		for (int i = 0; i < 4; i++) {
			// On the first pass no scene exists yet, and active gives false for the missing
			// object.
			Assert.False (active ("RateUsPanel"));
			run ("load GamePlay 1", "GamePlayManager.LevelComplete");
		}
		Assert.True (active ("RateUsPanel"));
		// Once rated, four more completions show no panel.
		PlayerPrefs.SetInt (GameConstants.rateUs, 1);
		for (int i = 0; i < 4; i++) {
			run ("load GamePlay 1", "GamePlayManager.LevelComplete");
		}
		Assert.False (active ("RateUsPanel"));
	}

	// 13. Rate us
	[Fact]
	public void rateUsOpensTheStoreAndSaves () {
		run ("load GamePlay 1", "GamePlayManager.RateUs");
		Assert.Contains ("Application.OpenURL " + GameConstants.rateUsLink, Services.said);
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.rateUs));
		Assert.False (active ("RateUsPanel"));
	}

	// 14. Skip a level with a rewarded video
	[Fact]
	public void finishedVideoSkipsTheLevel () {
		// A finished video after failing level 5 moves to level 6, loads LevelSelection and
		// restores time.
		run ("load GamePlay 5", "GamePlayManager.GameOver", "GamePlayManager.ShowRewardedAd");
		Assert.Equal (6, GameConstants.activeLevel);
		Assert.Equal ("Application.LoadLevel LevelSelection", Services.said.Last ());
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void unfinishedOrUnreadyVideoOnlySetsTheMessage () {
		// A failed video and a video that is not ready each set their own message, and the level
		// stays 5.
		Advertisement.result = ShowResult.Failed;
		run ("load GamePlay 5", "GamePlayManager.ShowRewardedAd");
		Assert.Equal ("No Reward At the Moment Or No Internet!", script<GamePlayManager> ().rewardText.text);
		Advertisement.ready = false;
		run ("GamePlayManager.ShowRewardedAd");
		Assert.Equal ("No Reward At the Moment", script<GamePlayManager> ().rewardText.text);
		Assert.Equal (5, GameConstants.activeLevel);
	}

	// 15. Leave or retry
	[Fact]
	public void leavingOrRetryingRestoresTimeAndLoads () {
		run ("load GamePlay 1", "GamePlayManager.GameOver", "GamePlayManager.toggleConfirmPanel true");
		Assert.True (active ("ConfirmPanel") && !active ("LevelFailPanel"));
		run ("GamePlayManager.toggleConfirmPanel false");
		Assert.True (!active ("ConfirmPanel") && active ("LevelFailPanel"));
		run ("GamePlayManager.toggleUnlockPanel true");
		Assert.True (active ("UnlockPanel"));
		run ("GamePlayManager.restartGameWithAd");
		Assert.True (Time.timeScale == 1 && !active ("LevelFailPanel") && active ("PlayerTruck"));
		run ("GamePlayManager.pauseGame", "GamePlayManager.toMainMenuWithAd");
		Assert.Equal (1, Time.timeScale);
		run ("load GamePlay 1", "GamePlayManager.pauseGame", "GamePlayManager.toMainMenu");
		Assert.Equal (1, Time.timeScale);
		run ("load GamePlay 1", "GamePlayManager.pauseGame", "GamePlayManager.restartGame", "GamePlayManager.gotoLevelSelection");
		// Skip(2) drops the first load and its game-over ad, so the list starts with what
		// restartGameWithAd logs.
		Assert.Equal (new[] { "TsAdsManager.ShowAdmobInterstitial", "Application.LoadLevel GamePlay", "TsAdsManager.ShowAdmobInterstitial", "TsAdsManager.InitializeAdmobInterstitial",
			"Application.LoadLevel MainMenu", "Application.LoadLevel GamePlay", "Application.LoadLevel MainMenu", "Application.LoadLevel GamePlay", "Application.LoadLevel GamePlay", "Application.LoadLevel LevelSelection" },
			Services.said.Where (l => l.StartsWith ("TsAds") || l.StartsWith ("Application")).Skip (2));
	}

	// 16. Direction arrow
	[Fact]
	public void arrowFacesTheNewestDestinationAndBlinksInTurn () {
		run ("load GamePlay 3");
		// The arrow, at the origin, first faces the PickupPoint at (-20, 0, 0), which gives (-1,
		// 0, 0).
		Assert.Equal (new Vector3 (-1, 0, 0), script<MyLookAt> ().transform.forward);
		Assert.True (active ("Arrow1") && !active ("Arrow2"));
		run ("wait 0.7");
		// The arrows blink in turn: Arrow2 is lit after 0.7 s.
		Assert.True (!active ("Arrow1") && active ("Arrow2") && !active ("Arrow3"));
		run ("enter Start", "wait 1.3");
		// After the pickup starts, the arrow faces the JunkYard at (0, 0, 60), which gives (0, 0,
		// 1).
		Assert.Equal (new Vector3 (0, 0, 1), script<MyLookAt> ().transform.forward);
	}
}
