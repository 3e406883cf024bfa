/*
 * Reads the GameConfig text resource as XML into public fields: product ids, the promo code and
 * its coins, rate and share messages with their levels and bonuses, ad placement strings and
 * delay, and the more-games packages with their coin values. It then offers the first package not
 * recorded as downloaded by storing it and showing the more-games button. LoadBaseXMLData is a
 * coroutine but does all its work on its first step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class ProductInfo
{
	public string id;
}

public class ReadXML : MonoBehaviour
{
	public const string DOWNLOADED_GAMES = "DownloadedMoreGames";

	public ProductInfo[] productIds;
	public string promoSuccessCode;
	public int promoCoins;
	public string rateMessage;
	public List<int> rateLevels;
	public int rateBonus;
	public string shareMessage;
	public List<int> shareLevels;
	public int shareBonus;
	public string admobPlacementsInfo;
	public string otherAdsPlacementsInfo;
	public float adtoAdDelay;
	public bool isUnityVideoOnTop;
	public string moreGamesPackage;
	public Dictionary<string, int> moreGamesPopupBundleIdsValues;
	public string currentPackageMoreGame = string.Empty;
	public Texture2D moreGamesPopupTexture;

	public IEnumerator LoadBaseXMLData ()
	{
		// Elements are dereferenced without checks, so a missing Promo, Rate, Share, Ads or
		// MoreGames element throws.
		XElement config = XElement.Parse (Resources.Load<TextAsset> ("GameConfig").text);
		productIds = config.Elements ("Product").Select (p => new ProductInfo { id = (string)p.Attribute ("id") }).ToArray ();
		XElement promo = config.Element ("Promo");
		promoSuccessCode = (string)promo.Attribute ("code");
		promoCoins = (int)promo.Attribute ("coins");
		XElement rate = config.Element ("Rate");
		rateMessage = (string)rate.Attribute ("message");
		rateLevels = Levels (rate);
		rateBonus = (int)rate.Attribute ("bonus");
		XElement share = config.Element ("Share");
		shareMessage = (string)share.Attribute ("message");
		shareLevels = Levels (share);
		shareBonus = (int)share.Attribute ("bonus");
		XElement ads = config.Element ("Ads");
		admobPlacementsInfo = (string)ads.Attribute ("admob");
		otherAdsPlacementsInfo = (string)ads.Attribute ("others");
		adtoAdDelay = (float)ads.Attribute ("delay");
		isUnityVideoOnTop = (bool)ads.Attribute ("unityVideoOnTop");
		XElement moreGames = config.Element ("MoreGames");
		moreGamesPackage = (string)moreGames.Attribute ("package");
		// Keyed by package, so two Game entries with the same package make ToDictionary throw.
		moreGamesPopupBundleIdsValues = moreGames.Elements ("Game").ToDictionary (g => (string)g.Attribute ("package"), g => (int)g.Attribute ("coins"));
		StartCoroutine (SaveMoreGameDetails ());
		yield break;
	}

	List<int> Levels (XElement element)
	{
		// A comma-separated list such as "3,6,9" becomes [3, 6, 9]; a non-number entry makes
		// int.Parse throw.
		return ((string)element.Attribute ("levels")).Split (',').Select (int.Parse).ToList ();
	}

	public IEnumerator SaveMoreGameDetails ()
	{
		// Downloaded packages are saved as one '#'-joined string. With nothing saved, the split
		// yields a single empty entry that matches no package.
		string[] downloadedGames = PlayerPrefs.GetString (DOWNLOADED_GAMES).Split ('#');
		foreach (string package in moreGamesPopupBundleIdsValues.Keys) {
			if (!downloadedGames.Contains (package)) {
				currentPackageMoreGame = package;
				// Only the first undownloaded package is offered. If all are downloaded, the
				// button keeps its state and currentPackageMoreGame stays as it was.
				MoreGamesPopupHandler.Instance.MoreGameButton.SetActive (true);
				yield break;
			}
		}
	}
}
