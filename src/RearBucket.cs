using UnityEngine;

/// <summary>
/// The rear shovel: switches its trigger area (TriggerArea_rear) on and off around a scan.
/// </summary>
public class RearBucket : MonoBehaviour {
	public GameObject myTriggerArea;

	public void activateTriggerArea(bool doIt){
		myTriggerArea.SetActive(doIt);
	}
}
