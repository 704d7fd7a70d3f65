/*
 * Drives a tractor through wheel colliders and, on request, turns it to face the opposite way
 * while carrying any debris held in its front and rear buckets. Steer and Drive take player input,
 * set collider steer, motor and brake torque, and then move and spin the wheel meshes. FixedUpdate
 * eases the engine pitch and, while a turn is in progress and tractorStopped is true, advances the
 * turn by one step. A turn passes through onClicked_Flip, flipRequested, one
 * debrisDetectionComplete call per selected bucket, flipInitialize, and then flipIt on each
 * physics step until the yaw reaches its target. The tractor body is kinematic during the turn,
 * and an abort reverses the turn by requesting another one marked as an undo.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class CarControllerEX : MonoBehaviour {

    public KeyCode FlipKey;


    /// <summary>
    /// Pairs a wheel mesh with its collider. wheelStartPos is the mesh's local position at setup
    /// and is used for the rest height when the wheel has no ground hit; rotation is the
    /// accumulated spin in degrees, kept within 0 to 360.
    /// </summary>
    [System.Serializable] public class WheelData {
    	public Transform wheelTransform;
      public WheelCollider col;
      public Vector3 wheelStartPos;
      public float rotation;
    }

    public Rigidbody tractorRigidbody;

    public GameObject triggerFront;
    public GameObject triggerRear;
    public GameObject debrisAttachPoint_rear;
    public GameObject debrisAttachPoint_front;
    public GameObject debrisAttachPoint_forks;

    public float wheelOffset = 0.1f;
    public float wheelRadius = 0.13f;
    public float maxSteer = 30f;
    public float maxAccel = 25f;
    public float maxBrake = 50f;
    /// <summary>
    /// Brake torque put on every wheel whenever Drive receives zero input.
    /// </summary>
    public float braking_on_the_go = 111111;


    public WheelCollider[] WColForward;
    public WheelCollider[] WColBack;
    public Transform[] wheelsF;
    public Transform[] wheelsB;
    protected WheelData[] wheels;
    public Transform COM;

    public float minPitch;
    public float maxPitch;

    public AudioSource audioSourceCar;


    float soundAccel;

    float accel;
    float steer;
    float startPitch = 1;

    /// <summary>
    /// Starts true, so a turn can run before any input. CarMove updates it from the rear wheels'
    /// rpm, but only while the input is zero, and FixedUpdate advances a turn only while it is
    /// true.
    /// </summary>
    bool tractorStopped = true;

    public bool touchingObstacle;

  /// <summary>
  /// flipIt treats this as an immediate end of the current turn and then requests a turn back the
  /// other way as an undo.
  /// </summary>
  public bool abortFlip;


    /// <summary>
    /// Yaw targets in degrees for the two facings. rotationUltimateAngle holds the target of the
    /// current turn, and autoCenterY holds the angle that straightenTractor snaps to.
    /// </summary>
    private float autoCenterY = 90;
    private float faceRight = 90;
	private float faceLeft = 270;
	private bool isFacingRight = true;
	private float rotationUltimateAngle = 90;//default is isFacingRight
	/// <summary>
	/// While flippingTickCounter is below the threshold, each flipIt step adds the increment and
	/// holds rotationSpeed at 0.1. From 0.1 with a step of 0.01 toward 0.18, that is about eight
	/// steps before the speed starts to grow.
	/// </summary>
	private float flippingTickCounter = 0.1f;
	private float flippingTickIncrement = 0.01f;
	private float flippingTickThreshold = 0.18f;
    private Quaternion rotationDestination;

	private float rotationSpeed = 0.01f;
    private float rotationSpeedIncrement = 0.01f;

    /// <summary>
    /// Set to 180 for a turn that faces left and to 0 for a turn that faces right.
    /// </summary>
    public float cameraAngle;
    public bool flipInProgress;

    private float flipElapsedSecs = 0;
    private bool calledRotationSpeedBoost;

    /// <summary>
    /// Start copies the ramp values here, so every turn restarts its speed ramp from the same
    /// values.
    /// </summary>
    private float flippingTickCounter_og;
    private float rotationSpeed_og;
    private float rotationSpeedIncrement_og;
    /// <summary>
    /// Fraction of the remaining rotation that the Lerp covers in the current step; the value 1
    /// snaps the rotation onto the target.
    /// </summary>
    private float rotationPercentTravelledPerTick;

    private bool undoFlipInProgress;
    /// <summary>
    /// Counts whole seconds of a turn by adding one each second and restarting itself by name,
    /// which lets flipInitialize stop it by name and start it again from zero.
    /// </summary>
    IEnumerator flipSecs()
    {
        yield return new WaitForSeconds(1.0f);
        flipElapsedSecs++;

        StartCoroutine("flipSecs");
    }

    /// <summary>
    /// During an undo turn, checks once a second and adds 0.1 to rotationSpeed if the step fraction
    /// is under 0.3. It keeps rescheduling itself, and once no undo is in progress it clears
    /// calledRotationSpeedBoost so that flipIt can start it again.
    /// </summary>
    IEnumerator rotationSpeedBoost()
    {
        yield return new WaitForSeconds(1.0f);

        if (undoFlipInProgress)
        {
            if (rotationPercentTravelledPerTick < 0.3f) {
                rotationSpeed += 0.1f;
            }
            StartCoroutine(rotationSpeedBoost());
        } else
        {
            calledRotationSpeedBoost = false;
        }
    }

    Rigidbody aRigidbody;
    FixedJoint aFixedJoint_front;
    FixedJoint aFixedJoint_rear;
    myTriggerBucket myTriggerBucket_front;
    myTriggerBucket myTriggerBucket_rear;

    /// <summary>
    /// Debris taken from the bucket triggers for the current turn. flipInitialize fills it, and
    /// flipIt releases the same objects when the turn ends.
    /// </summary>
    private List<GameObject> myDebrisListCopy = new List<GameObject>();
    private float debrisDetectionCount;

    private float debrisPos_left = 0.35f;
    private float debrisPos_center = -0.1f;
    private float debrisPos_right = -0.58f;
    private float debrisPos_gold = -0.06f;

    private myJoystickManager myJoystickManagerScript;

    /// <summary>
    /// Stops onClicked_Flip from starting a second request between the click and the end of the
    /// turn; flipIt clears it.
    /// </summary>
    private bool flipWasRequested;
    /// <summary>
    /// Prepares a turn. It hides the joysticks, switches on the trigger and attach point of each
    /// selected bucket, and gives each attach point a Rigidbody joined to the tractor by a
    /// FixedJoint. It then asks each selected bucket to detect its debris.
    /// </summary>
    void flipRequested()
    {
        #region joysticks prep for hiding
        // If the joystick manager has not been found yet, it is looked up here but not hidden
        // during this request.
        if (myJoystickManagerScript != null)
        {
            myJoystickManagerScript.hideJoysticks(true);
        } else
        {
            try
            {
                myJoystickManagerScript = GameObject.Find("myJoysticks").GetComponent<myJoystickManager>();
            } catch(System.Exception e)
            {
            }
        }
        #endregion

        debrisDetectionCount = 0;

        // A forkliftSet of 0 selects the front bucket and a jackhammerSet of 0 selects the rear
        // bucket, as in every check in this class.
        if (PlayerPrefs.GetInt("forkliftSet") == 0)
        {
            triggerFront.SetActive(true);
            debrisAttachPoint_front.SetActive(true);


            try
            {
                debrisAttachPoint_front.AddComponent<Rigidbody>();
                aFixedJoint_front = debrisAttachPoint_front.AddComponent<FixedJoint>();
                aFixedJoint_front.connectedBody = gameObject.GetComponent<Rigidbody>();
            } catch (System.Exception e)
            {
            }
            
        }

        if (PlayerPrefs.GetInt("jackhammerSet") == 0)
        {
            triggerRear.SetActive(true);
            debrisAttachPoint_rear.SetActive(true);

            try
            {
                debrisAttachPoint_rear.AddComponent<Rigidbody>();
                aFixedJoint_rear = debrisAttachPoint_rear.AddComponent<FixedJoint>();
                aFixedJoint_rear.connectedBody = gameObject.GetComponent<Rigidbody>();
            } catch (System.Exception e)
            {

            }
        }
            
        // Counts selected buckets. flipInitialize waits for that many debrisDetectionComplete calls.
        detectionsRequested = 0;
            
        if (PlayerPrefs.GetInt("forkliftSet") == 0)
        {
            myTriggerBucket_front = triggerFront.GetComponent<myTriggerBucket>();
            myTriggerBucket_front.detectDebrisInBucket("tractor");
            detectionsRequested++;
        }
        if (PlayerPrefs.GetInt("jackhammerSet") == 0)
        {
            myTriggerBucket_rear = triggerRear.GetComponent<myTriggerBucket>();
            myTriggerBucket_rear.detectDebrisInBucket("tractor");
            detectionsRequested++;
        }

        // With no bucket selected no detection callback will arrive, so the turn starts at once.
        if (detectionsRequested == 0)
        {
            flipInitialize();
        }
    }
    private int detectionsRequested;

    /// <summary>
    /// Bucket triggers call this once each when detection finishes, and the turn starts when the
    /// count reaches detectionsRequested. Example: with both buckets selected, detectionsRequested
    /// is 2, so the second call starts the turn.
    /// </summary>
    public void debrisDetectionComplete()
    {
        debrisDetectionCount++;
        if (debrisDetectionCount == detectionsRequested)
        {
            flipInitialize();
        }
    }


    /// <summary>
    /// Moves the detected debris from the bucket lists into myDebrisListCopy and clears those
    /// lists, so the next detection starts empty. It then picks the opposite facing, resets the
    /// speed ramp, makes the tractor kinematic and restarts the second counter.
    /// </summary>
    private void flipInitialize()
    {
        if (detectionsRequested > 0) { 

            myDebrisListCopy.Clear();
            if (PlayerPrefs.GetInt("forkliftSet") == 0)
            {
                myDebrisListCopy.AddRange(myTriggerBucket_front.myDebrisList);
                myTriggerBucket_front.myDebrisList.Clear();
            }
            if (PlayerPrefs.GetInt("jackhammerSet") == 0)
            {
                myDebrisListCopy.AddRange(myTriggerBucket_rear.myDebrisList);
                myTriggerBucket_rear.myDebrisList.Clear();
            }



            foreach (GameObject i in myDebrisListCopy)
            {
                // Each debris body is kinematic while its joint is added, and is then freed with
                // all constraints cleared so it moves with its attach point.
                aRigidbody = i.GetComponent<Rigidbody>();
                aRigidbody.isKinematic = true;


                // Debris whose name contains "front" is joined to the front attach point; all
                // other debris is joined to the rear one.
                if (i.name.Contains("front"))
                {
                    aFixedJoint_front = i.AddComponent<FixedJoint>();
                    aFixedJoint_front.connectedBody = debrisAttachPoint_front.GetComponent<Rigidbody>();
                } else
                {
                    aFixedJoint_rear = i.AddComponent<FixedJoint>();
                    aFixedJoint_rear.connectedBody = debrisAttachPoint_rear.GetComponent<Rigidbody>();
                }


                aRigidbody.constraints = RigidbodyConstraints.None;
                aRigidbody.isKinematic = false;

            }
        }


        // Example: while facing right the target becomes 270 and cameraAngle becomes 180; the next
        // turn goes back to 90 and 0.
        if (isFacingRight)
        {
            rotationUltimateAngle = faceLeft;
            isFacingRight = false;
            cameraAngle = 180f;
        }
        else
        {
            rotationUltimateAngle = faceRight;
            isFacingRight = true;
            cameraAngle = 0f;
        }

        flippingTickCounter = flippingTickCounter_og;
        rotationSpeed = rotationSpeed_og;
        rotationSpeedIncrement = rotationSpeedIncrement_og;

        // Kinematic, so forces and collisions do not move the body while flipIt sets its rotation
        // directly.
        tractorRigidbody.isKinematic = true;

        StopCoroutine("flipSecs");

        flipElapsedSecs = 0f;
        flipInProgress = true;

        StartCoroutine("flipSecs");
    }


    /// <summary>
    /// Runs one physics step of a turn. The turn ends when abortFlip is set, or when at least two
    /// whole seconds have been counted and the yaw is within 0.001 degree of the target. Otherwise
    /// the rotation is lerped toward the target by a fraction that depends on speed.
    /// </summary>
    void flipIt()
    {
        if (abortFlip || (flipElapsedSecs > 1 && Mathf.Abs(transform.eulerAngles.y - rotationUltimateAngle) < 0.001f))
        {
            flipInProgress = false;
            flipWasRequested = false;

            // Released debris keeps its Z position frozen, and debris whose name contains "block"
            // also keeps its X and Y rotation frozen.
            foreach(GameObject i in myDebrisListCopy)
            {
                aRigidbody = i.GetComponent<Rigidbody>();
                aRigidbody.constraints = RigidbodyConstraints.FreezePositionZ;

                if (i.name.Contains("block"))
                {
                    aRigidbody.constraints = RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
                }
                
            }


            try
            {
                // Attach points lose their joint and body at once, so the next turn, even an undo
                // turn requested in this frame, adds fresh ones.
                debrisAttachPoint_front.SetActive(false);
                DestroyImmediate(debrisAttachPoint_front.GetComponent<FixedJoint>());
                DestroyImmediate(debrisAttachPoint_front.GetComponent<Rigidbody>());
            } catch (System.Exception e)
            {

            }

            try
            {
                debrisAttachPoint_rear.SetActive(false);
                DestroyImmediate(debrisAttachPoint_rear.GetComponent<FixedJoint>());
                DestroyImmediate(debrisAttachPoint_rear.GetComponent<Rigidbody>());
            } catch (System.Exception e)
            {

            }




                // Destroy removes the debris joints at the end of the frame, whereas the attach
                // point parts above are removed at once.
                foreach (GameObject i in myDebrisListCopy)
            {
                Destroy(i.GetComponent<FixedJoint>());
            }

            // Physics resumes, and both triggers stay off until the next request.
            tractorRigidbody.isKinematic = false;
            triggerFront.SetActive(false);
            triggerRear.SetActive(false);
            
            #region joysticks prep for hiding

            if (myJoystickManagerScript != null)
            {
                myJoystickManagerScript.hideJoysticks(false);
            }
            #endregion

            // When an undo turn finishes, the tractor is snapped exactly onto its facing and onto
            // Z 0, and touchingObstacle is cleared.
            if (undoFlipInProgress)
            {
                undoFlipInProgress = false;
                touchingObstacle = false;
                straightenTractor();
            }

            // An aborted turn immediately requests a reverse turn marked as an undo.
            // flipInProgress and flipWasRequested are already false here, so flipRequested runs
            // its full setup again.
            if (abortFlip)
            {
                abortFlip = false;
                undoFlipInProgress = true;
                flipRequested();
            }
        }
        else {
            if (flippingTickCounter < flippingTickThreshold)
            {
                flippingTickCounter += flippingTickIncrement;
                rotationSpeed = 0.1f;
            }
            else
            {
                // Compound growth: with an increment of 0.01, each step multiplies the speed by
                // 1.01, so 0.1 becomes about 0.11 after ten steps.
                rotationSpeed += rotationSpeed * rotationSpeedIncrement;
            }

            // Within one degree of the target the Lerp uses a fraction of 1 and lands on the
            // target rotation.
            if (Mathf.Abs(rotationUltimateAngle - transform.eulerAngles.y) < 1)
            {
                rotationPercentTravelledPerTick = 1;
            }
            else {
                // Once the yaw difference is under 90 degrees, the boost coroutine is started, and
                // it is not started again until it clears the flag itself.
                if (!calledRotationSpeedBoost)
                {
                    if (Mathf.Abs(rotationUltimateAngle - transform.eulerAngles.y) < 90)
                    {
                        calledRotationSpeedBoost = true;
                        StartCoroutine(rotationSpeedBoost());
                    }
                }
                // Example: a speed of 0.1 with a 0.02 s step covers 0.002 of the remaining angle.
                rotationPercentTravelledPerTick = rotationSpeed * Time.deltaTime;
            }

            rotationDestination = Quaternion.AngleAxis(rotationUltimateAngle, Vector3.up);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, rotationDestination, rotationPercentTravelledPerTick);

            
        }
    }
    #region autoCenter Effect

    /// <summary>
    /// Snaps the yaw to the angle of the current facing, keeping pitch and roll, and sets the local
    /// Z position to 0.
    /// </summary>
    void straightenTractor()
    {
        if (isFacingRight)
        {
            autoCenterY = faceRight;
        }
        else
        {
            autoCenterY = faceLeft;
        }

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, autoCenterY, transform.eulerAngles.z);

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
    }



    /// <summary>
    /// Every two seconds, straightens the tractor unless a turn or an undo is running, then
    /// reschedules itself; Start launches it unless levelCurrent is 999.
    /// </summary>
    IEnumerator autoCenterTractor()
    {
        yield return new WaitForSeconds(2.0f);

        if (!flipInProgress && !undoFlipInProgress)
        {
            straightenTractor();
        }
        StartCoroutine(autoCenterTractor());
    }


#endregion 



    /// <summary>
    /// Stores the ramp start values before any turn changes them, hides the triggers and attach
    /// points, starts the engine sound, sets the centre of mass from COM, and builds the wheel
    /// list.
    /// </summary>
    void Start () {
        flippingTickCounter_og = flippingTickCounter;
        rotationSpeed_og = rotationSpeed;
        rotationSpeedIncrement_og = rotationSpeedIncrement;

        triggerFront.SetActive(false);
        triggerRear.SetActive(false);


        debrisAttachPoint_rear.SetActive(false);
        debrisAttachPoint_front.SetActive(false);


        audioSourceCar.pitch = startPitch;
        audioSourceCar.Play();

        tractorRigidbody.centerOfMass = COM.localPosition;

        // Front wheels fill the first slots and rear wheels follow them. wheelsF and wheelsB are
        // indexed by the collider arrays' lengths, so they need at least that many entries.
        wheels = new WheelData[WColForward.Length + WColBack.Length];
        for (int i = 0; i < WColForward.Length; i++) {
            wheels[i] = SetupWheels(wheelsF[i], WColForward[i]);
        }
        for (int i = 0; i < WColBack.Length; i++) {
            wheels[i + WColForward.Length] = SetupWheels(wheelsB[i], WColBack[i]);
        }

        
        if (PlayerPrefs.GetInt("levelCurrent") != 999)
        {
            StartCoroutine(autoCenterTractor());
        }

        try {
            myJoystickManagerScript = GameObject.Find("myJoysticks").GetComponent<myJoystickManager>();
        } catch(Exception e) {
            
        }
    }

    WheelData SetupWheels(Transform wheel, WheelCollider col) {
    	WheelData wheelData = new WheelData();
        wheelData.wheelTransform = wheel;
        wheelData.col = col;
        wheelData.wheelStartPos = wheel.transform.localPosition;
        return wheelData;
    }

    /// <summary>
    /// The pitch easing runs on every step, but a turn advances only while tractorStopped is true.
    /// </summary>
    void FixedUpdate() {
        SoundCar();
        if (flipInProgress) {
			if (tractorStopped)
					flipIt();
        }
    }

    /// <summary>
    /// Entry point for the turn button. While a turn is requested or running, a click starts
    /// nothing, but on level 2 every click still tells the tut2 tutorial that it is done.
    /// </summary>
    public void onClicked_Flip()
    {
        if (!flipInProgress && !flipWasRequested)
        {
            flipWasRequested = true;
            flipRequested();
        }

        if(PlayerPrefs.GetInt("levelCurrent")== 2)
        {
            myTut tutScript = GameObject.Find("tut2").GetComponent<myTut>();
            tutScript.doneTut();
        }
    }

    public void Steer(float mySteerDirection) {//used to getinput of player
        steer = mySteerDirection;
        CarSteer(steer);
        UpdateWheels();
    }

    public void Drive(float myDriveDirection) {//used to getinput of player
        accel = myDriveDirection;
        CarMove(accel);
        
        UpdateWheels();
    }

    /// <summary>
    /// Places each wheel mesh on the ground. With a ground hit, the mesh moves along the tractor's
    /// up axis until its centre sits wheelRadius above the hit point; without one, it drops to its
    /// start height less wheelOffset.
    /// </summary>
    void UpdateWheels() {
        float delta = Time.fixedDeltaTime;
		foreach (WheelData w in wheels) {
            var localPos = w.wheelTransform.localPosition;  
            WheelHit hit;
            if (w.col.GetGroundHit (out hit)) {
                localPos.y -= Vector3.Dot(w.wheelTransform.position - hit.point, transform.up) - wheelRadius;
            } else { 
                localPos.y = w.wheelStartPos.y - wheelOffset;
            }
            w.wheelTransform.localPosition = localPos;
            // rpm × 360 / 60 gives degrees per second, so 60 rpm over a 0.02 s step adds 7.2
            // degrees, and the total is wrapped into 0 to 360.
            w.rotation = Mathf.Repeat(w.rotation + delta * w.col.rpm * 360.0f / 60.0f, 360f);
            w.wheelTransform.localRotation = Quaternion.Euler(w.rotation, w.col.steerAngle, 90f);
        }
    }

    void CarSteer(float steer) {
        foreach (WheelCollider w in WColForward) {
            w.steerAngle = steer * maxSteer;

        }
    }

    private float theZ;
    bool cruisingForwards;
    /// <summary>
    /// Zero input brakes all wheels and refreshes tractorStopped from the rear wheels' rpm. Any
    /// other input drives all wheels with accel × maxAccel, setting drag to 1 when the input
    /// opposes the front wheels' rolling direction and to 0 otherwise.
    /// </summary>
    void CarMove(float accel) {
        if (accel == 0) {//brake
            foreach (WheelCollider w in WColForward) {

                w.brakeTorque = braking_on_the_go;
                w.motorTorque = 0;
            }
            foreach (WheelCollider w in WColBack) {

                w.brakeTorque = braking_on_the_go;
                w.motorTorque = 0;

                if (!tractorStopped && w.rpm == 0)
                {
                    tractorStopped = true;
                }
                else if (tractorStopped && w.rpm != 0)
                {
                    tractorStopped = false;
                }
            }
        }
        else {
            foreach (WheelCollider w in WColForward) {
                // Each front wheel overwrites cruisingForwards, so the last front wheel decides
                // its value.
                if (w.rpm > 0) cruisingForwards = true;
                else cruisingForwards = false;

                w.brakeTorque = 0;
                w.motorTorque = accel * maxAccel;

            }
            foreach (WheelCollider w in WColBack) {
                w.brakeTorque = 0;
                w.motorTorque = accel * maxAccel;
            }
            if (accel < 0 && cruisingForwards == true) {
                tractorRigidbody.drag = 1;
            }
            else if (accel > 0 && cruisingForwards == false) {
                tractorRigidbody.drag = 1;
            }
            else {
                tractorRigidbody.drag = 0;
            }
        }
        // Stored for SoundCar, which reads it on every FixedUpdate.
        soundAccel = accel;
    }

    /// <summary>
    /// Eases the engine pitch toward maxPitch at rate 0.8 while input is nonzero, and back toward
    /// minPitch at the faster rate 1.5 when input is zero.
    /// </summary>
    void SoundCar() {
        if (soundAccel > 0) {
            audioSourceCar.pitch = Mathf.Lerp(audioSourceCar.pitch, maxPitch, Time.deltaTime * 0.8f);
        }
        else if (soundAccel < 0) {
            audioSourceCar.pitch = Mathf.Lerp(audioSourceCar.pitch, maxPitch, Time.deltaTime * 0.8f);
        }
        else if (soundAccel == 0) {
            audioSourceCar.pitch = Mathf.Lerp(audioSourceCar.pitch, minPitch, Time.deltaTime * 1.5f);
        }
    }
}
