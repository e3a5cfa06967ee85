/*
 * Handles the pause, resume, restart, home and next buttons. Pausing slows time to almost zero and
 * mutes audio, and resuming undoes both. Each button also shows or removes ads through AdsScript.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseGame : MonoBehaviour {

	public GameObject Paused;
	public Button P;
	public bool Pause;
	/// <summary>
	/// Static, so the value is still set after the scene load that Next and Home start.
	/// </summary>
	public static bool IsNextLevelButtonClick = false;
	public static bool IsSplashShow = false;



	// Use this for initialization
	void Start () {
		
		Time.timeScale = 1f;

		if (PlayerPrefs.GetInt ("SoundCheck") != 2) {
			AudioListener.volume = 1f;
		}
	}


	public void PGame() {

		AdsScript.RemoveTopLeftNativeAd ();
		AdsScript.ShowAdOnLevelCompleteOrPause (); 
		Debug.Log ("paused");
		// Uses a near-zero time scale instead of zero, the same value that GamePlay uses on the
		// result panels.
		Time.timeScale = 0.0001f;
		Paused.SetActive (true);
		AudioListener.volume = 0f;

			AdsScript.ShowBottomRightNativeAd ();
			AdsScript.ShowTopRightNativeAd ();


	}

	public void RGame() {

		AdsScript.RemoveBottomRightNativeAd ();
		AdsScript.RemoveTopRightNativeAd ();
		AdsScript.ShowTopLeftBanner ();

		Pause = false;
		Paused.SetActive (false);
		Debug.Log ("Resumed");
		// Sound comes back unless SoundCheck is 2, so a muted setting stays muted after
		// resuming.
		if (PlayerPrefs.GetInt ("SoundCheck") != 2) {
			AudioListener.volume = 1f;
		}
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Restarts the current level by loading "play" again; the saved Level value picks the same
	/// level.
	/// </summary>
	public void Reload() {

		AdsScript.RemoveBottomRightNativeAd ();
		AdsScript.RemoveTopRightNativeAd ();

		SceneManager.LoadScene ("play");

	}

	public void Home() {

		AdsScript.RemoveBottomRightNativeAd ();
		AdsScript.RemoveTopRightNativeAd ();

		SceneManager.LoadScene ("loading");
		IsSplashShow = true;

	}

	public void Next() {

		AdsScript.RemoveBottomRightNativeAd ();
		AdsScript.RemoveTopRightNativeAd ();

		PauseGame.IsNextLevelButtonClick = true;
		SceneManager.LoadScene ("menu");
	}

}
