using UnityEngine;

public class CameraOrbitEx : MonoBehaviour {
	public Transform target_Car;

    private float x;
    private float y;

    public float distance = 6f;
    private float xSpeed = 250.0f;
	private float ySpeed = 120f;
	private float yMinLi = -30f;
	private float yMaxLi = 85f;


    void LateUpdate () {
    }

    /// <summary>
    /// Wraps by 360 at most once, then clamps. Example: -400 becomes -40, and with min -30 it
    /// returns -30.
    /// </summary>
    static float ClampAngle(float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}
}
