/*
 * Applies the saved sound setting to this object's AudioListener and places it at the start point
 * for the saved level.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public Transform[] PlayerStartingPoint;

	// Use this for initialization
	void Start () {
		Debug.Log ("player sound" + PlayerPrefs.GetInt ("SoundCheck"));
		// SoundCheck 1 turns sound on and 2 turns it off; any other value leaves the listener as
		// it is.
		if (PlayerPrefs.GetInt ("SoundCheck") == 1) {

			AudioListener.pause = false;
			GetComponent<AudioListener> ().enabled = true;

		}

		else if (PlayerPrefs.GetInt ("SoundCheck") == 2) {
			
			AudioListener.pause = true;
			GetComponent<AudioListener> ().enabled = false;

		}

		// Indexed by the saved level, so the array needs an entry for every level.
		transform.position = PlayerStartingPoint [PlayerPrefs.GetInt ("Level")].transform.position;
		transform.rotation = PlayerStartingPoint [PlayerPrefs.GetInt ("Level")].transform.rotation;

	}
}
