// Stand-ins for the outside pieces the scripts call, not rebuilt: the ads manager, analytics, Unity
// Ads, AdMob's rewarded video, the car controller's settings and the tween library's camera fade.
// They reach no network: each prints one line of what it would do and keeps it in Services.said.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Services {
	public static List<string> said = new List<string> ();

	public static void Say (string line) {
		Console.WriteLine (line);
		said.Add (line);
	}
}

/// <summary>Stand-in for the project's ads manager over AdMob, Chartboost and Unity Ads.</summary>
public static class TsAdsManager {
	public static void ShowAdmobInterstitial () { Services.Say ("TsAdsManager.ShowAdmobInterstitial"); }
	public static void InitializeAdmobInterstitial () { Services.Say ("TsAdsManager.InitializeAdmobInterstitial"); }
	public static void ShowChartboost () { Services.Say ("TsAdsManager.ShowChartboost"); }
	public static void ShowUnityAd () { Services.Say ("TsAdsManager.ShowUnityAd"); }
}

/// <summary>Stand-in for the analytics service.</summary>
public static class Analytics {
	public static void LogScreen (string screen) { Services.Say ("Analytics.LogScreen " + screen); }
	public static void LogLevelStart (int level) { Services.Say ("Analytics.LogLevelStart " + level); }
	public static void LogLevelFail (int level) { Services.Say ("Analytics.LogLevelFail " + level); }
	public static void LogLevelComplete (int level) { Services.Say ("Analytics.LogLevelComplete " + level); }
	public static void LogEvent (string category, string action, int value) { Services.Say ("Analytics.LogEvent " + category + " " + action + " " + value); }
}

/// <summary>Stand-in for the car controller asset's settings.</summary>
public class RCC_Settings {
	public static RCC_Settings Instance = new RCC_Settings ();
	public bool useSteeringWheelForSteering;
}

/// <summary>Stand-in for the tween library: only its camera fade, a renderer effect.</summary>
public static class iTween {
	public static float fadeAmount;
	public static float fadeTime;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>Adds the fade to the scene once.</summary>
	public static void CameraFadeAdd () {
		if (!SceneRunner.objects.Any (o => o.name == "iTween Camera Fade")) {
			new GameObject ("iTween Camera Fade");
		}
	}

	public static void CameraFadeTo (Hashtable args) {
		fadeAmount = Convert.ToSingle (args["amount"]);
		fadeTime = Convert.ToSingle (args["time"]);
		Services.Say ("iTween.CameraFadeTo amount " + fadeAmount + " time " + fadeTime);
	}
}

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Stand-in for Unity Ads. ready and result let a test choose what a video does.</summary>
	public static class Advertisement {
		public static bool initialized;
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;

		public static void Initialize (string gameId) {
			Services.Say ("Advertisement.Initialize " + gameId);
			initialized = true;
		}

		public static bool IsReady (string placementId) {
			return initialized && ready;
		}

		public static void Show (string placementId, ShowOptions options) {
			Services.Say ("Advertisement.Show " + placementId + ": " + result);
			options.resultCallback (result);
		}
	}
}

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class Reward : EventArgs {
	}

	public class AdFailedToLoadEventArgs : EventArgs {
	}

	/// <summary>Stand-in for AdMob's rewarded video. noFill makes LoadAd fail, for tests.</summary>
	public class RewardBasedVideoAd {
		public static RewardBasedVideoAd Instance = new RewardBasedVideoAd ();
		public static bool noFill;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		bool loaded;

		public void LoadAd (AdRequest request, string adUnitId) {
			Services.Say ("RewardBasedVideoAd.LoadAd " + adUnitId + (noFill ? ": no fill" : ""));
			loaded = !noFill;
			if (noFill) {
				OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs ());
			}
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			Services.Say ("RewardBasedVideoAd.Show");
			loaded = false;
			OnAdRewarded?.Invoke (this, new Reward ());
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}
}
