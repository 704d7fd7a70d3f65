/*
 * Shakes this transform around the local position captured in Awake. While shakeIt(true) is in
 * effect, Update moves it to a random offset of up to 0.02 units each frame; shakeIt(false) stops
 * the shake and puts it back in place.
 */
using UnityEngine;

public class myCameraShaker : MonoBehaviour
{
    Vector3 originalPos;
    bool shouldShake;
    float shakeAmount = 0.02f;

    // -------------------------------

    void Awake(){
        originalPos = transform.localPosition;
    }

    // -------------------------------

    void Update(){
        if(shouldShake){
            transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
        }
    }

    // -------------------------------

    public void shakeIt(bool doIt){
        if(doIt){shouldShake = true;}
        else{
            shouldShake = false;
            transform.localPosition = originalPos;
        }
    }

    // ------------------------------------------
}
