/*
 * Waits one second after Start, then loads the Landing scene by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class mySplash : MonoBehaviour {
	
	void Start () {
		StartCoroutine(myDelay());
	}
	
	IEnumerator myDelay () {
		yield return new WaitForSeconds (1f);
		SceneManager.LoadScene ("Landing");
	}
}
