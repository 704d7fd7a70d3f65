/*
 * Links a trigger pad to the elevator platform of its colour. A boulder entering arms the pad, and
 * while an armed pad keeps touching a boulder it activates that elevator on every physics step. A
 * once-a-second coroutine deactivates the elevator a single time when a whole second passes with
 * no boulder contact. The platform script is found lazily by the name "elevator_platform_" plus
 * the colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class myElevatorButton : MonoBehaviour
{
	myElevator myElevatorScript;

	bool foundBoulder;
	bool alreadyDeactivatedElevator;
	bool buttonActivated;
	/// <summary>
	/// Set to "blue" when the object name contains "blue" and to "yellow" for any other name; it
	/// picks which platform is looked up.
	/// </summary>
	string elevatorColor;

	void Start()
	{
		if (transform.name.Contains ("blue")) {
			elevatorColor = "blue";
		} else {
			elevatorColor = "yellow";
		}
		StartCoroutine (checkBoulder ());
	}

	/// <summary>
	/// Clears foundBoulder if OnTriggerStay set it since the last pass; otherwise deactivates once
	/// until a new contact resets alreadyDeactivatedElevator. It then restarts itself to loop.
	/// </summary>
	IEnumerator checkBoulder()
	{
		yield return new WaitForSeconds (1f);

		if (!foundBoulder) {
			if (!alreadyDeactivatedElevator) {
				alreadyDeactivatedElevator = true;
				if (myElevatorScript == null) {
					myElevatorScript = GameObject.Find ("elevator_platform_"+elevatorColor).GetComponent<myElevator> ();
				}
				myElevatorScript.deactivateElevator ();
			}
		} else {
			foundBoulder = false;
		}

		StartCoroutine (checkBoulder ());
	}

	public void deactivateButton()
	{
		buttonActivated = false;
	}

	public void activateButton()
	{
		buttonActivated = true;
	}

	void OnTriggerEnter(Collider debris)
	{
		//activate button when boulder is on it
		if (debris.transform.parent != null && debris.transform.parent.name.Contains ("boulder")) {
			buttonActivated = true;
		}
	}

	void OnTriggerStay(Collider debris)
	{
		//activate elevator when boulder is on it
		if (buttonActivated) {
			if (debris.transform.parent != null && debris.transform.parent.name.Contains ("boulder")) {
				foundBoulder = true;
				alreadyDeactivatedElevator = false;
				if (myElevatorScript == null) {
					myElevatorScript = GameObject.Find ("elevator_platform_" + elevatorColor).GetComponent<myElevator> ();
				}
				myElevatorScript.activateElevator ();
			}
		}
	}
}
