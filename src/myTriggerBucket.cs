/*
 * Collects the debris touching a bucket trigger during a brief window, then reports back.
 * detectDebrisInBucket opens the window and starts one timer coroutine, while OnTriggerStay
 * records each collider whose parent is tagged Debris. When the timer ends, new objects move into
 * myDebrisList by name, and the truck trigger or CarControllerEX is notified according to
 * requestedBy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class myTriggerBucket : MonoBehaviour {
	List<GameObject> myDetectedDebrisList = new List<GameObject>();
	public List<GameObject> myDebrisList = new List<GameObject>();
	bool detectDebris;
	bool calledAutoStop;
	bool foundDupe;
	string myLastChar;
	CarControllerEX CarControllerEX_script;
	myTriggerTruck myTriggerTruck_script;
	string requestedBy;
	string bucketType;
	

	void Start () {
		CarControllerEX_script = GameObject.Find("Tractor").GetComponent<CarControllerEX>();
		// A name containing front makes this the front bucket; any other name makes it the rear
		// one.
		if(this.transform.name.Contains("front")){
			this.bucketType = "front";
		}else{
			this.bucketType = "rear";
		}
	}

	public void detectDebrisInBucket(string whosAsking){
		requestedBy = whosAsking;
		detectDebris = true;
		// A second request while the window is open only replaces requestedBy, so only the last
		// caller is notified.
		if(!calledAutoStop){
			calledAutoStop = true;
			StartCoroutine(autoStopDetectDebris());
		}
	}

	void OnTriggerStay(Collider debris) {
		// The tag is checked on the collider's parent; a collider without one is not debris.
		if(detectDebris && debris.transform.parent != null &&
			debris.transform.parent.gameObject.CompareTag("Debris")){

			myLastChar = debris.transform.parent.gameObject.name;
			// Names not ending in a digit get the bucket type and the instance ID appended, once,
			// so they are unique for the later name comparison.
			myLastChar = myLastChar.Substring (myLastChar.Length - 1);
			if(!Char.IsDigit(Char.Parse(myLastChar))){
				debris.transform.parent.gameObject.name += bucketType + debris.transform.parent.GetInstanceID();
			}
			myDetectedDebrisList.Add(debris.transform.parent.gameObject);
		}else{

		}

	}

	IEnumerator autoStopDetectDebris () {
		yield return new WaitForSeconds (.001f);
		detectDebris = false;
		calledAutoStop = false;
		deDupeDetectedDebris();
	}

	void deDupeDetectedDebris(){
		// Objects are compared by name, not reference. An object recorded twice in one window is
		// added once, and one already in myDebrisList from an earlier request is skipped, since
		// this class only ever adds to that list.
		foreach(GameObject gObj in this.myDetectedDebrisList){

			foundDupe = false;

			foreach(GameObject gObj2 in this.myDebrisList){
				if(gObj2.name.CompareTo(gObj.name) == 0){
					foundDupe = true;
				}
			}

			if(!foundDupe){
				this.myDebrisList.Add(gObj);
			}

		}
		this.myDetectedDebrisList.Clear();

		// The truck trigger is looked up on the first completion and cached after that.
		if(myTriggerTruck_script == null){
			myTriggerTruck_script = GameObject.Find("TriggerArea_truck").GetComponent<myTriggerTruck>();
		}
	

		if(requestedBy.Contains("truck")){
			myTriggerTruck_script.debrisDetectionComplete();
		}else{

			CarControllerEX_script.debrisDetectionComplete();
		}
	}

}
