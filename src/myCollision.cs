/*
 * Reports obstacle contact to the tractor's CarControllerEX. Any collision or trigger contact with
 * an object that is not tagged "Ground" and whose name contains neither "inner" nor "outer" sets
 * touchingObstacle and abortFlip.
 */
using UnityEngine;

public class myCollision : MonoBehaviour
{
    CarControllerEX myDrivingScript;

    // -------------------------------

    void Start(){
        myDrivingScript = (CarControllerEX)GameObject.Find("Tractor").GetComponent("CarControllerEX");
    }

    // ------------------------------

    void OnCollisionStay(Collision myCollidedObject){
        if(!myCollidedObject.gameObject.CompareTag("Ground") && !myCollidedObject.gameObject.name.Contains("inner") && !myCollidedObject.gameObject.name.Contains("outer")){
            // The flags are only written while touchingObstacle is false, and this class never
            // clears them, so the check runs again only after something resets touchingObstacle.
            if(!myDrivingScript.touchingObstacle){
                myDrivingScript.touchingObstacle = true;
                myDrivingScript.abortFlip = true;
            }
        }
    }

    // ------------------------------

    void OnTriggerStay(Collider myCollidedObject){
        // The same rule as OnCollisionStay, applied to trigger colliders.
        if(!myCollidedObject.gameObject.CompareTag("Ground") && !myCollidedObject.gameObject.name.Contains("inner") && !myCollidedObject.gameObject.name.Contains("outer")){
            if(!myDrivingScript.touchingObstacle){
                myDrivingScript.touchingObstacle = true;
                myDrivingScript.abortFlip = true;
            }
        }
    }

    // ------------------------------
}
