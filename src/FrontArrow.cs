using UnityEngine;

/// <summary>
/// The front loader. Each call turns the arm or the shovel joint one step about its z axis, kept
/// within the limits set in the scene.
/// </summary>
public class FrontArrow : MonoBehaviour {
	public Transform myArm;
	public Transform myShovel;
	public float degreesPerStep = 1f;
	public float armMin = -20f;
	public float armMax = 45f;
	public float shovelMin = -60f;
	public float shovelMax = 60f;

	float armAngle;
	float shovelAngle;

	public void onClick_ArmUp(){
		armAngle = turnJoint(myArm, armAngle + degreesPerStep, armMin, armMax);
	}

	public void onClick_ArmDown(){
		armAngle = turnJoint(myArm, armAngle - degreesPerStep, armMin, armMax);
	}

	public void onClick_ShovelUp(){
		shovelAngle = turnJoint(myShovel, shovelAngle + degreesPerStep, shovelMin, shovelMax);
	}

	public void onClick_ShovelDown(){
		shovelAngle = turnJoint(myShovel, shovelAngle - degreesPerStep, shovelMin, shovelMax);
	}

	/// <summary>
	/// Sets the joint's z angle, clamped to [min, max], and returns it; RearArrow turns its joints
	/// with it too.
	/// </summary>
	public static float turnJoint(Transform joint, float angle, float min, float max){
		angle = Mathf.Clamp(angle, min, max);
		joint.localEulerAngles = new Vector3(joint.localEulerAngles.x, joint.localEulerAngles.y, angle);
		return angle;
	}
}
