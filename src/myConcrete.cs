/*
 * Switches this block's Rigidbody between physics and kinematic. A collision with the object named
 * exactly "Tractor" lets physics move it, and entering the trigger of the object named exactly
 * "Wheels" makes it kinematic again.
 */
using UnityEngine;

public class myConcrete : MonoBehaviour
{
    // ----------------------------------

    void OnCollisionEnter(Collision myCollidedObject){
        if(myCollidedObject.gameObject.name.CompareTo("Tractor")==0){
        print("TELNOTO CONCRETE UNFREEZE " + name);
            transform.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    // ----------------------------------

    void OnTriggerEnter(Collider debris){
        if(debris.transform.gameObject.name.CompareTo("Wheels")==0){
        print("TELNOTO CONCRETE FREEZE " + name);
            transform.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}
