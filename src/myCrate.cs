/*
 * Handles the tractor's forks picking up and putting down a crate, with effects on elevators.
 * Entering the "UpperFork" trigger makes the crate a child of the tractor's
 * debrisAttachPoint_forks and removes its Rigidbody. Entering any other trigger except
 * "ObstacleOutline" detaches it, adds a new Rigidbody and freezes it. Three flags, reset by
 * one-second coroutines, stop each transition from running again while contacts repeat. Touching
 * an elevator platform pauses the elevator and reverses its direction, and collisions with the
 * tractor switch the crate between kinematic and frozen states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class myCrate : MonoBehaviour
{
    CarControllerEX myTractorScript;
    /// <summary>
    /// alreadyAttachedCrate blocks a second grab; detachingCrate blocks a release while either
    /// transition is running; checkedCrate limits the fork-stay unfreeze to about once per second.
    /// </summary>
    bool alreadyAttachedCrate, detachingCrate, checkedCrate;
    Transform myTransform;
    Rigidbody myRigidbody;

    // ---------------------------

    void Start(){
        myTractorScript = GameObject.Find("Tractor").GetComponent<CarControllerEX>();
    }

    // ------------------------------

	void OnCollisionEnter(Collision myCollidedObject){
        // pauseElevator stops the motor and deactivates both buttons, and changeDirection pauses
        // again and flips the speed sign.
        if(myCollidedObject.gameObject.name.Contains("elevator_platform")){
            print("TELNOTO CRATE FOUND ELEVATOR");
            myElevator myElevatorScript = myCollidedObject.gameObject.GetComponent<myElevator>();
            myElevatorScript.pauseElevator();
            myElevatorScript.changeDirection();
        }

        else if(myCollidedObject.gameObject.name.CompareTo("Tractor")==0){
        print("TELNOTO CRATE OnCollisionEnter TRACTOR");
            // While the crate touches the tractor it is kinematic, so contact with the tractor's
            // body doesn't move it.
            transform.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
	}

    // ------------------------------

	void OnCollisionExit(Collision myCollidedObject){
        if(myCollidedObject.gameObject.name.CompareTo("Tractor")==0){
        print("TELNOTO CRATE OnCollisionExit TRACTOR");
            transform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            myRigidbody = transform.gameObject.GetComponent<Rigidbody>();
            // The crate ends kinematic with all position and rotation axes frozen, so it stays
            // where it was left; myRigidbody is cached here for the coroutines.
            myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
            transform.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
	}

    // ------------------------------

	void OnTriggerEnter(Collider myCollidedObject){
        // The grab happens only once per attached state; detachingCrate is also set so the release
        // branch can't fire during finishAttachingCrate's one-second wait.
        if(!alreadyAttachedCrate && myCollidedObject.gameObject.name.CompareTo("UpperFork")==0){
            alreadyAttachedCrate = true;
            detachingCrate = true;

            print("SPKC myCrate WILL GRAB ONTO CRATE");
            try{
                transform.SetParent(myTractorScript.debrisAttachPoint_forks.transform);
                // With the Rigidbody removed, the crate moves as a child of the fork attach point;
                // exceptions here are ignored and the grab continues.
                Destroy(transform.GetComponent<Rigidbody>());
            }catch{;}
            print("SPKC myCrate FINISH GRAB ONTO CRATE");

            StartCoroutine(finishAttachingCrate());
        }

        else if(myCollidedObject.gameObject.name.CompareTo("UpperFork")!=0 && myCollidedObject.gameObject.name.CompareTo("ObstacleOutline")!=0 && !detachingCrate){
            // Any trigger other than the fork or the obstacle outline starts a release, unless a
            // transition is already running.
            detachingCrate = true;
            myTransform = this.transform;

            print("SPKC myCrate WILL LET GO OF CRATE");
            // myTransform is the crate itself in every branch that reaches the detach; an elevator
            // platform instead pauses and reverses the elevator and returns before any release.
            try{
                print("SPKC myCrate TRY LET GO OF CRATE");
                print("SPKC myCrate this: " + transform.name);
                print("SPKC myCrate that: " + myCollidedObject.transform.name);

                // The crate releases itself, parented or not.
                if(transform.parent != null){
                    myTransform = transform;
                }

                else if(myCollidedObject.transform.name.Contains("Ground_O")){
                    myTransform = transform;
                }

                else if(myCollidedObject.gameObject.name.Contains("elevator_platform")){
                    print("TELNOTO CRATE FOUND ELEVATOR");
                    myElevator myElevatorScript = myCollidedObject.gameObject.GetComponent<myElevator>();
                    myElevatorScript.pauseElevator();
                    myElevatorScript.changeDirection();
                    return;
                }

                // Unparents the crate and gives it a new Rigidbody in place of the one removed
                // when it was grabbed.
                myTransform.parent = null;
                myTransform.gameObject.AddComponent<Rigidbody>();
            }catch{;}
            print(string.Format("SPKC myCrate FREEZE CRATE: {0}",myTransform.name));
            myRigidbody = myTransform.gameObject.GetComponent<Rigidbody>();
            myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
            transform.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            print(string.Format("SPKC myCrate FINISH LET GO OF CRATE: {0}",myTransform.name));

            // After one second both flags clear, so the fork can grab the crate again.
            StartCoroutine(finishDetachingCrate());
        }
	}

    // ------------------------------

    void OnTriggerStay(Collider myCollidedObject){
        // While the fork stays inside, the crate's Rigidbody is unfrozen and made non-kinematic at
        // most once per second, gated by checkedCrate.
        if(!checkedCrate && myCollidedObject.gameObject.name.CompareTo("UpperFork")==0){
            checkedCrate = true;
            StartCoroutine(finishCheckingCrate());
        }
    }

    // ------------------------------

    IEnumerator finishAttachingCrate(){
        yield return new WaitForSeconds(1.0f);
        try{
            // Exceptions from the cached or current Rigidbody are ignored, so the flags below are
            // still reset.
            myRigidbody.constraints = RigidbodyConstraints.None;
            transform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }catch{;}
        // detachingCrate clears so a later trigger can release the crate; alreadyAttachedCrate
        // stays true, so another grab waits until a release finishes.
        detachingCrate = false;

        alreadyAttachedCrate = true;
    }

    // ------------------------------

    IEnumerator finishDetachingCrate(){
        yield return new WaitForSeconds(1.0f);
        print(string.Format("SPKC myCrate FINISHED LETTING GO OF CRATE: {0}",transform.name));
        detachingCrate = false;

        // Clearing alreadyAttachedCrate allows the next "UpperFork" trigger to grab the crate
        // again.
        alreadyAttachedCrate = false;
    }

    // ------------------------------

    IEnumerator finishCheckingCrate(){
        yield return new WaitForSeconds(1.0f);
        try{
            print(string.Format("SPKC myCrate FINISHED CHECKING CRATE: {0}",transform.name));
            myRigidbody.constraints = RigidbodyConstraints.None;
            transform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }catch{;}
        // Re-enables the OnTriggerStay check, so the unfreeze repeats about every second while the
        // fork stays inside.
        checkedCrate = false;
    }
}
