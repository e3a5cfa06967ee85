/*
 * Shows the loading scene for two seconds at normal time speed, then loads the "menu" scene;
 * PauseGame.Home comes here after a level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Loading : MonoBehaviour {

	void Start () {

		Time.timeScale = 1f;


			StartCoroutine (LoadMenu ());

	}

	// Update is called once per frame
	void Update () {



	}

	IEnumerator LoadMenu() {
		

		yield return new WaitForSeconds (2f);

		SceneManager.LoadScene ("menu");

	}

}
