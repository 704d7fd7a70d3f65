/*
 * Watches for the elevator platform entering its trigger, then either pauses the platform
 * (concrete sensor) or reverses its direction, and lets others resume a paused platform.
 */
using UnityEngine;

public class myElevatorSensor : MonoBehaviour
{
	public bool isConcreteSensor;
	public bool foundElevator;
	GameObject theElevator;
	myElevator myElevatorScript;

	void OnTriggerEnter(Collider debris)
	{
		//determine direction changes and pauses
		if (debris.transform.name.Contains ("elevator_platform")) {
			foundElevator = true;
			theElevator = debris.transform.gameObject;
			if (myElevatorScript == null) {
				myElevatorScript = theElevator.GetComponent<myElevator> ();
			}
			if (isConcreteSensor) {
				myElevatorScript.pauseElevator ();
			} else {
				myElevatorScript.changeDirection ();
			}
		}
	}

	/// <summary>
	/// Depends on theElevator having been set by an earlier trigger entry.
	/// </summary>
	public void unpauseElevator()
	{
		if (myElevatorScript == null) {
			myElevatorScript = theElevator.GetComponent<myElevator> ();
		}
		myElevatorScript.unpauseElevator ();
	}
}
