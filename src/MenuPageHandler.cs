/*
 * CheckSignInDelay starts a coroutine that waits one second, then labels the sign-in text from the
 * Play Games handler's current sign-in state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuPageHandler : MonoBehaviour
{
	public static MenuPageHandler Instance;

	public Text signInText;

	void Awake ()
	{
		Instance = this;
	}

	public void CheckSignInDelay ()
	{
		StartCoroutine (CheckSignIn ());
	}

	IEnumerator CheckSignIn ()
	{
		yield return new WaitForSeconds (1f);
		signInText.text = PlayGameServicesHandler.Instance.IsSignedIn () ? "Signed in" : "Sign in";
	}
}
