/*
 * Runs one bus level: it places the bus, enables the current level, shows its instruction panel,
 * and drives pickup, drop-off and checkpoint play from trigger and collision events. Start reads
 * the level index from PlayerPrefs, picks the instruction text and gathers the checkpoints.
 * InstExit, called when the panel closes, picks the passenger object and may start the countdown.
 * After that, OnTriggerEnter starts coroutines such as TimerCo, WaitForPassenger, BoardPassenger,
 * DropOffPassenger, Complete and Failed. These coroutines share the bus Rigidbody freeze state,
 * the LevelTime countdown and the progress value stored in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour {

	public GameObject PlayPanel,LevelCompletePanel,GameOverPanel,NextBtn,BusGate,BusCamera,FinalPassanger2, InstructionPanel, Col, Passanger,CarPassanger;
	public Text TimerText, CheckText, InsText;
	public GameObject[] Mission,Level,FinalPassanger, PassangersFake;
	/// <summary>
	/// Seconds left in the level, taken from SetLevelTime in Start and counted down by TimerCo.
	/// </summary>
	private int LevelTime;
	public int[] SetLevelTime;
	/// <summary>
	/// When false, BoardPassenger starts the countdown instead of InstExit, so on levels 5, 8, 11
	/// and 14 the timer begins only once the passenger is aboard.
	/// </summary>
	private bool TimeStart = true;
	private int LevelCheck;
	public Transform[] PlayerStartingPoint;
	public Transform FinalPos;

	private int Checkpoint;
	public GameObject[] CheckPoint, Children;
	private  int NextCheckPoint,j,PickdPoints, TotalCheckPoints, TotalChilds;
	Transform CPs, Child;
	/// <summary>
	/// counter is the number of goals reached so far and count is the checkpoint total; both are
	/// shown as "counter / count".
	/// </summary>
	int counter, count;
	/// <summary>
	/// The object the guide Arrow points at, moved to the next checkpoint as each one is passed.
	/// </summary>
	Transform target;
	bool TrafficHitReady = true;

	public GameObject Arrow,ster,tillt;

	private bool GetCh, inst, PassengerCanBoard;

	void Awake() {

		// Seeds the unlocked-mission value to 1 on a first run, so the first level can be followed
		// by the second.
		if (PlayerPrefs.GetInt ("Level") == 0 && PlayerPrefs.GetInt ("MissionCheck") == 0) {
			PlayerPrefs.SetInt ("MissionCheck", 1);
		}

	}

	// Use this for initialization
	void Start () {
	

		// Puts time back to normal speed, because Complete and Failed leave it at 0.0001.
		Time.timeScale = 1f;

		AdsScript.ShowTopLeftBanner ();

		LevelCheck = PlayerPrefs.GetInt ("Level");

		// Hides every level object up to the current index; the current one is switched back on
		// just below.
		for (int a = 0; a <= LevelCheck; a++) {
			
			Level [a].SetActive (false);

		}

		// The starting point list is indexed by the saved level number, so it needs at least as
		// many entries as there are levels.
		transform.position = PlayerStartingPoint [PlayerPrefs.GetInt ("Level")].transform.position;
		transform.rotation = PlayerStartingPoint [PlayerPrefs.GetInt ("Level")].transform.rotation;

		Level [LevelCheck].SetActive (true);

		LevelTime = SetLevelTime[LevelCheck];

		Debug.Log ("level time " + LevelTime);


		// The arrow first points at the object named "P1", before any checkpoint has been passed.
		target = GameObject.Find ("P1").transform;


		InstructionPanel.SetActive (true);

		// Levels 1, 3, 6, 9 and 12 are pickup levels, levels 2, 4, 7, 10 and 13 start with the
		// passenger aboard, and levels 5, 8, 11 and 14 are return trips; InstExit uses the same
		// grouping.
		if (LevelCheck == 0) {
		
			InsText.text = "PickUp \nPassenger ";
		}

		else if (LevelCheck == 1 || LevelCheck == 3 || LevelCheck == 6 || LevelCheck == 9 || LevelCheck == 12) {
			InsText.text = "GO TO LOCATION\nAND PICKUP PASSENGER\nDONT BE LATE ";
		} 

		else if (LevelCheck == 2) {
			InsText.text = "DROP PASSENGER\nTO HOME\nDRIVE CAREFULLY";
		}

		else if (LevelCheck == 4) {
			InsText.text = "DROP PASSENGER\nTO ZOO\nDRIVE CAREFULLY";
		}

		else if (LevelCheck == 5) {
			InsText.text = "DROP PASSENGER TO\nLOCATION FROM ZOO\nDRIVE CAREFULLY";
		}

		else if (LevelCheck == 7) {
			InsText.text = "DROP PASSENGER\nTO MUSEUM\nDRIVE CAREFULLY";
		}

		else if (LevelCheck == 8) {
			InsText.text = "DROP PASSENGER TO\nLOCATION FROM MUSEUM\nDRIVE CAREFULLY";
		}
		else if (LevelCheck == 10) {
			InsText.text = "DROP PASSENGER\nTO VILLAGE\nDRIVE CAREFULLY";
		}

		else if (LevelCheck == 11) {
			InsText.text = "DROP PASSENGER TO\nLOCATION FROM VILLAGE\nDRIVE CAREFULLY";
		}
		else if (LevelCheck == 13) {
			InsText.text = "DROP PASSENGER\nTO PLAYLAND\nDRIVE CAREFULLY";
		}

		else if (LevelCheck == 14) {
			InsText.text = "DROP PASSENGER TO\nLOCATION FROM PLAYLAND\nDRIVE CAREFULLY";
		}


		GetAllCheckpoints ();

			
	}
	
	// Update is called once per frame
	void Update () {
		
		// Runs every frame so the arrow keeps facing the current target while the bus moves.
		Arrow.transform.LookAt (target);

	}

	void GetAllCheckpoints() {

		CPs = GameObject.Find ("CheckPoints").transform;

		TotalCheckPoints = CPs.childCount;
		// The count of children under "CheckPoints" is the denominator in the progress text.
		count = TotalCheckPoints;
		Debug.Log ("chechpointCount " + TotalCheckPoints);


		CheckPoint = new GameObject[TotalCheckPoints];


		for (int i = 0; i < TotalCheckPoints; i++) {

			CheckPoint [i] = CPs.GetChild (i).gameObject;
		}

	}

	void GetAllChildren() {

		Child = GameObject.Find ("Child").transform;

		TotalChilds= Child.childCount;

		Children = new GameObject[TotalChilds];

		for (int i = 0; i < TotalChilds; i++) {

			Children [i] = Child.GetChild (i).gameObject;
		}
	}

	/// <summary>
	/// TrafficHitReady stays false until Collis ends, so a traffic hit only triggers once every 2 seconds.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag ("TrafficCar") && TrafficHitReady) {
			TrafficHitReady = false;
			Debug.Log ("Traffic car hit");
			StartCoroutine ("Collis");
		}
	}

	void OnTriggerEnter(Collider Other){

		if (Other.gameObject.CompareTag ("EndPoint")) {

			// A plain EndPoint counts and stops the timer but does not finish the level on its
			// own.
			counter++;
			CheckText.text = counter + " / " + count;

			Destroy (Other.gameObject);

			// Moves the unlocked-mission value up by one only when it equals Level+1, so replaying
			// an earlier level leaves it unchanged.
			if (PlayerPrefs.GetInt ("MissionCheck") == PlayerPrefs.GetInt ("Level") + 1) {
				PlayerPrefs.SetInt ("MissionCheck", PlayerPrefs.GetInt ("Level") + 2);
			}

			// This works by name only because TimerCo is always started with its string name.
			StopCoroutine ("TimerCo");

		}

		else if (Other.gameObject.CompareTag ("EndPoint1")) {

			counter++;
			CheckText.text = counter + " / " + count;

			Destroy (Other.gameObject);

			if (PlayerPrefs.GetInt ("MissionCheck") == PlayerPrefs.GetInt ("Level") + 1) {
				PlayerPrefs.SetInt ("MissionCheck", PlayerPrefs.GetInt ("Level") + 2);
			}

			StopCoroutine ("TimerCo");

			// EndPoint1 finishes the level at once, while EndPoint2 below first plays the
			// drop-off.
			StartCoroutine ("Complete");

		}

		else if (Other.gameObject.CompareTag ("EndPoint2")) {

			counter++;
			CheckText.text = counter + " / " + count;

			Destroy (Other.gameObject);

			if (PlayerPrefs.GetInt ("MissionCheck") == PlayerPrefs.GetInt ("Level") + 1) {
				PlayerPrefs.SetInt ("MissionCheck", PlayerPrefs.GetInt ("Level") + 2);
			}

			StopCoroutine ("TimerCo");

			StartCoroutine ("DropOffPassenger");

		}

		else if (Other.gameObject.CompareTag ("Water")) {
			
			// Driving into water ends the level through Failed.
			StartCoroutine ("Failed");

		}

		else if (Other.gameObject.CompareTag ("CheckPoint1") ) {

			// Checkpoints must be driven through in child order; NextCheckPoint indexes the next one,
			// and once it reaches the array length further CheckPoint1 triggers are ignored.
			if (NextCheckPoint < CheckPoint.Length) {

				Destroy (Other.gameObject);
				
				counter ++;
				CheckText.text = counter + " / " + count;

				Destroy (CheckPoint [NextCheckPoint]);
				NextCheckPoint++;

				if (NextCheckPoint < TotalCheckPoints) {

					target = CheckPoint [NextCheckPoint].gameObject.transform;
					CheckPoint [NextCheckPoint].SetActive (true);

				} 

				else {

					Debug.Log ("AllCollected");


				}
			}

		}

		else if (Other.gameObject.CompareTag ("chr") ) {
			Debug.Log("in chr");
			// PassengerCanBoard is only set after a CheckPoint2 or by InstExit on return-trip levels, so
			// passengers cannot board before the bus reaches the stop.
			if (PassengerCanBoard) {

				// The passenger object is passed in so that object, rather than FinalPassanger2,
				// is hidden and the bus passenger shown.
				StartCoroutine (BoardPassenger (Other.gameObject));
			}
				
		}

		else if(Other.gameObject.CompareTag ("chr1")){
			Debug.Log("in chr");
			if (PassengerCanBoard) {

				StartCoroutine (BoardFinalPassenger (Other.gameObject));
			}

		}

		else if (Other.gameObject.CompareTag ("CheckPoint2")) {

			Destroy (Other.gameObject);

			StartCoroutine ("WaitForPassenger");

			// Set after WaitForPassenger starts, so chr triggers that arrive while the bus is
			// stopped can board.
			PassengerCanBoard = true;

		}


	}

	IEnumerator TimerCo(){

		Debug.Log ("in timer");

		Debug.Log ("lebel time immer" + LevelTime);

		// Example with LevelTime 3: after one second it shows "3" and becomes 2, then "2", then
		// "1" and 0; the loop ends and Failed starts, so "0" is never shown.
		while( LevelTime > 0){

			Debug.Log ("in timer counter ");

			yield return new WaitForSeconds (1f);
			TimerText.text = (LevelTime--).ToString("0");

		}

		Debug.Log ("in timer out");
		StartCoroutine ("Failed");

	}

	IEnumerator Collis() {

		Col.SetActive (true);

		// Vibrates the device on each counted traffic hit.
		Handheld.Vibrate ();

		yield return new WaitForSeconds (2f);

		Col.SetActive (false);
		TrafficHitReady = true;
	}

	IEnumerator Complete(){

		AdsScript.RemoveTopLeftNativeAd ();

		StopCoroutine ("TimerCo");

		// Making the body kinematic with every axis frozen holds the bus still while the result
		// panel comes up.
		gameObject.transform.GetComponent<Rigidbody> ().isKinematic = true;
		gameObject.transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;

		yield return new WaitForSeconds (0.4f);

		PlayPanel.SetActive (false);

		// On level 30 the Next button is hidden and the progress value is left as it is.
		if (PlayerPrefs.GetInt ("Level") == 30) {
			NextBtn.SetActive (false);
		}

		else if(PlayerPrefs.GetInt("MissionCheck")  == PlayerPrefs.GetInt("Level")){  

			// Unlocks the next mission only when the saved value still equals the current level.
			PlayerPrefs.SetInt("MissionCheck" ,  PlayerPrefs.GetInt  ("Level")  + 1 );

		}

		Debug.Log (PlayerPrefs.GetInt ("MissionCheck") + " is the next mission ");

		LevelCompletePanel.SetActive (true);

		yield return new WaitForSeconds (0.5f);

		AdsScript.ShowAdOnLevelCompleteOrPause (); 

		AdsScript.ShowBottomRightNativeAd ();
		AdsScript.ShowTopRightNativeAd ();

			// A near-zero time scale stalls gameplay and any scaled WaitForSeconds; InstExit or a
			// scene's Start sets it back to 1.
			Time.timeScale = 0.0001f;

	}

	IEnumerator Failed(){

		AdsScript.RemoveTopLeftNativeAd ();

		PlayPanel.SetActive (false);

		// Mutes all audio on failure; PauseGame.Start restores it on the next load unless
		// SoundCheck is 2.
		AudioListener.volume = 0f;


		GameOverPanel.SetActive (true);

		yield return new WaitForSeconds (0.5f);
		AdsScript.ShowAdOnLevelFail (); 

			AdsScript.ShowBottomRightNativeAd ();
			AdsScript.ShowTopRightNativeAd ();
			Time.timeScale = 0.0001f;

	}

	IEnumerator BoardPassenger(GameObject Other){
	
		Debug.Log(j + " j ans");

		// Stops the walker before hiding it, so it no longer heads for the bus door.
		Other.GetComponent<MoveTowardsBus> ().MoveBusIsAtStop = false;
		Other.GetComponent<Animator> ().SetBool ("IsWalk", false);
		Other.gameObject.SetActive (false);
		Passanger.SetActive (true);

		yield return new WaitForSeconds (1f);

		BusCamera.SetActive (false);

		gameObject.transform.GetComponent<Rigidbody> ().isKinematic = false;
		// Clears every freeze bit set by WaitForPassenger so the bus can drive again.
		gameObject.transform.GetComponent<Rigidbody> ().constraints = ~RigidbodyConstraints.FreezeAll;

		// TimeStart is false only on return-trip levels, so the countdown starts here, once, after
		// pickup.
		if (TimeStart == false) {
			StartCoroutine ("TimerCo");
			TimeStart = true;
		}

	}

	IEnumerator BoardFinalPassenger(GameObject Other){

		Debug.Log(j + " j ans");

		// The level ends after boarding, so the countdown is stopped before the one-second delay.
		StopCoroutine ("TimerCo");

		Other.GetComponent<MoveTowardsBus> ().MoveBusIsAtStop = false;
		Other.GetComponent<Animator> ().SetBool ("IsWalk", false);
		Other.gameObject.SetActive (false);
		Passanger.SetActive (true);


		yield return new WaitForSeconds (1f);

		StartCoroutine ("Complete");

	}

	IEnumerator WaitForPassenger(){

		// Holds the bus still and switches to the bus camera; after two seconds FinalPassanger2
		// starts walking to the door.
		gameObject.transform.GetComponent<Rigidbody> ().isKinematic = true;
		gameObject.transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;

		BusCamera.SetActive (true);

		yield return new WaitForSeconds (2f);

		FinalPassanger2.GetComponent<MoveTowardsBus> ().MoveBusIsAtStop = true;
		FinalPassanger2.GetComponent<Animator> ().SetBool ("IsWalk", true);

	}

	IEnumerator DropOffPassenger(){

		// The bus is held still and the swap from Passanger to CarPassanger waits one second, then
		// the result waits six more.
		StopCoroutine ("TimerCo");
		BusCamera.SetActive (true);

		gameObject.transform.GetComponent<Rigidbody> ().isKinematic = true;
		gameObject.transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;

		yield return new WaitForSeconds (1f);

		Passanger.SetActive (false);
		CarPassanger.SetActive (true);

		yield return new WaitForSeconds (6f);

		StartCoroutine ("Complete");

	}


	/// <summary>
	/// Public entry for finishing the level from outside, for example a UI button.
	/// </summary>
	public void OnLevelComplete()
	{
		StopCoroutine ("TimerCo");
		StartCoroutine ("Complete");

	}

	/// <summary>
	/// Same result as Failed but without its delay, and it leaves the audio volume as it is.
	/// </summary>
	public void OnGameOver()
	{
		AdsScript.RemoveTopLeftNativeAd ();
		Debug.Log ("game over");

		PlayPanel.SetActive(false);
		GameOverPanel.SetActive (true);
		AdsScript.ShowAdOnLevelFail ();

			AdsScript.ShowBottomRightNativeAd ();
			AdsScript.ShowTopRightNativeAd ();
			Time.timeScale = 0.0001f;
	}

	public void Steer(){

		// Switches RCC to wheel steering and shows only the button for the other mode.
		RCC_Settings.Instance.useSteeringWheelForSteering = true;
		RCC_Settings.Instance.useAccelerometerForSteering = false;
		ster.SetActive (false);
		tillt.SetActive (true);
	}

	public void Tilt(){

		RCC_Settings.Instance.useSteeringWheelForSteering = false;
		RCC_Settings.Instance.useAccelerometerForSteering = true;
		ster.SetActive (true);


		tillt.SetActive (false);

	}

	public void InstExit(){

		InstructionPanel.SetActive (false);

		// Pickup levels search for the chr1 tag so boarding goes through BoardFinalPassenger and
		// ends the level; other levels use chr.
		if (LevelCheck == 1 || LevelCheck == 3 || LevelCheck == 6 || LevelCheck == 9 || LevelCheck == 12) {

			FinalPassanger2 = GameObject.FindGameObjectWithTag ("chr1");

		}

		else{

			FinalPassanger2 = GameObject.FindGameObjectWithTag ("chr");
		
		}

		

		// On these levels the passenger is aboard from the start and is dropped off at an
		// EndPoint2.
		if (LevelCheck == 2 || LevelCheck == 4 || LevelCheck == 7 || LevelCheck == 10 || LevelCheck == 13) {
			Passanger.SetActive (true);

		}

		// Return trips start with the bus held at the stop and the passenger walking over; the
		// timer waits until boarding.
		if (LevelCheck == 5 || LevelCheck == 8 || LevelCheck == 11 || LevelCheck == 14) {
			TimeStart = false;
			PassengerCanBoard = true;

			StartCoroutine ("WaitForPassenger");
		}

		if(TimeStart)    {
			StartCoroutine ("TimerCo");
		}

		CheckText.text = counter + " / " + count;
		// Resumes normal speed, because the instruction panel is shown before play begins.
		Time.timeScale = 1f;

	}
}
