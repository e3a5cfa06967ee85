/*
 * Walks a character toward a target at a fixed speed while MoveBusIsAtStop is true. By default the
 * target is the object tagged BusDoor. GamePlay and the public methods here turn the walk on or
 * off and change the target.
 */
using UnityEngine;

public class MoveTowardsBus : MonoBehaviour {


	public Transform target;
	public bool MoveBusIsAtStop;
	private float speed = 1.5f;

	// Use this for initialization
	void Start () {

		target = GameObject.FindGameObjectWithTag ("BusDoor").transform;

	}
	
	// Update is called once per frame
	void Update () {

		if (MoveBusIsAtStop) {

			transform.LookAt (target);
		
			// At 1.5 units per second, a frame of 0.02 seconds moves the character 0.03 units, and
			// it stops exactly on the target position.
			float step = speed * Time.deltaTime;

			transform.position = Vector3.MoveTowards (transform.position, target.position, step);

		}
		
	}

	public void NewTarget(Transform ntarget){
		// Places the character at the bus door before walking away, as if stepping off the bus.
		transform.position = GameObject.FindGameObjectWithTag ("BusDoor").transform.position;
		GetComponent<Animator> ().SetBool ("IsWalk", true);
			target = ntarget.transform;
			MoveBusIsAtStop = true;

		
	}

	public void PassengersWalk(){

		target = GameObject.FindGameObjectWithTag ("BusDoor").transform;
		GetComponent<Animator> ().SetBool ("IsWalk", true);
		MoveBusIsAtStop = true;


	}

	/// <summary>
	/// Only changes the target and starts moving; the animator state is left as it was.
	/// </summary>
	public void MoveBrideFinalStop(Transform ntarget){

		target = ntarget.transform;
		MoveBusIsAtStop = true;


	}
}
