/*
 * Launches the object named "Gold(Clone)" from the cannon's position. Start turns the cannon's
 * local z rotation into a direction scaled by myLaunchPowerMultiplier, and shootGold moves the
 * gold to the cannon and applies that force once to its Rigidbody.
 */
using UnityEngine;

public class myCannon : MonoBehaviour
{   
    public float myLaunchPowerMultiplier;
    GameObject myGold;
    Rigidbody myGoldRocket;

    Vector3 myLaunchDirection;
    Vector2 myVectorAngle;
    float myCannonAngle;

    // -------------------------------

    void Start(){
        myCannonAngle = transform.localEulerAngles.z;
        myVectorAngle = DegreesToVector(myCannonAngle);
        // Worked out once in Start, so later rotation of the cannon doesn't change the launch
        // direction; the z component is 0.
        myLaunchDirection = new Vector3(myVectorAngle.x*myLaunchPowerMultiplier,myVectorAngle.y*myLaunchPowerMultiplier);
    }

    // -------------------------------

    public void shootGold(){
        print("TELNOTO shootGold TO: " + myLaunchDirection);
        myGold = GameObject.Find("Gold(Clone)");
        myGold.transform.localPosition = transform.localPosition;
        myGoldRocket = myGold.GetComponent<Rigidbody>();
        myGoldRocket.AddForce(myLaunchDirection);
    }

    // -------------------------------

    Vector2 DegreesToVector(float degree){
        // Adding 90° makes an angle of 0 point along +y; for example z = 90 gives 180°, so the
        // vector is (-1, 0).
        degree += 90f;
        return new Vector2(Mathf.Cos(degree * Mathf.Deg2Rad), Mathf.Sin(degree * Mathf.Deg2Rad));
    }

    // -------------------------------
}
