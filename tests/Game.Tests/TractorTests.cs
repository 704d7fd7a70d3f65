/*
 * Exercises the tractor level through its joysticks and buttons: drive torque and braking,
 * steering, the front and rear arms in both control styles, the flip turn, and level completion
 * once gold reaches the truck. Z reads a joint's local z rotation folded into -180..180, and Stick
 * writes the raw values of a named joystick. Trigger and collision messages are sent by hand with
 * SendMessage, some from handlers added to Engine.physics, and time moves through Engine.Run and
 * Engine.Frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TractorTests : GameTest
{
    static float Z(string joint)
    {
        float z = Get(joint).transform.localEulerAngles.z;
        // Example: 350 comes back as -10 and 45 stays 45, which lets the rear-arm limits of -30
        // and -90 be compared directly.
        return z > 180 ? z - 360 : z;
    }

    static void Stick(string side, float h, float v)
    {
        var stick = Get<UltimateJoystick>("Joystick_" + side);
        stick.horizontalValue = h;
        stick.verticalValue = v;
    }

    [Fact]
    public void Driving_DrivesBeyondTheDeadZone_KeepsTheLastDriveInIt_BrakesAtZero()
    {
        PlayLevel(1);
        var car = Get<CarControllerEX>("Tractor");
        WheelCollider[] wheels = car.WColForward.Concat(car.WColBack).ToArray();
        Stick("Left", 1, 0);
        Engine.Run(1f);
        Assert.All(wheels, w => Assert.Equal((25f, 0f), (w.motorTorque, w.brakeTorque)));
        Assert.InRange(car.audioSourceCar.pitch, 1.5f, 2f);
        Assert.Equal(-0.1f, Get("Wheel_FL").transform.localPosition.y, 4);
        // 0.4 lies inside the dead zone, so the torque of the last full drive, 25, must be kept
        // rather than reset.
        Stick("Left", 0.4f, 0);
        Engine.Frame();
        Assert.All(wheels, w => Assert.Equal(25f, w.motorTorque));
        // A centred stick drops the motor torque to 0, applies a 111111 brake and lowers the
        // engine pitch from the 1.5–2 band to 1–1.5.
        Stick("Left", 0, 0);
        Engine.Run(1f);
        Assert.All(wheels, w => Assert.Equal((0f, 111111f), (w.motorTorque, w.brakeTorque)));
        Assert.InRange(car.audioSourceCar.pitch, 1f, 1.5f);
    }

    [Fact]
    public void Steering_RightStickSteersTheFrontWheelsNotTheArms_ReversingWhileRollingDrags()
    {
        PlayLevel(1);
        var car = Get<CarControllerEX>("Tractor");
        // With steering toggled on, horizontal 0.5 turns only the front wheels, to 15 degrees; the
        // back wheels and FrontArm stay at 0 even with vertical at 1.
        Click("myJoysticks", "onClick_ToggleSteering");
        Stick("Right", 0.5f, 1);
        Engine.Frame();
        Assert.Equal(15f, car.WColForward[0].steerAngle);
        Assert.Equal(0f, car.WColBack[0].steerAngle);
        Assert.Equal(0f, Z("FrontArm"));
        // A front wheel turning at 30 rpm while the stick asks for reverse sets drag to 1; driving
        // forward again returns it to 0.
        car.WColForward[1].rpm = 30;
        Stick("Left", -1, 0);
        Engine.Frame();
        Assert.Equal(1f, car.tractorRigidbody.drag);
        Stick("Left", 1, 0);
        Engine.Frame();
        Assert.Equal(0f, car.tractorRigidbody.drag);
    }

    [Fact]
    public void FrontMode_RightStickWorksTheArmAndShovel_InBothStyles_UpToTheLimit()
    {
        // With operateFrontArrow set, the right stick works the front from the start: 0.2 s of
        // full vertical lifts FrontArm to 10, then horizontal -1 takes FrontBucket to 10 while the
        // arm holds.
        PlayerPrefs.SetInt("operateFrontArrow", 1);
        PlayLevel(1);
        Stick("Right", 0, 1);
        Engine.Run(0.2f);
        Assert.Equal(10f, Z("FrontArm"), 2);
        Stick("Right", -1, 0.5f);
        Engine.Run(0.2f);
        Assert.Equal((10f, 10f), (Z("FrontArm"), Z("FrontBucket")));
        Stick("Left", 0, 1);
        // The three clicks open the menu, open its style list and pick the traditional style;
        // there 0.1 s gives 5 degrees, and 2 s of -1 stops at the 45-degree limit.
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Click("myJoysticks", "onClick_StyleShowMenu");
        Click("myJoysticks", "onClick_StyleTraditional");
        Stick("Right", 0, 1);
        Engine.Run(0.1f);
        Assert.Equal(5f, Z("FrontArm"), 2);
        Stick("Right", 0, -1);
        Engine.Run(2f);
        Assert.Equal(45f, Z("FrontArm"), 2);
        Assert.Equal(0f, Z("RearArm2"));
    }

    [Fact]
    public void RearMode_SticksWorkTheArmsAndScoop_AsEachStyleMapsThem()
    {
        PlayLevel(1);
        Click("myJoysticks", "onClick_ToggleRear");
        Stick("Right", 0, 1);
        Stick("Left", 0, 1);
        Engine.Run(0.1f);
        // Default rear style: right vertical drives RearArm1 and left vertical RearBucket, 5
        // degrees each in 0.1 s, while FrontArm stays at 0.
        Assert.Equal((5f, 5f, 0f), (Z("RearArm1"), Z("RearBucket"), Z("FrontArm")));
        Stick("Right", -1, 0);
        Stick("Left", 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(5f, Z("RearArm2"), 2);
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Click("myJoysticks", "onClick_StyleShowMenu");
        Click("myJoysticks", "onClick_StyleTraditional");
        Stick("Right", 1, 0);
        Stick("Left", 0, 1);
        Engine.Run(0.1f);
        // Traditional style remaps: right horizontal +1 brings RearBucket back from 5 to 0 and
        // left vertical +1 takes RearArm2 from 5 to 10; held 2 s, the arms stop at -30 and -90.
        Assert.Equal((0f, 10f), (Z("RearBucket"), Z("RearArm2")));
        Stick("Right", 0, 1);
        Stick("Left", 0, -1);
        Engine.Run(2f);
        Assert.Equal((-30f, -90f), (Z("RearArm1"), Z("RearArm2")));
    }

    [Fact]
    public void Flip_WeldsTheBucketDebris_TurnsWithJoysticksHidden_ThenReleasesIt()
    {
        PlayLevel(1);
        Collider gold = Piece("Gold", "Debris");
        GameObject debris = gold.transform.parent.gameObject;
        // GameObject.Find returns only active objects, and the front trigger area is switched off
        // later, so the null-conditional call stops the handler from throwing.
        Engine.physics += () => GameObject.Find("TriggerArea_front")?.SendMessage("OnTriggerStay", gold);
        Click("Tractor", "onClicked_Flip");
        Engine.Frame();
        // The weld renames the debris parent to end with "front" plus its transform's instance id
        // and joins it by FixedJoint to debrisAttachPoint_front.
        Assert.EndsWith("front" + debris.transform.GetInstanceID(), debris.name);
        Assert.Same(Get<Rigidbody>("debrisAttachPoint_front"), debris.GetComponent<FixedJoint>().connectedBody);
        Assert.False(Get("Joystick_Left").activeSelf);
        Assert.True(Get<Rigidbody>("Tractor").isKinematic);
        // After 2 s the heading is mid-turn, between 100 and 269; by 10 s it reaches 270, the
        // joystick returns, the joint is gone, only Z position stays frozen and the front trigger
        // is off.
        Engine.Run(2f);
        Assert.InRange(Get("Tractor").transform.eulerAngles.y, 100f, 269f);
        Engine.Run(8f);
        Assert.Equal(270f, Get("Tractor").transform.eulerAngles.y, 2);
        Assert.True(Get("Joystick_Left").activeSelf);
        Assert.Null(debris.GetComponent<FixedJoint>());
        Assert.Equal(RigidbodyConstraints.FreezePositionZ, debris.GetComponent<Rigidbody>().constraints);
        Assert.False(Get("TriggerArea_front").activeSelf);
        Click("Tractor", "onClicked_Flip");
        Engine.Run(10f);
        Assert.Equal(90f, Get("Tractor").transform.eulerAngles.y, 2);
    }

    [Fact]
    public void Flip_TouchingAnObstacleUndoesTheTurn_AndTheTractorIsStraightenedEveryTwoSeconds()
    {
        PlayLevel(1);
        var car = Get<CarControllerEX>("Tractor");
        Click("Tractor", "onClicked_Flip");
        Engine.Run(2f);
        Assert.InRange(car.transform.eulerAngles.y, 100f, 269f);
        // A collision during the turn undoes it back to 90 and clears both touchingObstacle and
        // flipInProgress.
        Get("Tractor").SendMessage("OnCollisionStay", new Collision(new GameObject("rock")));
        Engine.Run(10f);
        Assert.Equal(90f, car.transform.eulerAngles.y, 2);
        Assert.False(car.touchingObstacle);
        Assert.False(car.flipInProgress);
        Assert.True(Get("Joystick_Left").activeSelf);
        // Knocking the tractor to 80 degrees and 0.5 off in local z checks the periodic
        // straightening: within 2 s it is back at 90 with z at 0.
        car.transform.eulerAngles = new Vector3(0, 80, 0);
        car.transform.localPosition = new Vector3(1, 1, 0.5f);
        Engine.Run(2f);
        Assert.Equal(90f, car.transform.eulerAngles.y, 2);
        Assert.Equal(new Vector3(1, 1, 0), car.transform.localPosition);
    }

    [Fact]
    public void Truck_GoldEntering_ScansTheBucketsTwoSecondsLater_AndCompletesWhenNoneHoldGold()
    {
        PlayLevel(1);
        Collider gold = Piece("Gold(Clone)", "Debris");
        bool inBucket = true;
        // inBucket decides whether the gold keeps reporting to the rear trigger, so the bucket can
        // be emptied partway through.
        Engine.physics += () => { if (inBucket) GameObject.Find("TriggerArea_rear")?.SendMessage("OnTriggerStay", gold); };
        Get("TriggerArea_truck").SendMessage("OnTriggerEnter", gold);
        // Measured from the first entry: the second comes at 1 s, checks follow at 1.9, 2.2, 3.4
        // and 4.4 s, and EndMenu appears only at the last, after the bucket was emptied at 2.2 s.
        Engine.Run(1f);
        Get("TriggerArea_truck").SendMessage("OnTriggerEnter", gold);
        Engine.Run(0.9f);
        Assert.False(Get("TriggerArea_rear").activeSelf);
        Engine.Run(0.3f);
        Assert.False(Get("EndMenu").activeSelf);
        Assert.False(Get("TriggerArea_rear").activeSelf);
        inBucket = false;
        Engine.Run(1.2f);
        Assert.False(Get("EndMenu").activeSelf);
        Engine.Run(1f);
        Assert.True(Get("EndMenu").activeSelf);
        Assert.True(Get("Complete").activeSelf);
    }

    [Fact]
    public void Truck_WithNeitherBucketSelected_CompletesWithoutAScan()
    {
        PlayLevel(1);
        // Toggling to forklift and jackhammer leaves no bucket selected, so gold entering the
        // truck alone completes the level within 2.02 s.
        Click("myJoysticks", "onClick_Toggle_Forklift");
        Click("myJoysticks", "onClick_Toggle_Jackhammer");
        Get("TriggerArea_truck").SendMessage("OnTriggerEnter", Piece("Gold(Clone)"));
        Engine.Run(2.02f);
        Assert.True(Get("EndMenu").activeSelf);
        Assert.DoesNotContain("Exception", Output);
    }
}
