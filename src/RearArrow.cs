using UnityEngine;

/// <summary>
/// The backhoe. Each call turns arm 1, arm 2 or the shovel about its z axis: the method gives the
/// direction and the size of the value the amount (callers pass either sign), kept within the
/// limits set in the scene.
/// </summary>
public class RearArrow : MonoBehaviour {
	public Transform myArm1;
	public Transform myArm2;
	public Transform myShovel;
	public float degreesPerStep = 1f;
	public float arm1Min = -30f;
	public float arm1Max = 60f;
	public float arm2Min = -90f;
	public float arm2Max = 30f;
	public float shovelMin = -90f;
	public float shovelMax = 90f;

	float arm1Angle;
	float arm2Angle;
	float shovelAngle;

	public void Arm1Up(float amount){
		arm1Angle = FrontArrow.turnJoint(myArm1, arm1Angle + step(amount), arm1Min, arm1Max);
	}

	public void Arm1Down(float amount){
		arm1Angle = FrontArrow.turnJoint(myArm1, arm1Angle - step(amount), arm1Min, arm1Max);
	}

	public void Arm2Up(float amount){
		arm2Angle = FrontArrow.turnJoint(myArm2, arm2Angle + step(amount), arm2Min, arm2Max);
	}

	public void Arm2Down(float amount){
		arm2Angle = FrontArrow.turnJoint(myArm2, arm2Angle - step(amount), arm2Min, arm2Max);
	}

	public void ShovelScoopIn(float amount){
		shovelAngle = FrontArrow.turnJoint(myShovel, shovelAngle + step(amount), shovelMin, shovelMax);
	}

	public void ShovelScoopOut(float amount){
		shovelAngle = FrontArrow.turnJoint(myShovel, shovelAngle - step(amount), shovelMin, shovelMax);
	}

	public void onClick_ShovelScoopIn(float amount){
		ShovelScoopIn(amount);
	}

	public void onClick_ShovelScoopOut(float amount){
		ShovelScoopOut(amount);
	}

	float step(float amount){
		return Mathf.Abs(amount) * degreesPerStep;
	}
}
