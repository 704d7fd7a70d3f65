// Stand-in for the UltimateJoystick asset: an on-screen joystick whose values, each in [-1, 1],
// the host's input sets. See README.
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    public float horizontalValue;
    public float verticalValue;
}
