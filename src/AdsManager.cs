/*
 * Acts as a singleton that lasts across scenes and turns game events into ad displays, rewards and
 * saved progress, all stored in PlayerPrefs. Scene code calls SetStatus when a page is reached;
 * ShowAds picks an interstitial or a video from the page number, and RequestAd preloads the next
 * interstitial. Purchases, promo codes, sharing, rating and more-games installs grant content
 * directly or coins through AddCoins, which raises CoinsAddedEvent with the new total.
 * ShowAlertDialog saves an AlertType so that AlertCallback, invoked later with the answer, knows
 * which action to run, and video payouts use the RewardType saved when the video was requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : ReadXML
{
	/// <summary>
	/// Filled lazily by Instance from the scene on first access.
	/// </summary>
	private static AdsManager _instance;

	private ReachedPage currentPage;

	private RewardType currentRewardType;

	private AlertType alertType;

	/// <summary>
	/// Alternation state for pages allowed both ad kinds: empty or "admob" means the next such page
	/// tries an interstitial, "others" means it plays a video instead.
	/// </summary>
	private string alternativeAdsString = string.Empty;
	
	/// <summary>
	/// Cleared when ShowAds starts a video and set again by MakeRequestAdAvailable after
	/// adtoAdDelay seconds, so videos are spaced apart and SetStatus skips interstitial preloading
	/// meanwhile.
	/// </summary>
	protected internal bool canRequestAd = true;

	public delegate void CoinsAdded(int total);

	public static event CoinsAdded CoinsAddedEvent;

	/// <summary>
	/// Searches the scene only while the cache is null, so the result can still be null if no
	/// instance exists.
	/// </summary>
	public static AdsManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<AdsManager> ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The subscription lets AdmobVideoHandler fall back to other networks when an AdMob video
	/// fails to load.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
		AdmobHandler.VideoAdLoadStatusEvent += AdmobVideoHandler;
	}

	void Start ()
	{
		StartCoroutine (LoadBaseXMLData ());
		// The marker key is saved only after a successful request, so the ping is retried on every
		// launch until one succeeds.
		if (!PlayerPrefs.HasKey ("CountIncreasedOnInstall")) {
			StartCoroutine (IncreaseInstallCount ());
		}
	}

	/// <summary>
	/// Compares the id with productIds in order and applies the first match's grant; an unmatched
	/// id grants nothing but is still tracked. Entries 3 to 7 add coins, the others write unlock
	/// values.
	/// </summary>
	public void PurchaseSuccess (string productId)
	{
		if (productId == productIds [0].id) {
			PlayerPrefs.SetInt (GlobalVariables.sUnlockedTheme, GlobalVariables.iTotalTheme);
			PlayerPrefs.SetInt (GlobalVariables.sTotalDinoUnlockedLevels + 1, 15);
			PlayerPrefs.SetInt (GlobalVariables.sTotalDinoUnlockedLevels + 2, 15);
		} else if (productId == productIds [1].id) {
			// Eight ones go with a stored count of 8, so both train records agree.
			PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, "11111111");
			PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, 8);
		} else if (productId == productIds [2].id) {
			PlayerPrefs.SetInt (GlobalVariables.sTotalUnlockedLevels, 15);
			PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, "11111111");
			PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, 8);
			PlayerPrefs.SetInt (GlobalVariables.sUnlockedTheme, GlobalVariables.iTotalTheme);
			PlayerPrefs.SetInt (GlobalVariables.sTotalDinoUnlockedLevels + 1, 15);
			PlayerPrefs.SetInt (GlobalVariables.sTotalDinoUnlockedLevels + 2, 15);
		} else if (productId == productIds [3].id) {
			AddCoins (5000);
		} else if (productId == productIds [4].id) {
			AddCoins (12500);
		} else if (productId == productIds [5].id) {
			AddCoins (30000);
		} else if (productId == productIds [6].id) {
			AddCoins (65000);
		} else if (productId == productIds [7].id) {
			AddCoins (175000);
		} else if (productId == productIds [8].id) {
			PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, "11111111");
			PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, 8);
			PlayerPrefs.SetInt (GlobalVariables.sUnlockedTheme, GlobalVariables.iTotalTheme);
			PlayerPrefs.SetInt (GlobalVariables.sTotalDinoUnlockedLevels + 1, 15);
			PlayerPrefs.SetInt (GlobalVariables.sTotalDinoUnlockedLevels + 2, 15);
		}
		CrashlyticsHandler.TrackPurchaseEvent (productId);
		Debug.Log ("purchased successfully : " + productId);
	}

	void PurchasedNoAds ()
	{
		PlayerPrefs.SetString ("NoAdsRequired", "success");
	}

	bool isPurchasedNoads ()
	{
		if (PlayerPrefs.HasKey ("NoAdsRequired")) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// On error nothing is saved, leaving Start to retry next launch.
	/// </summary>
	IEnumerator IncreaseInstallCount ()
	{
		WWW www = new WWW ("http://installs.example/gamedownload/installcount.php?gamesid=" + Application.bundleIdentifier);
		yield return www;
		if (www.error == null) {
			Debug.Log ("Download count increased Successfully");
			PlayerPrefs.SetString ("CountIncreasedOnInstall", "Increased");
		} else {
			Debug.Log ("Download count couldn't be increased");	
		}
	}

	public bool isGameInstalled (string packageName)
	{
		return CaltaVoLibHandler.Instance.IsGameInstalled (packageName);
	}

	/// <summary>
	/// Reads the stored total (0 if absent), adds and saves, so a negative amount spends coins;
	/// e.g. 1200 stored plus 500 saves 1700 and passes 1700 to subscribers. A toast appears only
	/// when requested and the amount is positive.
	/// </summary>
	public void AddCoins (int addCoins, bool showToast = false)
	{
		int total = PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable, 0);
		total += addCoins;
		PlayerPrefs.SetInt (GlobalVariables.sTotalCoinsAvaliable, total);
		
		if (showToast && addCoins > 0) {
			ShowToast (addCoins + " Coins added successfully");
		}

		if (CoinsAddedEvent != null) {
			CoinsAddedEvent (total);
		}

	}

	public void ShowAlertDialog (string msg, string yesButtonName, string noButtonName = null, AlertType currentAlert = AlertType.Quit)
	{
		// Saved before the dialog opens because AlertCallback reads it when the answer arrives.
		alertType = currentAlert;
		if (string.IsNullOrEmpty (noButtonName)) {
			noButtonName = string.Empty;
		}
		// A null no-button name becomes empty; ShowDialogWithEdittext passes true for the last
		// argument instead of false.
		CaltaVoLibHandler.Instance.ShowAlert (Application.productName, msg, yesButtonName, noButtonName, false);
	}

	public void ShowDialogWithEdittext (string msg, string yesButtonName, string noButtonName)
	{
		CaltaVoLibHandler.Instance.ShowAlert (Application.productName, msg, yesButtonName, noButtonName, true);
	}

	public void ShowPromoPopup ()
	{
		// The worth shown is the string stored under the first coin pack's product id.
		ShowDialogWithEdittext ("Enter Promo Code to get Coins, worth " + PlayerPrefs.GetString (productIds [3].id), "Ok", "Cancel");
	}

	void PromoCallback (string enteredCode)
	{
		Debug.Log ("Promocode entered is :: " + enteredCode);
		// Case-insensitive match; each accepted code is appended with a leading underscore, e.g.
		// "ABC" turns an empty record into "_ABC", so entering it again is refused as one-time.
		if (!string.IsNullOrEmpty (promoSuccessCode) && enteredCode.ToLower ().Equals (promoSuccessCode.ToLower ())) {
			if (!PlayerPrefs.GetString ("PromoSuccessCodes", string.Empty).Contains ("_" + promoSuccessCode)) {
				PlayerPrefs.SetString ("PromoSuccessCodes", PlayerPrefs.GetString ("PromoSuccessCodes") + "_" + promoSuccessCode);
				PromoSuccess ();
				ShowToast ("Promo code applied successfully");
			} else {
				ShowToast ("Promo code is valid for one time");
			}
		} else {
			ShowToast ("Invalid code entered");
		}
	}

	void PromoSuccess ()
	{
		AddCoins (promoCoins);
	}

	void AlertCallback (string input)
	{
		Debug.Log ("Alert dialog call back :: " + input);
		// Only the exact answer "yes" acts; anything else simply dismisses.
		if (input.Equals ("yes")) {
			switch (alertType) {
			case AlertType.Quit:
				Application.Quit ();
				break;
			case AlertType.Rate:
				RateGame ();
				break;
			case AlertType.Share:
				FacebookHandler.Instance.Share (false);
				break;
			}
		}
	}

	public void ShowShareDialog ()
	{
		ShowAlertDialog (shareMessage, "Share", "Cancel", AlertType.Share);
	}

	public void ShowShareDialog (int currentLevel)
	{
		// The dialog appears only on levels listed in shareLevels.
		if (shareLevels.Contains (currentLevel)) {
			ShowAlertDialog (shareMessage, "Share", "Cancel", AlertType.Share);
		}
	}

	public void ShareCallback ()
	{
		// Pays once: SharedAlready is written even when shareBonus is 0, blocking any later
		// payout.
		if (!IsShared) {
			if (shareBonus > 0) {
				AddCoins (shareBonus);
			}
			PlayerPrefs.SetString ("SharedAlready", "Done");
		}
	}

	public bool IsShared {
		get {
			return PlayerPrefs.HasKey ("SharedAlready");
		}
	}

	public void ShowRateDialog ()
	{
		if (!IsRated) {
			ShowAlertDialog (rateMessage, "Ok", "Cancel", AlertType.Rate);
		}
	}

	public void ShowRateDialog (int currentLevel)
	{
		// Shown only on listed levels and only until the game has been rated.
		if (rateLevels.Contains (currentLevel) && !IsRated) {
			
			ShowAlertDialog (rateMessage, "Ok", "Cancel", AlertType.Rate);

		}
	}
		
	/// <summary>
	/// Opens the store page on every call but pays rateBonus, with a toast, only the first time,
	/// since RatedAlready is saved right after.
	/// </summary>
	public void RateGame ()
	{
		Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);
		if (!IsRated) {
			AddCoins (rateBonus, true);
			PlayerPrefs.SetString ("RatedAlready", "Done");
		}
	}

	public bool IsRated {
		get {
			return PlayerPrefs.HasKey ("RatedAlready");
		}
	}

	public void ShowToast (string msg)
	{
		CaltaVoLibHandler.Instance.ShowToast (msg);
	}


	public void HandleMoreGamesDownload ()
	{
		// Returns early if the promoted package isn't installed, keeping the pending package for a
		// later resume.
		if (!isGameInstalled (currentPackageMoreGame)) {
			return;
		}
		// Installed packages are kept '#'-separated, e.g. "a" then "a#b".
		if (!PlayerPrefs.HasKey (DOWNLOADED_GAMES)) {
			PlayerPrefs.SetString (DOWNLOADED_GAMES, currentPackageMoreGame);
		} else {
			PlayerPrefs.SetString (DOWNLOADED_GAMES, PlayerPrefs.GetString (DOWNLOADED_GAMES) + '#' + currentPackageMoreGame);
		}
		AddCoins (moreGamesPopupBundleIdsValues [currentPackageMoreGame]);
		if (moreGamesPopupBundleIdsValues [currentPackageMoreGame] > 0) {
			ShowToast ("Thank you for installing, You have earned " + moreGamesPopupBundleIdsValues [currentPackageMoreGame] + " coins");
		}
		// Hides the button and clears the current package and texture before saving, so the same
		// install can't be paid twice.
		MoreGamesPopupHandler.Instance.MoreGameButton.SetActive (false);
		currentPackageMoreGame = string.Empty;
		moreGamesPopupTexture = null;
		StartCoroutine (SaveMoreGameDetails ());
	}

	/// <summary>
	/// The type is saved for VideoRewardSuccess. With Unity preferred, a rewarded ad (or skippable
	/// for None) is tried, then Vungle, then an AdMob request; otherwise AdMob goes first and
	/// AdmobVideoHandler handles its failure.
	/// </summary>
	public void ShowRewardedVideo (RewardType type)
	{
		currentRewardType = type;
		if (isUnityVideoOnTop) {
			if (type != RewardType.None ? !UnityVideoHandler.Instance.ShowRewardedAd () : !UnityVideoHandler.Instance.ShowSkippableAd ()) {
				if (!VungleAdsHandler.Instance.ShowRewardAd ()) {
					AdmobHandler.Instance.RequestRewardBasedVideo ();
				}
			}
		} else {
			AdmobHandler.Instance.RequestRewardBasedVideo ();
		}
	}

	void AdmobVideoHandler (bool loaded)
	{
		// Only failed loads matter: if Unity was preferred it already failed, so only Vungle is
		// tried; otherwise Unity, then Vungle.
		if (!loaded) {
			if (isUnityVideoOnTop) {
				VungleAdsHandler.Instance.ShowRewardAd ();
			} else if (!UnityVideoHandler.Instance.ShowRewardedAd ()) {
				VungleAdsHandler.Instance.ShowRewardAd ();
			}
		}
	}
		
	public void VideoRewardSuccess ()
	{
		Debug.Log ("VideoRewardSuccess here");
		// None pays nothing; it marks plain ad videos started from ShowAds.
		switch (currentRewardType) {
		case RewardType.None:

			break;
		case RewardType.Coins:
			AddCoins (500);
			ShowToast ("Congratulations you got 500 Coins!");
			break;
		case RewardType.Unlock:
			if (TrainSelectionHandler.Instance) {
				TrainSelectionHandler.Instance.VideoRewardedForcefully ();
			}
			break;
		case RewardType.WatchToResume:
			if (GamePlayManager.Instance != null) {
				GamePlayManager.Instance.Respawn ();
			}
			break;
		case RewardType.WatchToResetTime:
			if (GamePlayManager.Instance != null) {
				GamePlayManager.Instance.ResetTimeFromVideo ();
			}
			break;
		}
		// Reset so a repeated callback grants nothing.
		currentRewardType = RewardType.None;
	}

	public void SetStatusWithDelay (ReachedPage page, float delay, int levelNum = 0)
	{
		StartCoroutine (SetStatus (page, delay, levelNum));
	}

	IEnumerator SetStatus (ReachedPage page, float delay, int levelNum = 0)
	{
		yield return new WaitForSeconds (delay);
		// Binds to the void overload, since int matches int exactly, better than the int-to-float
		// conversion the coroutine overload would need.
		SetStatus (page, levelNum);
	}

	public void SetStatus (ReachedPage page, int levelNum = 0)
	{
		// Play Games sign-in runs once, on the first Menu visit, guarded by the marker key.
		if (page == ReachedPage.Menu && !PlayerPrefs.HasKey ("GameOpenedForFirstTime")) {
			PlayGameServicesHandler.Instance.AuthenticateOrLogin (SignInEvent.None);
			PlayerPrefs.SetString ("GameOpenedForFirstTime", "PlayedAlready");
		
		}
		currentPage = page;
		// Shows whatever ad this page number allows, then preloads an interstitial unless a video
		// cooldown runs, and finally logs the page.
		ShowAds ((int)page);
		if (canRequestAd) {
			RequestAd ();
		}
		CrashlyticsHandler.TrackEvent (page, levelNum);
	}

	public void ShowMoreGames ()
	{
		// A value containing "com." opens that app's page; anything else is searched as a
		// publisher name.
		if (moreGamesPackage.Contains ("com.")) {
			Application.OpenURL ("market://details?id=" + moreGamesPackage);
		} else {
			Application.OpenURL ("market://search?q=pub:" + moreGamesPackage);
		}
	}

	/// <summary>
	/// The page's integer value is searched as text in the placement strings. With both kinds
	/// allowed, pages alternate: a shown interstitial switches to "others", a started video
	/// switches back to "admob"; e.g. a page in both lists shows an interstitial, then a video on
	/// the next visit once the cooldown ends. A failed interstitial leaves the state unchanged.
	/// </summary>
	void ShowAds (int num)
	{
		if (isPurchasedNoads ()) {
			return;
		}
		if (admobPlacementsInfo.Contains ("" + num) && otherAdsPlacementsInfo.Contains ("" + num)) {
			if (string.IsNullOrEmpty (alternativeAdsString) || alternativeAdsString == "admob") {
				if (AdmobHandler.Instance.ShowIntersitial ()) {
					alternativeAdsString = "others";
				}
			} else {
				if (canRequestAd) {
					canRequestAd = false;
					alternativeAdsString = "admob";
					StartCoroutine (MakeRequestAdAvailable ());
					ShowRewardedVideo (RewardType.None);
				}
			}
		} else if (admobPlacementsInfo.Contains ("" + num)) {
			AdmobHandler.Instance.ShowIntersitial ();
		} else if (otherAdsPlacementsInfo.Contains ("" + num) && canRequestAd) {
			canRequestAd = false;
			StartCoroutine (MakeRequestAdAvailable ());
			ShowRewardedVideo (RewardType.None);
		}
	}

	public IEnumerator MakeRequestAdAvailable ()
	{
		// Ends the cooldown started in ShowAds and preloads the next interstitial.
		yield return new WaitForSeconds (adtoAdDelay);
		canRequestAd = true;
		RequestAd ();
	}

	void RequestAd ()
	{
		if (isPurchasedNoads ()) {
			return;
		}
		// Preloads only on the in-game page and only when the next alternating ad is an
		// interstitial.
		if (currentPage == ReachedPage.InGame) {
			if (string.IsNullOrEmpty (alternativeAdsString) || alternativeAdsString == "admob") {
				AdmobHandler.Instance.RequestInterstitial ();
			}
		}
	}

	void OnApplicationPause (bool isPaused)
	{
		// On resume after an install flow started from the more-games popup, the reward is
		// checked; the flag is cleared on every resume either way.
		if (!isPaused) {
			if (MoreGamesPopupHandler.isInstallingMoreGames && MoreGamesPopupHandler.Instance != null) {
				HandleMoreGamesDownload ();
			}
			MoreGamesPopupHandler.isInstallingMoreGames = false;
		}
	}
}
