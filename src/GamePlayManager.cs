/*
 * Runs a level of the driving scene. Start resets the shared run flags; Update watches isLevelFail
 * and isLevelComplete and schedules GameOver or LevelComplete one second later. Those methods show
 * their panel, log analytics, show an interstitial and freeze Time.timeScale. Every button that
 * loads a scene sets the scale back to 1 first, because the value persists across scene loads.
 * nextLevel advances the level and raises the saved unlock mark.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GamePlayManager : MonoBehaviour {

	public GameObject player;
		public GameObject arrow;
	public GameObject mainCam;
	public GameObject mainCanvas;

	public GameObject garbageCam;
	public GameObject dumpScene;
	public GameObject dumpSceneTrash;
	public GarbageTruck GT;

	public GameObject pausePanel;
	public GameObject levelFailPanel;
	public GameObject levelCompletePanel;
	public GameObject confirmPanel;
	public GameObject rateUsPanel;
	public GameObject unlockPanel;
	public LevelManager lm;
	public Timer time;
	public DialogScript dialogScript;
	public Text rewardText;
	public GameObject nextBtn;
	public GameObject pickGarbageBtn;
	public GameObject changeControlsBtn;
	public Sprite steeringBtn;
	public Sprite ButtonBtn;
	public GameObject timeImg;
	public GameObject traffic;

	public AudioSource BtnSound;
	public AudioSource explosion;
	public AudioSource deathSound;


	bool oneTimeCheck;
	bool twoTimeCheck;
	bool adCheck;
	bool steeringCheck = true;

	void Start () {
		GameConstants.isLevelComplete = false;
		GameConstants.isLevelFail = false;
		GameConstants.firstObjectiveCleared = false;
		GameConstants.secondObjectiveCleared = false;
		GameConstants.enemyDeadCount = 0;

		// On level 8 the next button is hidden from the start.
		if (GameConstants.activeLevel == 8) {
			nextBtn.SetActive (false);
		}
		Time.timeScale = 1;
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		Analytics.LogScreen ("GamePlay");
		Analytics.LogLevelStart (GameConstants.activeLevel);
		// Steering-wheel input is turned off 0.6 s in; steeringCheck starts true to match this
		// button mode.
		Invoke ("test", 0.6f);
	}
	public void test()
	{
		RCC_Settings.Instance.useSteeringWheelForSteering = false;
	}

	void Awake()
	{
		// Awake runs before Start and destroys the first object found with the tag "Music".
		Destroy (GameObject.FindGameObjectWithTag("Music"));
	}

	/// <summary>
	/// Each press flips the steering mode and shows the sprite of the other mode, e.g. enabling the
	/// wheel shows ButtonBtn.
	/// </summary>
	public void changeControls()
	{
		if (steeringCheck) {
			RCC_Settings.Instance.useSteeringWheelForSteering = true;
			steeringCheck = false;
			changeControlsBtn.GetComponent<Image> ().sprite = ButtonBtn;
		} else {
			RCC_Settings.Instance.useSteeringWheelForSteering = false;
			steeringCheck = true;
			changeControlsBtn.GetComponent<Image> ().sprite = steeringBtn;
		}
	}

	void Update()
	{
		// Both checks share oneTimeCheck, so only the first outcome is scheduled; if both flags
		// are set in the same frame, fail wins.
		if(GameConstants.isLevelFail && !oneTimeCheck){
			Invoke("GameOver",1f);
			oneTimeCheck = true;
		}
		if(GameConstants.isLevelComplete && !oneTimeCheck){
			Invoke("LevelComplete",1f);
			oneTimeCheck = true;
		}
	}


	public void ShowRewardedAd()
	{
		BtnSound.Play();
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else {
			rewardText.text = "No Reward At the Moment";
		}
	}

	/// <summary>
	/// A finished video skips the level: nextLevel advances and saves progress, then level
	/// selection loads.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			Analytics.LogEvent ("GamePlay","RewardedVideo",GameConstants.activeLevel);
			nextLevel ();
			gotoLevelSelection ();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			rewardText.text = "No Reward At the Moment Or No Internet!";
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			rewardText.text = "No Reward At the Moment Or No Internet!";
			break;
		}
	}
	public void pauseGame()
	{
		BtnSound.Play();
		Time.timeScale = 0;
		pausePanel.SetActive (true);
	}
	public void resumeGame()
	{
		BtnSound.Play();
		Time.timeScale = 1;
		pausePanel.SetActive (false);
	}
	public void toMainMenuWithAd()
	{
		BtnSound.Play();
		TsAdsManager.ShowAdmobInterstitial();
		TsAdsManager.InitializeAdmobInterstitial();
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
	public void restartGameWithAd()
	{
		BtnSound.Play();
		Time.timeScale = 1;
		TsAdsManager.ShowAdmobInterstitial();
		Application.LoadLevel("GamePlay");
	}
	public void toMainMenu()
	{
		BtnSound.Play();
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
	public void restartGame()
	{
		BtnSound.Play();
		Time.timeScale = 1;
		Application.LoadLevel("GamePlay");
	}
	/// <summary>
	/// Example: saved mark 3 and activeLevel 3 give 4 for both. Replaying level 1 with mark 4 only
	/// moves activeLevel to 2 and leaves the mark alone. Clearing level 4 also sets turtle2, which
	/// unlocks character 3, and shows the unlock panel.
	/// </summary>
	public void nextLevel()
	{
		Debug.Log ("activeLevel: "+GameConstants.activeLevel + " prefLevel: "+PlayerPrefs.GetInt(GameConstants.unlockedLevels,0));

		if (GameConstants.activeLevel == 4) {
			toggleUnlockPanel (true);
			PlayerPrefs.SetInt(GameConstants.turtle2, 1);
			PlayerPrefs.Save();
		}

		if(GameConstants.activeLevel >=  PlayerPrefs.GetInt(GameConstants.unlockedLevels,0))
		{
			GameConstants.activeLevel += 1;
			Debug.Log ("unlockedLevels: "+GameConstants.activeLevel);
			PlayerPrefs.SetInt(GameConstants.unlockedLevels,GameConstants.activeLevel);
			PlayerPrefs.Save();	
		}

		else
		{
			GameConstants.activeLevel += 1;	
		}
	}
	public void gotoLevelSelection()
	{
		BtnSound.Play();
		Time.timeScale = 1;
		Application.LoadLevel("LevelSelection");
	}
	public void toggleRatePanel(bool val)
	{
		if (val) {
			// The panel opens on every fourth call, and only if RateUs has not saved the rateUs
			// flag.
			if (GameConstants.rateUsCount == 3) {
				if (PlayerPrefs.GetInt (GameConstants.rateUs) != 1) {
					rateUsPanel.SetActive (true);
				}
				GameConstants.rateUsCount = 0;
			} else {
				GameConstants.rateUsCount++;
			}	

		}
		else {
			rateUsPanel.SetActive(false);
		}
	}
	public void toggleConfirmPanel(bool val)
	{
		if(val){
			levelFailPanel.SetActive(false);
			confirmPanel.SetActive(true);
		} else {
			confirmPanel.SetActive(false);
			levelFailPanel.SetActive(true);
		}
	}
	public void toggleUnlockPanel(bool val)
	{
		if(val){
			unlockPanel.SetActive (true);
		} else {
			unlockPanel.SetActive(false);
		}
	}

	/// <summary>
	/// adCheck is shared with LevelComplete, so each scene load shows at most one end panel and one
	/// ad.
	/// </summary>
	public void GameOver()
	{
		if (!adCheck) {
			adCheck = true;
			if (GameConstants.toggleAdCheck == 1) {
				TsAdsManager.ShowChartboost ();
				GameConstants.toggleAdCheck = 2;
			} else {
                    TsAdsManager.ShowUnityAd();
				GameConstants.toggleAdCheck = 1;
			}
			Analytics.LogLevelFail (GameConstants.activeLevel);
			levelFailPanel.SetActive(true);
			Time.timeScale = 0;
			Debug.Log ("Game Over");
		}

	}
	/// <summary>
	/// nextLevel runs here, so activeLevel already names the following level while the complete
	/// panel is shown.
	/// </summary>
	public void LevelComplete()
	{
		if (!adCheck) {
			if (GameConstants.toggleAdCheck == 1) {
				TsAdsManager.ShowChartboost ();
				GameConstants.toggleAdCheck = 2;
			} else {
				TsAdsManager.ShowAdmobInterstitial();
				TsAdsManager.InitializeAdmobInterstitial();
				GameConstants.toggleAdCheck = 1;
			}
			Analytics.LogLevelComplete (GameConstants.activeLevel);
			levelCompletePanel.SetActive (true);
			nextLevel ();
			toggleRatePanel (true);
			Debug.Log ("Level Complete");
			Time.timeScale = 0;
			adCheck = true;
		}
	}
	public void RateUs()
	{	
		BtnSound.Play();
		Application.OpenURL (GameConstants.rateUsLink);
		PlayerPrefs.SetInt(GameConstants.rateUs, 1);
		PlayerPrefs.Save();
		toggleRatePanel (false);
	}

	/// <summary>
	/// fadeOut always starts 2 s later whatever time is passed. A 1.5 s fade-in therefore holds
	/// black for 0.5 s before the 1.5 s fade-out.
	/// </summary>
	public void fadeIn(float time)
	{
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 1f, "time", time));
		Invoke ("fadeOut", 2f);
	}
	public void fadeOut()
	{
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 0f, "time", 1.5));
	}
}
