/*
 * xUnit tests drive the whole game through the same scene builder and text commands as the example
 * program. They check saved PlayerPrefs, coin totals, shown messages, ad counts and object states.
 * Each test's constructor clears saved prefs and static flags, then builds a fresh scene and runs
 * one frame so every Start has run. Parallel runs are disabled because the scene, prefs, billing
 * flag and handler instances are static and shared by all tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	public GameTests ()
	{
		PlayerPrefs.DeleteAll ();
		// Billing refuses by default; only the purchase test turns it on.
		StoreBilling.paysForTests = false;
		MoreGamesPopupHandler.isInstallingMoreGames = false;
		Play ();
	}

	/// <summary>
	/// Tests call this mid-test to see how newly built scripts start up from prefs saved
	/// beforehand.
	/// </summary>
	static void Play ()
	{
		Program.BuildScene ();
		Engine.Frame ();
	}

	static void Run (params string[] lines)
	{
		foreach (string line in lines) {
			Program.Command (line);
		}
	}

	/// <summary>
	/// A missing key reads as 0.
	/// </summary>
	static int Coins { get { return PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable); } }

	/// <summary>
	/// Null until a toast or alert appears after the latest scene build, since the handler is new
	/// each time.
	/// </summary>
	static string Shown { get { return CaltaVoLibHandler.Instance.lastShown; } }

	static Dinos_Controller Dino { get { return Object.FindObjectOfType<Dinos_Controller> (); } }

	[Fact]
	public void StartUpReadsTheConfigThatShipsWithTheBuild ()
	{
		// These values come from the shipped GameConfig resource, so editing that file changes
		// what this test expects.
		Assert.Equal ("com.example.dinotrain.unlockall", AdsManager.Instance.productIds [0].id);
		Assert.Equal ("DINOSPRING", AdsManager.Instance.promoSuccessCode);
		Assert.Equal (new List<int> { 3, 6, 9 }, AdsManager.Instance.rateLevels);
	}

	[Fact]
	public void AddCoinsSavesTheTotalAndRaisesTheEvent ()
	{
		int raised = 0;
		AdsManager.CoinsAddedEvent += total => raised = total;
		// 100 then 50 gives 150 saved, and the last event carries the running total rather than
		// the amount added.
		Run ("AdsManager AddCoins 100", "AdsManager AddCoins 50");
		Assert.Equal (150, Coins);
		Assert.Equal (150, raised);
	}

	[Fact]
	public void PurchaseIsRefusedUnlessTheStorePays ()
	{
		// Unpaid, product 1 leaves no trains key. Once paid, it unlocks all eight trains as
		// "11111111" with a count of 8.
		Run ("BtnAct_AdsRelated Puchase_Check 1");
		Assert.False (PlayerPrefs.HasKey (GlobalVariables.sTrainsUnlockedString));
		StoreBilling.paysForTests = true;
		Run ("BtnAct_AdsRelated Puchase_Check 1");
		Assert.Equal ("11111111", PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString));
		Assert.Equal (8, PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked));
	}

	[Fact]
	public void PurchaseSuccessUnlocksByProductGroup ()
	{
		AdsManager ads = AdsManager.Instance;
		// Each product index is expected to hit its own group: 0 themes and group-2 dino levels, 8
		// trains, 2 levels, and 4 gives 12500 coins, each leaving the others untouched.
		ads.PurchaseSuccess (ads.productIds [0].id);
		Assert.Equal (GlobalVariables.iTotalTheme, PlayerPrefs.GetInt (GlobalVariables.sUnlockedTheme));
		Assert.Equal (15, PlayerPrefs.GetInt (GlobalVariables.sTotalDinoUnlockedLevels + 2));
		Assert.False (PlayerPrefs.HasKey (GlobalVariables.sTrainsUnlockedString));
		ads.PurchaseSuccess (ads.productIds [8].id);
		Assert.Equal (8, PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked));
		Assert.False (PlayerPrefs.HasKey (GlobalVariables.sTotalUnlockedLevels));
		ads.PurchaseSuccess (ads.productIds [2].id);
		Assert.Equal (15, PlayerPrefs.GetInt (GlobalVariables.sTotalUnlockedLevels));
		Assert.Equal (0, Coins);
		ads.PurchaseSuccess (ads.productIds [4].id);
		Assert.Equal (12500, Coins);
	}

	[Fact]
	public void StorePricesShowTheSavedPriceOrBuy ()
	{
		// The saved price is keyed by product id. After a rebuild, Price3 shows it and Price4,
		// with no saved price, shows "Buy".
		PlayerPrefs.SetString ("com.example.dinotrain.coins5000", "$0.99");
		Play ();
		Assert.Equal ("$0.99", Engine.Find ("Price3").GetComponent<UnityEngine.UI.Text> ().text);
		Assert.Equal ("Buy", Engine.Find ("Price4").GetComponent<UnityEngine.UI.Text> ().text);
	}

	[Fact]
	public void PromoCodeFromThePromoButtonPaysItsCoins ()
	{
		Run ("BtnAct_AdsRelated Call_Promo");
		Assert.Contains ("Promo Code", Shown);
		// The lowercase code is expected to pay as well as the configured "DINOSPRING".
		Run ("AdsManager PromoCallback dinospring");
		Assert.Equal (1000, Coins);
	}

	[Fact]
	public void PromoCodeIsPaidOnceAndWrongOrEmptyCodesAreRefused ()
	{
		Run ("AdsManager PromoCallback DINOSPRING", "AdsManager PromoCallback DINOSPRING");
		Assert.Equal ("Toast: Promo code is valid for one time", Shown);
		Run ("AdsManager PromoCallback WRONG");
		Assert.Equal ("Toast: Invalid code entered", Shown);
		// The toast x first changes Shown, so the next assert sees a fresh refusal for the empty
		// code typed as two quotes.
		Run ("AdsManager ShowToast x", "AdsManager PromoCallback \"\"");
		Assert.Equal ("Toast: Invalid code entered", Shown);
		Assert.Equal (1000, Coins);
	}

	[Fact]
	public void RatingFromTheDialogPaysTheRateBonus ()
	{
		Run ("AdsManager ShowRateDialog", "AdsManager AlertCallback yes");
		Assert.Equal (250, Coins);
	}

	[Fact]
	public void RateDialogOnlyAtItsLevelsAndRateBonusOnce ()
	{
		// Level 4 is not one of the rate levels 3, 6, 9, so no dialog shows and Shown stays null.
		Run ("AdsManager ShowRateDialog 4");
		Assert.Null (Shown);
		Run ("AdsManager ShowRateDialog 6");
		Assert.Contains ("Rate us", Shown);
		Run ("AdsManager AlertCallback no");
		Assert.Equal (0, Coins);
		// The second yes pays nothing, because the rate bonus of 250 is paid once.
		Run ("AdsManager AlertCallback yes", "AdsManager AlertCallback yes");
		Assert.Equal (250, Coins);
		// Once rated, neither the level-6 dialog nor the levelless one shows, so Shown is still
		// the toast.
		Run ("AdsManager ShowToast x", "AdsManager ShowRateDialog 6", "AdsManager ShowRateDialog");
		Assert.Equal ("Toast: x", Shown);
	}

	[Fact]
	public void FacebookSharePaysTheShareBonusOnce ()
	{
		// Sharing through Facebook and then answering the share dialog yes pay the 200 bonus only
		// once.
		Run ("BtnAct_AdsRelated Call_FbShare", "AdsManager ShowShareDialog", "AdsManager AlertCallback yes");
		Assert.Equal (200, Coins);
	}

	[Fact]
	public void InstalledMoreGamePaysItsCoinsAndOffersTheNext ()
	{
		Assert.True (Engine.Find ("MoreGameButton").activeSelf);
		// Clicking sets the installing flag, InstallGame plays the device installing the package,
		// and un-pausing is the return to the game. That pays the package's 300 coins and offers
		// the next package.
		Run ("MoreGamesPopupHandler OnMoreGameButtonClick", "CaltaVoLibHandler InstallGame com.example.jungletrain", "AdsManager OnApplicationPause false");
		Assert.Equal (300, Coins);
		Assert.Equal ("com.example.dinorun", AdsManager.Instance.currentPackageMoreGame);
		Assert.True (Engine.Find ("MoreGameButton").activeSelf);
	}

	[Fact]
	public void UninstalledMoreGamePaysNothingAndAnInstalledListOffersNone ()
	{
		// Without an install, coming back pays nothing. With both packages saved as downloaded, a
		// rebuild offers none.
		Run ("MoreGamesPopupHandler OnMoreGameButtonClick", "AdsManager OnApplicationPause false");
		Assert.Equal (0, Coins);
		PlayerPrefs.SetString (ReadXML.DOWNLOADED_GAMES, "com.example.jungletrain#com.example.dinorun");
		Play ();
		Assert.False (Engine.Find ("MoreGameButton").activeSelf);
		Assert.Equal (string.Empty, AdsManager.Instance.currentPackageMoreGame);
	}

	[Fact]
	public void RewardedVideoPaysCoins ()
	{
		// Argument 0 is expected to pay 500 coins.
		Run ("BtnAct_AdsRelated Call_RewardVideo 0");
		Assert.Equal (500, Coins);
	}

	[Fact]
	public void RewardedVideoUnlocksTheTrainResumesTheRunAndResetsTheTime ()
	{
		// BuildScene selected train 2, so that flag is set and the count becomes 2.
		Run ("BtnAct_AdsRelated Call_RewardVideo 1");
		Assert.Equal ("10100000", PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString));
		Assert.Equal (2, PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked));
		// 61 s exceeds the 60 s level time, so the run ends.
		Run ("wait 61");
		Assert.True (GamePlayManager.Instance.isRunEnded);
		Run ("BtnAct_AdsRelated Call_RewardVideo 2");
		Assert.False (GamePlayManager.Instance.isRunEnded);
		Run ("wait 10", "BtnAct_AdsRelated Call_RewardVideo 3");
		// The reset refills to 60, and the frame after the command leaves 59.98, which is above
		// 59.9.
		Assert.True (GamePlayManager.Instance.timeLeft > 59.9f);
	}

	[Fact]
	public void RewardedVideoFallsBackToTheOtherNetworksInEitherOrder ()
	{
		// With AdMob empty, Unity's video plays instead. Putting Unity on top plays it directly,
		// and with Unity empty too, Vungle plays; each pays 500, for 1500.
		Run ("AdmobHandler SetHasAd false", "BtnAct_AdsRelated Call_RewardVideo 0");
		Assert.Equal (500, Coins);
		Assert.Equal (1, UnityVideoHandler.Instance.adsShown);
		AdsManager.Instance.isUnityVideoOnTop = true;
		Run ("BtnAct_AdsRelated Call_RewardVideo 0");
		Assert.Equal (2, UnityVideoHandler.Instance.adsShown);
		Run ("UnityVideoHandler SetHasAd false", "BtnAct_AdsRelated Call_RewardVideo 0");
		Assert.Equal (1500, Coins);
		Assert.Equal (1, VungleAdsHandler.Instance.adsShown);
	}

	[Fact]
	public void PageAdsFollowThePlacements ()
	{
		// InGame then Menu shows one AdMob ad and signs in. Menu again shows no further ad.
		Run ("AdsManager SetStatus InGame", "AdsManager SetStatus Menu");
		Assert.Equal (1, AdmobHandler.Instance.adsShown);
		Assert.True (PlayGameServicesHandler.Instance.IsSignedIn ());
		Run ("AdsManager SetStatus Menu");
		Assert.Equal (1, AdmobHandler.Instance.adsShown);
	}

	[Fact]
	public void PageInBothPlacementsAlternatesAndWaitsBetweenVideos ()
	{
		// Two InGame pages show one ad and leave no interstitial loaded, and a third shows the
		// second. The gap before the next is expected to need 30 s: after 29 none shows, after 30
		// one does.
		Run ("AdsManager SetStatus InGame", "AdsManager SetStatus InGame");
		Assert.Equal (1, AdmobHandler.Instance.adsShown);
		Assert.False (AdmobHandler.Instance.interstitialLoaded);
		Run ("AdsManager SetStatus InGame");
		Assert.Equal (2, AdmobHandler.Instance.adsShown);
		Run ("AdsManager SetStatus InGame", "wait 29", "AdsManager SetStatus InGame");
		Assert.Equal (2, AdmobHandler.Instance.adsShown);
		Run ("wait 1", "AdsManager SetStatus InGame");
		Assert.Equal (3, AdmobHandler.Instance.adsShown);
	}

	[Fact]
	public void NoAdsOnceNoAdsIsPurchased ()
	{
		Run ("AdsManager SetStatus InGame");
		// A single InGame page shows no ad. Once NoAdsRequired is saved as success, the following
		// pages show none either.
		PlayerPrefs.SetString ("NoAdsRequired", "success");
		Run ("AdsManager SetStatus InGame", "AdsManager SetStatus InGame");
		Assert.Equal (0, AdmobHandler.Instance.adsShown);
	}

	[Fact]
	public void SignInShowsOnTheMenuAfterItsDelay ()
	{
		Run ("BtnAct_AdsRelated Call_Authenticate");
		// The coroutine waits one second, so one frame later the label is still unset; wait 1 runs
		// the 50 frames it needs.
		Assert.Null (Engine.Find ("SignInText").GetComponent<UnityEngine.UI.Text> ().text);
		Run ("wait 1");
		Assert.Equal ("Signed in", Engine.Find ("SignInText").GetComponent<UnityEngine.UI.Text> ().text);
	}

	[Fact]
	public void FreeCoinsLikePaysAndHidesItsButton ()
	{
		Run ("BtnAct_AdsRelated FreeCoins_FBLike");
		Assert.Equal (500, Coins);
		Assert.False (Engine.Find ("Btn_Like").activeSelf);
	}

	[Fact]
	public void EachFreeCoinsRewardIsPaidOnceAndClaimedButtonsStayHidden ()
	{
		// Each of the four buttons pays 500 only once, so eight clicks give 2000.
		foreach (string button in new[] { "FBLike", "YouTubeSub", "Instagram", "DownloadGame", "FBLike", "YouTubeSub", "Instagram", "DownloadGame" }) {
			Run ("BtnAct_AdsRelated FreeCoins_" + button);
		}
		Assert.Equal (2000, Coins);
		PlayerPrefs.DeleteAll ();
		// Only the Sub flag is saved before the rebuild, so only Btn_Sub starts hidden.
		PlayerPrefs.SetString (MyGamePrefs.Is_FreeCoinsSub, "true");
		Play ();
		Assert.False (Engine.Find ("Btn_Sub").activeSelf);
		Assert.True (Engine.Find ("Btn_Like").activeSelf);
	}

	[Fact]
	public void DinosaurWalksToItsTargetThenLeavesForTheEndpoint ()
	{
		// With the BuildScene settings (start delay 1 s, walk speed 2, target 4 units away), the
		// dinosaur is expected at its target after 3 s and still there at 6.5 s. By 8 s it is
		// expected at the endpoint.
		Run ("wait 3");
		Assert.True (Vector3.Distance (Dino.transform.position, Dino.Target.transform.position) <= 0.3f);
		Assert.Contains (Dino.m_CurrentDinoState, new[] { Dinos_Controller.Dino_State.Idle, Dinos_Controller.Dino_State.Eat });
		Run ("wait 3.5");
		Assert.True (Vector3.Distance (Dino.transform.position, Dino.Target.transform.position) <= 0.3f);
		Run ("wait 1.5");
		Assert.True (Vector3.Distance (Dino.transform.position, Dino.Endpoint.transform.position) <= 0.3f);
		Assert.Contains (Dino.m_CurrentDinoState, new[] { Dinos_Controller.Dino_State.Idle, Dinos_Controller.Dino_State.Eat });
	}

	[Fact]
	public void DinosaurInAnotherStateStaysPut ()
	{
		Program.BuildScene ();
		// The state is set before any frame, so Start has not run yet. After 10 s the dinosaur is
		// expected still at the origin and still attacking.
		Dino.m_CurrentDinoState = Dinos_Controller.Dino_State.Attack;
		Run ("wait 10");
		Assert.Equal (new Vector3 (0, 0, 0), Dino.transform.position);
		Assert.Equal (Dinos_Controller.Dino_State.Attack, Dino.m_CurrentDinoState);
	}
}
