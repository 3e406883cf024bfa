/*
 * Holds UI button handlers that pass clicks on to singleton managers for sign-in, ads, purchases,
 * sharing, social pages and one-time free-coin rewards. Awake stores the instance in the static
 * myScript so other code can reach it. Each free-coin handler uses the presence of its PlayerPrefs
 * key as a once-only guard.
 */
using UnityEngine;
using OBMENOLib;

public class BtnAct_AdsRelated : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is kept.
    /// </summary>
    public static BtnAct_AdsRelated myScript;

    private void Awake()
    {
        myScript = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Toggles sign-in: a signed-in player is logged out, otherwise a login starts; the menu
    /// sign-in check runs in both cases.
    /// </summary>
    public void Call_Authenticate()
    {
        if (PlayGameServicesHandler.Instance.IsSignedIn())
        {
            PlayGameServicesHandler.Instance.Logout();
        }
        else
        {
            PlayGameServicesHandler.Instance.AuthenticateOrLogin(SignInEvent.None);
        }
        MenuPageHandler.Instance.CheckSignInDelay();
    }

    public void Call_Share()
    {
        print("Share Here");
    }

    public void Call_MoreGames()
    {
        AdsManager.Instance.ShowMoreGames();
    }

    public void Call_Like()
    {
        Application.OpenURL("https://www.facebook.example/studiofreegames/");
        print("Like Here");
    }

    public void Call_FbShare()
    {
        print("Fb Share Here");
        FacebookHandler.Instance.Share(true);
    }

    public void Call_Feedback()
    {
        print("Feed Back Here");
    }

    public void Call_AchShow()
    {
        PlayGameServicesHandler.Instance.ShowAcheivements();
    }

    public void Call_LbShow()
    {
        PlayGameServicesHandler.Instance.ShowLeaderBoard(null);
    }

    public void Call_Promo()
    {
        AdsManager.Instance.ShowPromoPopup();
    }

    /// <summary>
    /// The index is passed unchanged to the purchaser.
    /// </summary>
    public void Puchase_Check(int productIndex)
    {
        Purchaser.Instance.BuyProductID(productIndex);
    }

    public void Call_FBWithOutId()
    {
        TrainSelectionHandler.Instance.CheckFConnect();
    }

    public void FreeCoins_FBLike()
    {
        // Only the key's presence is checked, not its stored value, so this reward is granted at
        // most once until the key is deleted.
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsLike))
        {
            // The key is written before the page opens and the coins are released, so a second tap
            // finds it and does nothing.
            PlayerPrefs.SetString(MyGamePrefs.Is_FreeCoinsLike, "true");
            Application.OpenURL("https://www.facebook.example/studiosolutions/");
            FreeCoinsManager.myScript.ReleaseCoins_Like();
        }
    }


    public void FreeCoins_YouTubeSub()
    {
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsSub))
        {
            PlayerPrefs.SetString(MyGamePrefs.Is_FreeCoinsSub, "true");
            Application.OpenURL("https://www.youtube.example/c/Studio");
            FreeCoinsManager.myScript.ReleaseCoins_Sub();
        }
    }

    public void FreeCoins_Instagram()
    {
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsFollow))
        {
            PlayerPrefs.SetString(MyGamePrefs.Is_FreeCoinsFollow, "true");
            Application.OpenURL("https://www.instagram.example/studiogamesofficial/");
            FreeCoinsManager.myScript.ReleaseCoins_Follow();
        }
    }

    public void FreeCoins_DownloadGame()
    {
        // Same once-only guard as the other free-coin handlers, but no page is opened; the coins
        // are released directly.
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsDownload))
        {
            PlayerPrefs.SetString(MyGamePrefs.Is_FreeCoinsDownload, "true");
            FreeCoinsManager.myScript.ReleaseCoins_Download();
        }
    }

    /// <summary>
    /// Maps the button's index to a reward type; for example, 2 shows a WatchToResume video, and an
    /// index outside 0 to 3 matches no case and does nothing.
    /// </summary>
    public void Call_RewardVideo(int rewardIndex)
    {
         switch (rewardIndex)
        {
            case 0: //Coins:
                AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
                break;

            case 1: //Unlock:
                AdsManager.Instance.ShowRewardedVideo(RewardType.Unlock);
                break;

            case 2: //WatchToResume:
                AdsManager.Instance.ShowRewardedVideo(RewardType.WatchToResume);
                break;

            case 3: //WatchToResetTime:
                AdsManager.Instance.ShowRewardedVideo(RewardType.WatchToResetTime);
                break;
        }
    }
}
