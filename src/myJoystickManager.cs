/*
 * Maps two on-screen joysticks onto the tractor each physics step and runs the menus that choose
 * what the sticks control. FixedUpdate reads the left stick for driving and, in rear mode, a rear
 * arm or scoop. It reads the right stick for steering or for the front or rear attachment. Three
 * flags pick the target: operateSteering, operateFrontArrow and controlStyleTraditional. The mode
 * and style handlers set these flags, save them to PlayerPrefs and close menus, and Start reloads
 * two of them. On levels 2, 10 and 13 several handlers also advance a myTut component found by
 * object name.
 */
using UnityEngine;
using Sylanor.JSON.Model;
using UnityEngine.UI;
using System;

public class myJoystickManager : MonoBehaviour {

	public GameObject myJoystickGO_Left;
	public GameObject myJoystickGO_Right;
	public UltimateJoystick myScriptJoystick_Left;
	public UltimateJoystick myScriptJoystick_Right;
	public CarControllerEX myDrivingScript;
	public FrontArrow myFrontScript;
	public RearArrow myRearScript;
	public myCameraToggle myCameraToggleScript;
	public GameObject myToggleTractorControlsMenu;
	public GameObject myViewCamerasMenu;
	public GameObject myCloseTractorControlsMenu;
	public GameObject myControlStyleMenu;
	public GameObject imageTraditional;
	public GameObject imageArcade;
	public GameObject radioLeft;
	public GameObject radioRight;
	public GameObject steeringControls;
	public myToggleAccessories myToggleAccessoriesScript;
	public GameObject radioRearLeft;
	public GameObject radioRearRight;
	public GameObject radioFrontLeft;
	public GameObject radioFrontRight;
	/// <summary>
	/// Starts true, but Start clears it when the saved operateFrontArrow is 0. PlayerPrefs.GetInt
	/// also returns 0 for a missing key, so a first run begins in rear mode.
	/// </summary>
	bool operateFrontArrow = true;
	/// <summary>
	/// Start doesn't reload this flag; only level 999 or onClick_ToggleSteering sets it, and
	/// onClick_ToggleFront or setRear clears it.
	/// </summary>
	bool operateSteering;
	bool controlStyleTraditional;
	/// <summary>
	/// Lets the level 2 drive-right tutorial step fire only once per scene load.
	/// </summary>
	bool didTut2;
	bool didTut10;
	bool didTut13;
	bool isTut2Level;
	bool isTut10Level;
	bool isTut13Level;

	
	void Start () {

		if(PlayerPrefs.GetInt("controlStyleTraditional") == 1){
			this.controlStyleTraditional = true;
		}

		if(PlayerPrefs.GetInt("operateFrontArrow") == 0){
			operateFrontArrow = false;
		}

		// Level 999 opens with the steering controls shown and steering mode on, which also saves
		// operateSteering and closes the controls menu.
		if(PlayerPrefs.GetInt("levelCurrent") == 999){
			this.steeringControls.SetActive(true);
			onClick_ToggleSteering();
		}
		if(PlayerPrefs.GetInt("levelCurrent") == 2){
			this.isTut2Level = true;
		}else if(PlayerPrefs.GetInt("levelCurrent") == 10){
			this.isTut10Level = true;
		}else if(PlayerPrefs.GetInt("levelCurrent") == 13){
			this.isTut13Level = true;
		}



	}
	

	void FixedUpdate () {



		// Drive is called only for a centred stick (0) or one pushed past ±0.7. For example, 0.5
		// sends nothing to Drive this step, while 0.8 passes 0.8.
		if(this.myScriptJoystick_Left.horizontalValue == 0 ||
			this.myScriptJoystick_Left.horizontalValue < -.7f ||
			this.myScriptJoystick_Left.horizontalValue > .7f){

			this.myDrivingScript.Drive(myScriptJoystick_Left.horizontalValue);

			//2nd level tutorial
			if(isTut2Level && this.myScriptJoystick_Left.horizontalValue > .7f && !didTut2){
				didTut2 = true;
				if(PlayerPrefs.GetInt("levelCurrent") == 2){
					myTut t = GameObject.Find("tut2").GetComponent<myTut>();
					t.nextTut();
				}

			}

		}


		// In steering mode the right horizontal axis steers, and every right-stick attachment
		// branch below is skipped because each one tests !operateSteering.
		if(operateSteering){
			this.myDrivingScript.Steer(myScriptJoystick_Right.horizontalValue); //steer b4 anything else
		}




		// The left vertical axis isn't gated by operateSteering, so it follows operateFrontArrow
		// even while steering. Front mode ignores it. Rear traditional passes the raw value to
		// Arm2Up/Arm2Down. Rear arcade passes it negated to the scoop, so 0.6 becomes -0.6.
		if(myScriptJoystick_Left.verticalValue > 0){
			if(operateFrontArrow){

			}else if(controlStyleTraditional){
				this.myRearScript.Arm2Up(myScriptJoystick_Left.verticalValue);
			}else{
				this.myRearScript.onClick_ShovelScoopIn(myScriptJoystick_Left.verticalValue*-1f);
			}

		}else if(myScriptJoystick_Left.verticalValue < 0){
			if(operateFrontArrow){

			}else if(controlStyleTraditional){
				this.myRearScript.Arm2Down(myScriptJoystick_Left.verticalValue);
			}else{
				this.myRearScript.onClick_ShovelScoopOut(myScriptJoystick_Left.verticalValue*-1f);
			}

		}





		// In front mode the right horizontal axis moves the front shovel only when it is at least
		// as large as the vertical axis: left (negative) is up and right is down, in both styles.
		// In rear mode, traditional drives the rear scoop and arcade drives Arm2, with the signed
		// value passed through.
		if(!operateSteering && myScriptJoystick_Right.horizontalValue < 0){
			if(this.operateSteering){

			}else if(operateFrontArrow){
				if(Mathf.Abs(myScriptJoystick_Right.horizontalValue) >= Mathf.Abs(myScriptJoystick_Right.verticalValue)){
					if(controlStyleTraditional){
						this.myFrontScript.onClick_ShovelUp();
					}else{
						this.myFrontScript.onClick_ShovelUp();
					}
				}
			}else if(controlStyleTraditional){
				this.myRearScript.ShovelScoopIn(myScriptJoystick_Right.horizontalValue);
			}else{
				this.myRearScript.Arm2Up(myScriptJoystick_Right.horizontalValue);
			}

		}else if(!operateSteering && myScriptJoystick_Right.horizontalValue > 0){
			if(operateFrontArrow){
				if(Mathf.Abs(myScriptJoystick_Right.horizontalValue) >= Mathf.Abs(myScriptJoystick_Right.verticalValue)){
					if(controlStyleTraditional){
						this.myFrontScript.onClick_ShovelDown();
					}else{
						this.myFrontScript.onClick_ShovelDown();
					}
				}
			}else if(controlStyleTraditional){
				this.myRearScript.ShovelScoopOut(myScriptJoystick_Right.horizontalValue);
			}else{
				this.myRearScript.Arm2Down(myScriptJoystick_Right.horizontalValue);
			}

		}


		//-----------------------------------
		//do vertical LAST so can be overwritted


		if(!operateSteering && myScriptJoystick_Right.verticalValue > 0){
			// For up, the front arm moves only when vertical is at least as large as horizontal.
			// On an exact diagonal such as 0.5/0.5, both the shovel call above and this arm call
			// run. Traditional maps up to ArmDown and Arm1Down; arcade maps up to ArmUp and
			// Arm1Up.
			if(operateFrontArrow){

				if(Mathf.Abs(myScriptJoystick_Right.verticalValue) >= Mathf.Abs(myScriptJoystick_Right.horizontalValue)){
					if(controlStyleTraditional){
						this.myFrontScript.onClick_ArmDown();
					}else{
						this.myFrontScript.onClick_ArmUp();
					}
				}
			}else if(controlStyleTraditional){
				this.myRearScript.Arm1Down(myScriptJoystick_Right.verticalValue);
			}else{
				this.myRearScript.Arm1Up(myScriptJoystick_Right.verticalValue);
			}

		}else if(!operateSteering && myScriptJoystick_Right.verticalValue < 0){
			// Down mirrors the block above: traditional maps it to ArmUp and Arm1Up, arcade to
			// ArmDown and Arm1Down, with the negative value passed to the rear calls.
			if(operateFrontArrow){
				if(Mathf.Abs(myScriptJoystick_Right.verticalValue) >= Mathf.Abs(myScriptJoystick_Right.horizontalValue)){
					if(controlStyleTraditional){
						this.myFrontScript.onClick_ArmUp();
					}else{
						this.myFrontScript.onClick_ArmDown();
					}
				}
			}else if(controlStyleTraditional){
				this.myRearScript.Arm1Up(myScriptJoystick_Right.verticalValue);
			}else{
				this.myRearScript.Arm1Down(myScriptJoystick_Right.verticalValue);
			}

		}



	}


	//-------------------------------------------------------
	//INTERFACE------------------------------------
	//-------------------------------------------------------

	public void onClick_ToggleShowMenu(){
		if(myToggleTractorControlsMenu.activeSelf){
			myToggleTractorControlsMenu.SetActive(false);
		}else{
			myToggleTractorControlsMenu.SetActive(true);

			// Only opening the menu, not closing it, completes and advances the tutorial step.
			// GameObject.Find returns only active objects, so the matching tut object must be
			// active.
			if(PlayerPrefs.GetInt("levelCurrent") == 2){

				myTut t = GameObject.Find("tut2").GetComponent<myTut>();
				t.doneTut();
				t.nextTut();
			}else if(PlayerPrefs.GetInt("levelCurrent") == 10){

				myTut t = GameObject.Find("tut10").GetComponent<myTut>();
				t.doneTut();
				t.nextTut();
			}else if(PlayerPrefs.GetInt("levelCurrent") == 13){

				myTut t = GameObject.Find("tut13").GetComponent<myTut>();
				t.doneTut();
				t.nextTut();
			}



		}
	}




	/// <summary>
	/// Selects front mode and turns steering off; both are saved so Start can restore front mode.
	/// </summary>
	public void onClick_ToggleFront(){

		PlayerPrefs.SetInt("operateFrontArrow",1);
		PlayerPrefs.SetInt("operateSteering",0);
		PlayerPrefs.Save();
		operateFrontArrow = true;
		operateSteering = false;

		// If a button can't be found, the exception is swallowed and any tints after the failing
		// line are skipped. The mode change above has already been applied.
		try{

			steeringControls.GetComponent<Button>().image.color = Color.gray;
			GameObject.Find("FrontTractor").GetComponent<Button>().image.color = Color.white;
			GameObject.Find("RearTractor").GetComponent<Button>().image.color = Color.gray;

		}catch(Exception e){}

		// On level 13, choosing front only completes the step; onClick_Toggle_Forklift is what
		// advances it.
		if(PlayerPrefs.GetInt("levelCurrent") == 13){
			
			myTut t = GameObject.Find("tut13").GetComponent<myTut>();
			t.doneTut();
		}
		
		
		myToggleTractorControlsMenu.SetActive(false);
	}

	/// <summary>
	/// Sets rear mode in PlayerPrefs and in the fields without touching the UI. onClick_ToggleRear
	/// adds the tints, tutorial steps and menu closing.
	/// </summary>
	public void setRear(){
		PlayerPrefs.SetInt("operateFrontArrow",0);
		PlayerPrefs.SetInt("operateSteering",0);
		PlayerPrefs.Save();
		operateFrontArrow = false;
		operateSteering = false;
	}

	public void onClick_ToggleRear(){

		setRear();

		try{
			steeringControls.GetComponent<Button>().image.color = Color.gray;
			GameObject.Find("FrontTractor").GetComponent<Button>().image.color = Color.gray;
			GameObject.Find("RearTractor").GetComponent<Button>().image.color = Color.white;
		}catch(Exception e){}

		if(PlayerPrefs.GetInt("levelCurrent") == 2){
			
			myTut t = GameObject.Find("tut2").GetComponent<myTut>();
			t.doneTut();
		}else if(PlayerPrefs.GetInt("levelCurrent") == 10){
			
			myTut t = GameObject.Find("tut10").GetComponent<myTut>();
			t.doneTut();
		}
		
		myToggleTractorControlsMenu.SetActive(false);
	}

	/// <summary>
	/// Leaves operateFrontArrow as it was, and that flag still decides what the left vertical axis
	/// does while steering.
	/// </summary>
	public void onClick_ToggleSteering(){

		PlayerPrefs.SetInt("operateSteering",1);
		PlayerPrefs.Save();
		operateSteering = true;

		try{
			steeringControls.GetComponent<Button>().image.color = Color.white;
			GameObject.Find("FrontTractor").GetComponent<Button>().image.color = Color.gray;
			GameObject.Find("RearTractor").GetComponent<Button>().image.color = Color.gray;
		}catch(Exception e){}
		
		myToggleTractorControlsMenu.SetActive(false);
	}

	/// <summary>
	/// Opening the menu re-applies the saved style through the style handlers, so the radio marks
	/// and images match it. Closing also hides the shared close control.
	/// </summary>
	public void onClick_StyleShowMenu(){
		if(myControlStyleMenu.activeSelf){
			myControlStyleMenu.SetActive(false);
			myCloseTractorControlsMenu.SetActive(false);
		}else{
			myControlStyleMenu.SetActive(true);
			myCloseTractorControlsMenu.SetActive(true);

			if(PlayerPrefs.GetInt("controlStyleTraditional") == 1){
				onClick_StyleTraditional();
			}else{
				onClick_StyleArcade();
			}
		}
	}

	/// <summary>
	/// The radio labels are looked up by name on every call, so they must be active to be found.
	/// </summary>
	public void onClick_StyleTraditional(){
		PlayerPrefs.SetInt("controlStyleTraditional",1);
		PlayerPrefs.Save();
		controlStyleTraditional = true;
		GameObject.Find("Radio_Left_Text").GetComponent<Text>().color = Color.white;
		GameObject.Find("Radio_Right_Text").GetComponent<Text>().color = Color.gray;
		radioLeft.SetActive(true);
		radioRight.SetActive(false);
		imageTraditional.SetActive(true);
		imageArcade.SetActive(false);
	}

	/// <summary>
	/// Saves 0, which is also what a missing key reads as, so arcade is the default style at menu
	/// open and in Start.
	/// </summary>
	public void onClick_StyleArcade(){
		PlayerPrefs.SetInt("controlStyleTraditional",0);
		PlayerPrefs.Save();
		controlStyleTraditional = false;
		GameObject.Find("Radio_Left_Text").GetComponent<Text>().color = Color.gray;
		GameObject.Find("Radio_Right_Text").GetComponent<Text>().color = Color.white;
		radioLeft.SetActive(false);
		radioRight.SetActive(true);
		imageTraditional.SetActive(false);
		imageArcade.SetActive(true);
	}

	//VIEW MENU------------------------------------------------------------
	
	public void onClick_ToggleViewMenu(){
		
		if(myViewCamerasMenu.activeSelf){
			
			myViewCamerasMenu.SetActive(false);
			
		}else{
			
			myViewCamerasMenu.SetActive(true);
			
		}
		
	}

	/// <summary>
	/// Each front or rear pair of radio marks keeps one mark active. The saved choice and the
	/// attachment objects are handled by myToggleAccessories.
	/// </summary>
	public void onClick_Toggle_RearShovel(){
		this.myToggleAccessoriesScript.setRearShovel();
		this.radioRearLeft.SetActive(true);
		this.radioRearRight.SetActive(false);
	}

	public void onClick_Toggle_Jackhammer(){
		this.myToggleAccessoriesScript.setJackhammer();
		this.radioRearLeft.SetActive(false);
		this.radioRearRight.SetActive(true);
		// The jackhammer completes and advances the level 10 tutorial, as the forklift does for
		// level 13.
		if(PlayerPrefs.GetInt("levelCurrent") == 10){
			
			myTut t = GameObject.Find("tut10").GetComponent<myTut>();
			t.doneTut();
			t.nextTut();
		}
	}

	public void onClick_Toggle_FrontShovel(){
		this.myToggleAccessoriesScript.setFrontShovel();
		this.radioFrontLeft.SetActive(true);
		this.radioFrontRight.SetActive(false);
	}

	public void onClick_Toggle_Forklift(){
		this.myToggleAccessoriesScript.setForklift();
		this.radioFrontLeft.SetActive(false);
		this.radioFrontRight.SetActive(true);
		if(PlayerPrefs.GetInt("levelCurrent") == 13){
			
			myTut t = GameObject.Find("tut13").GetComponent<myTut>();
			t.doneTut();
			t.nextTut();
		}
	}

	/// <summary>
	/// Switches the camera, then closes all four menus.
	/// </summary>
	public void onClick_Camera(int whichCamera){
		this.myCameraToggleScript.setCamera(whichCamera);
		onClick_ToggleClose();
	}



	public void onClick_ToggleClose(){
		this.myToggleTractorControlsMenu.SetActive(false);
		this.myControlStyleMenu.SetActive(false);
		this.myViewCamerasMenu.SetActive(false);
		this.myCloseTractorControlsMenu.SetActive(false);
	}




	public void hideJoysticks(bool doIt){
		if(doIt){
			myJoystickGO_Left.SetActive(false);
			myJoystickGO_Right.SetActive(false);
		}else{
			myJoystickGO_Left.SetActive(true);
			myJoystickGO_Right.SetActive(true);
		}

	}

}
