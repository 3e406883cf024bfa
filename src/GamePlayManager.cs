/*
 * Counts the run's time down by the frame step until it reaches zero, then ends the run. Respawn
 * reopens an ended run, and ResetTimeFromVideo also refills the clock to levelTime first.
 */
using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
	public static GamePlayManager Instance;

	public float levelTime = 60;
	public float timeLeft;
	public bool isRunEnded;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		timeLeft = levelTime;
	}

	void Update ()
	{
		if (isRunEnded || timeLeft <= 0) {
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) {
			isRunEnded = true;
			Debug.Log ("Time is up, the run has ended");
		}
	}

	public void Respawn ()
	{
		isRunEnded = false;
		Debug.Log ("Run resumed");
	}

	public void ResetTimeFromVideo ()
	{
		timeLeft = levelTime;
		Respawn ();
	}
}
