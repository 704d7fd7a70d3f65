/*
 * Switches among ten cameras, cam0 to cam9: it activates the chosen one, deactivates the previous
 * one, and saves the number in PlayerPrefs "currentCamNum". Start turns every camera off and then
 * picks camera 0 when "levelCurrent" is 999, otherwise the saved number, otherwise 7. setCamera
 * also switches joystick and transparency modes by camera group. Update points the
 * "Camera_shovel_rear" camera along the tractor's camera angle and arm, and shakeIt jitters the
 * active camera around its resting position.
 */
using UnityEngine;

public class myCameraToggle : MonoBehaviour
{
    /// <summary>
    /// Slot i holds cam i's GameObject, so slot 0 holds cam0.
    /// </summary>
    GameObject[] myCameras = new GameObject[10];
    public Camera cam1, cam2, cam3, cam4, cam5, cam6, cam7, cam8, cam9, cam0;
    Vector3 originalPos;
    bool shouldShake;
    float shakeAmount = 0.02f;

    public Transform myArm;
    public myJoystickManager myJoystickManagerScript;
    public myTransparencyManager myTransparencyManagerScript;
    public CarControllerEX CarControllerEXScript;

    float my2Dcamera_y, my2Dcamera_z;

    Camera currentCam;
    GameObject currentCamGO;
    int currentCamNum;
    string currentCamName;

    // -------------------------------

    void Start(){
        myCameras[1] = cam1.gameObject;
        myCameras[2] = cam2.gameObject;
        myCameras[3] = cam3.gameObject;
        myCameras[4] = cam4.gameObject;
        myCameras[5] = cam5.gameObject;
        myCameras[6] = cam6.gameObject;
        myCameras[7] = cam7.gameObject;
        myCameras[8] = cam8.gameObject;
        myCameras[9] = cam9.gameObject;
        myCameras[0] = cam0.gameObject;

        // cam7 is set as the current camera first, so the deactivation at the start of the first
        // setCamera call has a valid target.
        currentCamGO = cam7.gameObject;
        originalPos = currentCamGO.transform.localPosition;

        for(var i=0; i<myCameras.Length; i++){
            if(myCameras[i] != null){
                myCameras[i].gameObject.SetActive(false);
            }
        }

        if(PlayerPrefs.GetInt("levelCurrent") == 999){
            setCamera(0);
        }

        else if(PlayerPrefs.HasKey("currentCamNum")){
            setCamera(PlayerPrefs.GetInt("currentCamNum"));
        }

        else{
            setCamera(7);
        }
    }

    // -------------------------------

    void Update(){
        // Only for the rear shovel camera, and not while a flip runs: yaw comes from cameraAngle
        // and roll from the arm's local x rotation.
        if(currentCamGO.name.CompareTo("Camera_shovel_rear") == 0 && CarControllerEXScript.flipInProgress==false){
            currentCamGO.transform.eulerAngles = new Vector3(0, CarControllerEXScript.cameraAngle,myArm.localEulerAngles.x);
        }

        if(shouldShake){
            currentCamGO.transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
        }
    }

    // -------------------------------

    public void setCamera(int whichCamera){
        currentCamGO.SetActive(false);

        // Wraps around: onClick_View can pass 10, which maps back to camera 0.
        if(whichCamera > 9){whichCamera = 0;}

        // Cameras 1–3 switch the joysticks to front mode and 4–6 to rear mode, skipped when
        // levelCurrent is 999; cameras 5 and 6 turn transparency on, 0 and 7–9 turn it off, and
        // camera 4 leaves it unchanged.
        if(whichCamera > 0 && whichCamera < 4){
            if(PlayerPrefs.GetInt("levelCurrent") !=999){
                myJoystickManagerScript.onClick_ToggleFront();
            }
        }

        else if(whichCamera > 3 && whichCamera < 7){
            if(PlayerPrefs.GetInt("levelCurrent") !=999){
                myJoystickManagerScript.setRear();
            }

            if(whichCamera != 4){
                myTransparencyManagerScript.onClick_ToggleTransparency(true);
            }
        }

        else{            
            myTransparencyManagerScript.onClick_ToggleTransparency(false);
        }

        currentCamName = "cam" + whichCamera;
        // Finds the public field named "cam" plus the number by reflection, so the fields must
        // stay public and keep the names cam0 to cam9 for this lookup to work.
        currentCam = (Camera)this.GetType().GetField(currentCamName).GetValue(this);
        currentCamGO = currentCam.gameObject;

        currentCamGO.SetActive(true);
        // The new camera's position becomes the origin that shaking returns to.
        originalPos = currentCamGO.transform.localPosition;
        currentCamNum = whichCamera;
        PlayerPrefs.SetInt("currentCamNum",currentCamNum);
        PlayerPrefs.Save();
    }

    // -------------------------------

    public void onClick_View(){
        // Example: from camera 9 this gives 10, and setCamera turns it into 0 and saves 0.
        currentCamNum++;
        setCamera(currentCamNum);
    }

    // -------------------------------

    public void shakeIt(bool doIt){
        if(doIt){
            // Captures the current position when a shake starts, so stopping the shake restores
            // where the camera was at that moment.
            originalPos = currentCamGO.transform.localPosition;
            shouldShake = true;
        }
        else{
            shouldShake = false;
            currentCamGO.transform.localPosition = originalPos;
        }
    }

    // ------------------------------------------
}
