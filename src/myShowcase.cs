/*
 * Turns the object slowly about the vertical axis each physics step. The target angle grows by one
 * degree per step, starting from 90, so the first step targets 91. The local rotation then moves
 * 1% of the way toward that target.
 */
using UnityEngine;


public class myShowcase : MonoBehaviour {

	public Rigidbody tractorRigidbody;
	
	Quaternion rotationDestination;
	float rotationPercentTravelledPerTick;
	float rotationUltimateAngle = 90;
	float rotationSpeed = .01f;
	float rotationSpeedIncrement = .01f;

	void FixedUpdate () {
		flipIt();
	}
	
	void flipIt(){
		
		this.rotationSpeed += this.rotationSpeed * this.rotationSpeedIncrement;
		
		this.rotationPercentTravelledPerTick = 0.01f;
		this.rotationUltimateAngle++;
		
		this.rotationDestination = Quaternion.AngleAxis(this.rotationUltimateAngle, Vector3.up);
		transform.localRotation = Quaternion.Lerp(transform.localRotation, this.rotationDestination, this.rotationPercentTravelledPerTick);
	}
	
}
