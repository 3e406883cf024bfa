/*
 * Holds the more-games button. A click sets a static flag and opens the store page of the package
 * AdsManager currently offers.
 */
using UnityEngine;

public class MoreGamesPopupHandler : MonoBehaviour
{
	public static MoreGamesPopupHandler Instance;

	public static bool isInstallingMoreGames;

	public GameObject MoreGameButton;

	void Awake ()
	{
		Instance = this;
	}

	public void OnMoreGameButtonClick ()
	{
		isInstallingMoreGames = true;
		Application.OpenURL ("market://details?id=" + AdsManager.Instance.currentPackageMoreGame);
	}
}
