/*
 * Turns this object every physics step around the local down axis, or the up axis when spinForward
 * is false. Each step eases the rotation 1% of the way toward a target angle that grows by one
 * degree per step.
 */
using UnityEngine;

public class myConveyorBelt : MonoBehaviour
{
    Quaternion rotationDestination;
    float rotationUltimateAngle=90;
    float rotationSpeed = 0.01f;
    float rotationSpeedIncrement = 0.01f;
    float rotationPercentTravelledPerTick;
    Vector3 spinDirection;
    bool spinForward = true;

    // ---------------------------

    void Start(){
        if(spinForward){
            spinDirection = Vector3.down;
        }
        else{
            spinDirection = Vector3.up;
        }
    }

    // ---------------------------

    void FixedUpdate(){
        flipIt();
    }

    // ---------------------------

    void flipIt(){
        rotationSpeed += rotationSpeed*rotationSpeedIncrement;
        rotationPercentTravelledPerTick = 0.01f;
        // The target starts at 90 and rises to 91, 92 and so on; because Lerp closes only 1% of
        // the gap each step, the rotation lags behind the target.
        rotationUltimateAngle++;

        rotationDestination = Quaternion.AngleAxis(rotationUltimateAngle, spinDirection);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, rotationDestination, rotationPercentTravelledPerTick);
    }

    // ------------------------------------------
}
