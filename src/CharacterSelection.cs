/*
 * Runs the character picker, a carousel of three characters indexed 1 to 3 by currentCharacter.
 * The second and third characters stay locked until a saved preference flag is set for each. Start
 * steps the carousel once to show the first entry, shows and recaches an interstitial, and loads
 * an AdMob rewarded video before hooking its events. Finishing a rewarded video unlocks character
 * 2 and swaps the lock and unlock controls for the select button; Unity Ads is used when no AdMob
 * video is loaded. Going on to level selection copies the chosen index into
 * GameConstants.activeCharacter.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class CharacterSelection : MonoBehaviour {

	public AudioSource btnSound;
	public GameObject loading;

	public GameObject[] characters;
	public GameObject lockImg;
	public GameObject dialog;
	public Text dialogTxt;
	public GameObject selectBtn;
	public GameObject unlockBtn;
	public GameObject confirmationPanel;
	public GameObject completionPanel;

	public int currentCharacter;

	private RewardBasedVideoAd rewardBasedVideoAd;

	void Start()
	{
		// With currentCharacter at 0 from the inspector, the increment makes it 1, so the screen
		// opens on the first character, which is always unlocked. A serialized value of 3 or more
		// also wraps to 1 (e.g. 3 → 4 → 1).
		nextCar ();

		TsAdsManager.ShowAdmobInterstitial();//show admob interstitial ad
		TsAdsManager.InitializeAdmobInterstitial();//cache another admob interstitial ad
		// The singleton must be stored before RequestRewardBasedVideo, which loads through this
		// field.
		rewardBasedVideoAd = RewardBasedVideoAd.Instance;
		RequestRewardBasedVideo();
		rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
	}
	// The video is a singleton that outlives this screen, so its handlers go with the screen.
	void OnDestroy()
	{
		rewardBasedVideoAd.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideoAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideoAd.OnAdClosed -= HandleRewardBasedVideoClosed;
	}
	private void RequestRewardBasedVideo()
	{
		string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideoAd.LoadAd(request, adUnitId);
	}
	/// <summary>
	/// Uses the AdMob video only when one has finished loading. Otherwise it falls back to
	/// ShowRewardedAd, which shows the Unity Ads placement or writes a message into dialogTxt.
	/// </summary>
	public void showAdmobRewardedVideo()
	{
		if (rewardBasedVideoAd.IsLoaded())
		{
			rewardBasedVideoAd.Show();
		}
		else
		{
			ShowRewardedAd();
		}
	}


	/// <summary>
	/// Always unlocks character 2, whichever character is on screen. It writes 1 under
	/// GameConstants.turtle1 and saves at once so the unlock persists, then sets the same controls
	/// that nextCar shows for an unlocked character.
	/// </summary>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		Analytics.LogEvent ("RewardedVideo","UnlockVehicle",GameConstants.activeLevel);
		PlayerPrefs.SetInt(GameConstants.turtle1, 1);
		PlayerPrefs.Save();
		lockImg.SetActive(false);
		confirmationPanel.SetActive (false);
		unlockBtn.SetActive (false);
		selectBtn.SetActive (true);
		print("User rewarded with: Mummy 2");
	}
	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		// A new load is requested after each close so that a later showAdmobRewardedVideo can find
		// IsLoaded true again.
		RequestRewardBasedVideo();
	}
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log ("Admob RewardedVideo FailedToLoad");
	}
	public void ShowRewardedAd()
	{
		btnSound.Play();
		// Only the "rewardedVideo" placement is checked; if it is not ready, nothing is shown and
		// only the message changes.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else {
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
		}
	}
	/// <summary>
	/// Applies the same unlock as a finished rewarded video, with no ad and no analytics event.
	/// </summary>
	public void test(){
		PlayerPrefs.SetInt(GameConstants.turtle1, 1);
		PlayerPrefs.Save();
		lockImg.SetActive(false);
		confirmationPanel.SetActive (false);
		unlockBtn.SetActive (false);
		selectBtn.SetActive (true);
	}

	/// <summary>
	/// Only Finished grants the unlock. Skipped and Failed leave turtle1 unchanged and only set the
	/// message.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			Analytics.LogEvent ("RewardedVideo","UnlockVehicle",GameConstants.activeLevel);
			PlayerPrefs.SetInt(GameConstants.turtle1, 1);
			PlayerPrefs.Save();
			lockImg.SetActive(false);
			confirmationPanel.SetActive (false);
			unlockBtn.SetActive (false);
			selectBtn.SetActive (true);
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
			break;
		}
	}

	/// <summary>
	/// Character 2 opens the rewarded-video confirmation panel, character 3 opens the completion
	/// panel, and character 1 does nothing.
	/// </summary>
	public void unlockCharacter()
	{
		switch (currentCharacter) {
		case 2:
			toggleConfirmationPanel (true);
			break;
		case 3:
			toggleCompletionPanel (true);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Showing the panel hides the lock image. Closing it shows the lock again whatever the saved
	/// flag says.
	/// </summary>
	public void toggleConfirmationPanel(bool val)
	{
		if(val){
			lockImg.SetActive (false);
			confirmationPanel.SetActive (true);
		} else {
			lockImg.SetActive(true);
			confirmationPanel.SetActive (false);
		}
	}
	public void toggleCompletionPanel(bool val)
	{
		if(val){
			lockImg.SetActive (false);
			completionPanel.SetActive (true);
		} else {
			lockImg.SetActive(true);
			completionPanel.SetActive (false);
		}
	}

	public void toLevelSelection()
	{
		// The index (1 to 3) is kept in a static field, so it survives the scene load.
		GameConstants.activeCharacter = currentCharacter;
		btnSound.Play();
		Application.LoadLevel("LevelSelection");
	}

	public void toMainMenu()
	{
		btnSound.Play();
		TsAdsManager.InitializeAdmobInterstitial();
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Cycles 1 → 2 → 3 → 1. Each case activates only the matching entry of characters, so the
	/// array needs at least three elements. Lock, select and unlock buttons follow the saved flag:
	/// turtle1 for character 2, turtle2 for character 3, and none for character 1.
	/// </summary>
	public void nextCar()
	{
		btnSound.Play();
		currentCharacter++;
		if(currentCharacter > 3 ){
			currentCharacter = 1;
		}

		// The default case is reached only if currentCharacter was negative beforehand, e.g. -1 →
		// 0. It shows character 1 but leaves the index at 0.
		switch (currentCharacter) {
		case 1:
			Debug.Log("next 1");
			characters[0].SetActive (true);
			characters[1].SetActive (false);
			characters[2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
			break;
		case 2:
			Debug.Log("next 2");
			characters[0].SetActive (false);
			characters[1].SetActive (true);
			characters[2].SetActive (false);
			if (PlayerPrefs.GetInt (GameConstants.turtle1) == 1) {
				lockImg.SetActive (false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
			} else {
				lockImg.SetActive (true);
				selectBtn.SetActive (false);
				unlockBtn.SetActive (true);
			}
			break;
		case 3:
			Debug.Log("next 3");
			characters[0].SetActive (false);
			characters[1].SetActive (false);
			characters[2].SetActive (true);
			if (PlayerPrefs.GetInt (GameConstants.turtle2) == 1) {
				lockImg.SetActive (false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
			} else {
				lockImg.SetActive (true);
				selectBtn.SetActive (false);
				unlockBtn.SetActive (true);
			}
			break;
		
		default :
			Debug.Log("next def");
			characters[0].SetActive (true);
			characters[1].SetActive (false);
			characters[2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Mirrors nextCar in the other direction, 3 → 2 → 1 → 3. Only an exact 0 wraps to 3, so 0
	/// becomes -1 and 5 becomes 4, and both land in the default case.
	/// </summary>
	public void prevCar()
	{
		btnSound.Play();
		currentCharacter--;
		if(currentCharacter == 0 ){
			currentCharacter = 3;
		}

		switch (currentCharacter) {
		case 1:
			Debug.Log("prev 1");
			characters[0].SetActive (true);
			characters[1].SetActive (false);
			characters[2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
			break;
		case 2:
			Debug.Log("prev 2");
			characters[0].SetActive (false);
			characters[1].SetActive (true);
			characters[2].SetActive (false);
			if (PlayerPrefs.GetInt (GameConstants.turtle1) == 1) {
				lockImg.SetActive (false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
			} else {
				lockImg.SetActive (true);
				selectBtn.SetActive (false);
				unlockBtn.SetActive (true);
			}

			break;
		case 3:
			Debug.Log("prev 3");
			characters[0].SetActive (false);
			characters[1].SetActive (false);
			characters[2].SetActive (true);
			if (PlayerPrefs.GetInt (GameConstants.turtle2) == 1) {
				lockImg.SetActive (false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
			} else {
				lockImg.SetActive (true);
				selectBtn.SetActive (false);
				unlockBtn.SetActive (true);
			}
			break;
		default :
			Debug.Log("prev def");
			characters[0].SetActive (true);
			characters[1].SetActive (false);
			characters[2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
			break;
		}

	}
}
