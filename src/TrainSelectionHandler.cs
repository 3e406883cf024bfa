/*
 * Unlocks the selected train in a saved string of per-train '1' flags and raises the saved
 * unlocked count. CheckFConnect connects Facebook when it isn't already connected.
 */
using UnityEngine;

public class TrainSelectionHandler : MonoBehaviour
{
	public static TrainSelectionHandler Instance;

	public int selectedTrain;

	void Awake ()
	{
		Instance = this;
	}

	public void VideoRewardedForcefully ()
	{
		// The default has eight flags with only the first set. With selectedTrain 2, "10000000"
		// becomes "10100000" and the count goes from the default 1 to 2; an already set flag
		// changes nothing.
		char[] trains = PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString, "10000000").ToCharArray ();
		if (trains [selectedTrain] != '1') {
			trains [selectedTrain] = '1';
			PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, new string (trains));
			PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked, 1) + 1);
		}
	}

	public void CheckFConnect ()
	{
		if (!FacebookHandler.Instance.IsConnected ()) {
			FacebookHandler.Instance.Connect ();
		}
	}
}
