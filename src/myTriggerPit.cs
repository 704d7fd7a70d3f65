/*
 * A collider whose name contains outer, on entering, frees all constraints on its parent's
 * Rigidbody; a missing parent or Rigidbody is caught and ignored.
 */
using UnityEngine;

public class myTriggerPit : MonoBehaviour {
	Rigidbody myGObody;
	
	void OnTriggerEnter(Collider debris) {
		if(debris.transform.gameObject.name.Contains("outer")){
			try{
				myGObody = debris.transform.parent.gameObject.GetComponent<Rigidbody>();
				myGObody.constraints = RigidbodyConstraints.None;
			}catch(System.Exception e){
			}
			
		}
	}
	
	
}
