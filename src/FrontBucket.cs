using UnityEngine;

/// <summary>
/// The front shovel: switches its trigger area (TriggerArea_front) on and off around a scan.
/// </summary>
public class FrontBucket : MonoBehaviour {
	public GameObject myTriggerArea;

	public void activateTriggerArea(bool doIt){
		myTriggerArea.SetActive(doIt);
	}
}
