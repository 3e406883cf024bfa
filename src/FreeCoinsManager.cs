/*
 * Adds a fixed 500 coins to the coin total saved in PlayerPrefs for each reward button pressed,
 * then hides that button. On start, it hides any button whose matching PlayerPrefs key already
 * exists.
 */
using UnityEngine;

public class FreeCoinsManager : MonoBehaviour {
	public GameObject Btn_Like,Btn_Sub,Btn_Follow,Btn_Download;
	/// <summary>
	/// Set in Start, so it stays null until that runs; with several instances, the last one to
	/// start wins.
	/// </summary>
	public static FreeCoinsManager myScript;
	void Start(){
		myScript = this;
		if(PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsLike)){
			Btn_Like.SetActive(false);
		}
		if(PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsSub)){
			Btn_Sub.SetActive(false);
		}
		if(PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsFollow)){
			Btn_Follow.SetActive(false);
		}
		if(PlayerPrefs.HasKey(MyGamePrefs.Is_FreeCoinsDownload)){
			Btn_Download.SetActive(false);
		}
	}
	void Update(){
	}
	public void ReleaseCoins_Like(){
		Btn_Like.SetActive(false);
		// Reads the saved total (0 if unset), adds 500 and writes it back, so 1200 becomes 1700.
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable) + 500);
	}
	public void ReleaseCoins_Sub(){
		Btn_Sub.SetActive(false);
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable) + 500);
	}
	public void ReleaseCoins_Follow(){
		Btn_Follow.SetActive(false);
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable) + 500);
	}
	public void ReleaseCoins_Download(){
		Btn_Download.SetActive(false);
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable) + 500);
	}
}
