/*
 * Moves an elevator platform up or down in small steps while its motor runs, and links it to two
 * buttons found by name. Objects whose name contains "blue" move by +0.02 in local y per step, and
 * all others, treated as "yellow", by -0.02; changeDirection flips the sign. activateElevator
 * starts a coroutine that restarts itself every 0.01 s until pauseElevator or deactivateElevator
 * clears motorRunning. pauseElevator also deactivates both buttons, and unpauseElevator
 * reactivates them without restarting the motor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class myElevator : MonoBehaviour
{
    bool motorRunning;
    myElevatorButton myElevatorButtonScript_A;
    myElevatorButton myElevatorButtonScript_B;

    string elevatorColor;
    float mySpeed = 0.02f;

    // ----------------------------------

    void Start(){ 
        if(transform.name.Contains("blue")){
            elevatorColor = "blue";
        }

        else{
            elevatorColor = "yellow";
            mySpeed *= -1;
        }
    }

    // ----------------------------------

    public void pauseElevator(){
        try{
            // Buttons are found as "elevator_button_" + color + "_A" or "_B" and cached after the
            // first lookup; an exception from a missing button is ignored, so the other button and
            // the motor flag still update.
            if (myElevatorButtonScript_A == null)
                myElevatorButtonScript_A = GameObject.Find("elevator_button_" + elevatorColor + "_A").GetComponent<myElevatorButton>();

            myElevatorButtonScript_A.deactivateButton();
        }catch{;}

        try{
            if (myElevatorButtonScript_B == null)
                myElevatorButtonScript_B = GameObject.Find("elevator_button_" + elevatorColor + "_B").GetComponent<myElevatorButton>();


            myElevatorButtonScript_B.deactivateButton();
        }catch{;}

        // The motor coroutine sees this at its next check and stops.
        motorRunning = false;
    }

    // ----------------------------------

    public void unpauseElevator(){
        try{
            if (myElevatorButtonScript_A == null)
                myElevatorButtonScript_A = GameObject.Find("elevator_button_" + elevatorColor + "_A").GetComponent<myElevatorButton>();

            myElevatorButtonScript_A.activateButton();
        }catch{;}

        try{
            if (myElevatorButtonScript_B == null)
                myElevatorButtonScript_B = GameObject.Find("elevator_button_" + elevatorColor + "_B").GetComponent<myElevatorButton>();

            myElevatorButtonScript_B.activateButton();
        }catch{;}

    }

    // ----------------------------------

    public void changeDirection(){
        pauseElevator();
        // Example: blue's 0.02 becomes -0.02; the elevator stays stopped until activateElevator
        // runs again.
        mySpeed *= -1;
    }
   
    //  ----------------------------------

    public void deactivateElevator(){
        motorRunning = false;
    }

    // ----------------------------------

    public void activateElevator(){       
        if(!motorRunning){
            motorRunning = true;
            // Stops any remaining motor coroutine before starting a new one, so one coroutine
            // chain moves the platform.
            StopAllCoroutines();
            StartCoroutine(elevatorMotor());
        }
    }

    // ----------------------------------

    IEnumerator elevatorMotor(){
        // Each step moves the platform by mySpeed; WaitForSeconds lasts at least one frame, so the
        // step rate can't exceed the frame rate.
        yield return new WaitForSeconds(0.01f);

        if(motorRunning){
            transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + mySpeed,transform.localPosition.z);
            // Each step starts a new coroutine instead of looping; the chain ends at the first
            // check that finds motorRunning false.
            StartCoroutine(elevatorMotor());
        }
    }
}
