using UnityEngine;

public class CameraOrbitEx : MonoBehaviour {
	public Transform target_Car;

    private float x;
    private float y;

    public float distance = 6f;
    private float xSpeed = 250.0f;
	private float ySpeed = 120f;
	private float yMinLimit = -30f;
	private float yMaxLimit = 85f;


    /// <summary>
    /// Orbits distance away from the target car, facing it: the mouse axes turn the yaw and the
    /// pitch, and the pitch is kept within yMinLimit and yMaxLimit.
    /// </summary>
    void LateUpdate () {
        if (target_Car) {
            x += Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime;
            y -= Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime;
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            transform.rotation = rotation;
            transform.position = rotation * new Vector3(0f, 0f, -distance) + target_Car.position;
        }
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
