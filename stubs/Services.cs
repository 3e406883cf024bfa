// Stand-ins for the services that the game's scripts call and that can't be had here: the ad networks
// (AdMob, Unity Ads, Vungle), the game's native Android library, Facebook, Google Play Games,
// Crashlytics and the app store's billing. Each one logs what the device would show.
using System.Collections.Generic;
using UnityEngine;

namespace OBMENOLib
{
}

// Common part of the ad networks' stand-ins: hasAd says whether the network has an ad to give.
public class AdNetworkStandIn : MonoBehaviour
{
	public bool hasAd = true;
	public int adsShown;

	public void SetHasAd (bool value)
	{
		hasAd = value;
	}

	protected bool PlayAd (string ad, bool rewarded)
	{
		if (hasAd) {
			adsShown++;
			Debug.Log (GetType ().Name + ": " + ad + " played to the end");
			if (rewarded) {
				AdsManager.Instance.VideoRewardSuccess ();
			}
		}
		return hasAd;
	}
}

// AdMob.
public class AdmobHandler : AdNetworkStandIn
{
	public static AdmobHandler Instance;

	public delegate void VideoAdLoadStatus (bool loaded);

	public static event VideoAdLoadStatus VideoAdLoadStatusEvent;

	public bool interstitialLoaded;

	void Awake ()
	{
		Instance = this;
		// A new scene's SDK keeps no listeners from the scene before it.
		VideoAdLoadStatusEvent = null;
	}

	public void RequestInterstitial ()
	{
		interstitialLoaded = hasAd;
	}

	public bool ShowIntersitial ()
	{
		bool shown = interstitialLoaded && PlayAd ("interstitial", false);
		interstitialLoaded = false;
		return shown;
	}

	public void RequestRewardBasedVideo ()
	{
		if (VideoAdLoadStatusEvent != null) {
			VideoAdLoadStatusEvent (hasAd);
		}
		PlayAd ("rewarded video", true);
	}
}

// Unity Ads.
public class UnityVideoHandler : AdNetworkStandIn
{
	public static UnityVideoHandler Instance;

	void Awake ()
	{
		Instance = this;
	}

	public bool ShowRewardedAd ()
	{
		return PlayAd ("rewarded video", true);
	}

	public bool ShowSkippableAd ()
	{
		return PlayAd ("skippable video", false);
	}
}

// Vungle.
public class VungleAdsHandler : AdNetworkStandIn
{
	public static VungleAdsHandler Instance;

	void Awake ()
	{
		Instance = this;
	}

	public bool ShowRewardAd ()
	{
		return PlayAd ("rewarded video", true);
	}
}

// The game's native Android library: toasts, alert dialogs and the packages installed on the device.
// The player's answer to a dialog comes back as the device sends it: AdsManager AlertCallback or PromoCallback.
public class CaltaVoLibHandler : MonoBehaviour
{
	public static CaltaVoLibHandler Instance;

	public List<string> installedGames = new List<string> ();
	public string lastShown;

	void Awake ()
	{
		Instance = this;
	}

	void Show (string message)
	{
		lastShown = message;
		Debug.Log (message);
	}

	public void ShowToast (string message)
	{
		Show ("Toast: " + message);
	}

	public void ShowAlert (string title, string message, string yes, string no, bool withInput)
	{
		Show ("Alert " + title + ": " + message + (withInput ? " [text field]" : "") + " [" + yes + "] [" + no + "]");
	}

	public bool IsGameInstalled (string package)
	{
		return installedGames.Contains (package);
	}

	public void InstallGame (string package)
	{
		installedGames.Add (package);
		Debug.Log ("Installed " + package);
	}
}

// The Facebook SDK.
public class FacebookHandler : MonoBehaviour
{
	public static FacebookHandler Instance;

	public bool isConnected;

	void Awake ()
	{
		Instance = this;
	}

	public void Share (bool fromButton)
	{
		Debug.Log ("Facebook: the game is shared");
		AdsManager.Instance.ShareCallback ();
	}

	public bool IsConnected ()
	{
		return isConnected;
	}

	public void Connect ()
	{
		isConnected = true;
		Debug.Log ("Facebook: connected");
	}
}

public enum SignInEvent
{
	None
}

// Google Play Games.
public class PlayGameServicesHandler : MonoBehaviour
{
	public static PlayGameServicesHandler Instance;

	public bool isSignedIn;

	void Awake ()
	{
		Instance = this;
	}

	public void AuthenticateOrLogin (SignInEvent signInEvent)
	{
		isSignedIn = true;
		Debug.Log ("Play Games: signed in");
	}

	public bool IsSignedIn ()
	{
		return isSignedIn;
	}

	public void Logout ()
	{
		isSignedIn = false;
		Debug.Log ("Play Games: signed out");
	}

	public void ShowAcheivements ()
	{
		Debug.Log ("Play Games: achievements screen");
	}

	public void ShowLeaderBoard (string leaderboardId)
	{
		Debug.Log ("Play Games: leaderboard screen " + leaderboardId);
	}
}

// Crashlytics' analytics.
public static class CrashlyticsHandler
{
	public static void TrackPurchaseEvent (string productId)
	{
		Debug.Log ("Analytics: purchase " + productId);
	}

	public static void TrackEvent (ReachedPage page, int levelNum)
	{
		Debug.Log ("Analytics: " + page + " " + levelNum);
	}
}

// The app store's billing: it answers unpaid. Only a test sets paysForTests.
public static class StoreBilling
{
	public static bool paysForTests;

	public static bool Buy (string productId)
	{
		Debug.Log ("Store: " + productId + (paysForTests ? " paid" : " not paid"));
		return paysForTests;
	}
}
