/*
 * Builds single game pieces from bare GameObjects, inside a level only where a test calls
 * PlayLevel, and drives them with the trigger and collision messages the engine would send. Time
 * then advances with Engine.Frame or Engine.Run, and the tests check positions, body states,
 * active objects and material values. The pieces covered are the elevator with its button and
 * sensors, crates with the forklift, the dynamite fuse with the cannon, concrete with the pit, the
 * two spinners, the water shader, the resizer and the orbit camera. Piece from GameTest gives a
 * collider under a named parent that has a body; Named gives a bare collider.
 */
using UnityEngine;
using Xunit;

public class PiecesTests : GameTest
{
    /// <summary>
    /// A collider on a fresh object of the given name, with no parent and no body.
    /// </summary>
    static Collider Named(string name) => new GameObject(name).AddComponent<Collider>();

    [Fact]
    public void Elevator_RunsWhileABoulderHoldsItsButton_StopsWhenItLeaves_SensorsPauseAndReverse()
    {
        var platform = new GameObject("elevator_platform_blue");
        platform.AddComponent<myElevator>();
        Collider platformCollider = platform.AddComponent<Collider>();
        var button = new GameObject("elevator_button_blue_A");
        button.AddComponent<myElevatorButton>();
        Collider boulder = Piece("boulder");
        bool held = true;
        // Each physics step re-sends OnTriggerStay while held is true, as a boulder resting on the
        // button would; clearing held stands for the boulder rolling off.
        Engine.physics += () => { if (held) button.SendMessage("OnTriggerStay", boulder); };
        // One frame first lets the components start before the boulder arrives.
        Engine.Frame();
        button.SendMessage("OnTriggerEnter", boulder);
        Engine.Run(0.5f);
        // Half a second after the boulder enters, the platform has climbed to between 0.4 and 0.6,
        // about one unit per second.
        float y = platform.transform.position.y;
        Assert.InRange(y, 0.4f, 0.6f);
        // After the boulder leaves the platform may still move for a while, but after 2.1 seconds
        // it must hold still for the next second.
        held = false;
        Engine.Run(2.1f);
        y = platform.transform.position.y;
        Engine.Run(1f);
        Assert.Equal(y, platform.transform.position.y);

        // With the boulder back, a concrete stop sensor touched by the platform pauses it;
        // unpauseElevator lets it climb more than 0.4 in half a second again.
        held = true;
        var stopper = new GameObject("sensor_stop").AddComponent<myElevatorSensor>();
        stopper.isConcreteSensor = true;
        stopper.gameObject.SendMessage("OnTriggerEnter", platformCollider);
        Engine.Run(0.5f);
        Assert.Equal(y, platform.transform.position.y);
        stopper.unpauseElevator();
        Engine.Run(0.5f);
        Assert.True(platform.transform.position.y > y + 0.4f);

        // A sensor without the concrete flag also pauses the platform, but after unpausing it
        // moves down by more than 0.4, so it reversed direction.
        y = platform.transform.position.y;
        var reverser = new GameObject("sensor_turn").AddComponent<myElevatorSensor>();
        reverser.gameObject.SendMessage("OnTriggerEnter", platformCollider);
        Engine.Run(0.5f);
        Assert.Equal(y, platform.transform.position.y);
        reverser.unpauseElevator();
        Engine.Run(0.5f);
        Assert.True(platform.transform.position.y < y - 0.4f);
    }

    [Fact]
    public void Crate_ForksGrabAndCarryIt_ReleaseFreezesIt_ElevatorTurnsBack_TractorMakesItKinematic()
    {
        // With the forks on, a crate touched by UpperFork is reparented to the forks' attach point
        // and loses its body, so it follows the Tractor: moving the Tractor from x -4 to -2 puts
        // the crate at x 2.
        PlayLevel(1);
        Click("myJoysticks", "onClick_Toggle_Forklift");
        var crate = new GameObject("crate");
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<myCrate>();
        Engine.Frame();
        crate.SendMessage("OnTriggerEnter", Get<Collider>("UpperFork"));
        Assert.Same(Get("debrisAttachPoint_forks").transform, crate.transform.parent);
        Assert.Null(crate.GetComponent<Rigidbody>());
        Get("Tractor").transform.position = new Vector3(-2, 1, 0);
        Assert.Equal(2f, crate.transform.position.x, 4);
        // After 1.1 seconds, touching a Ground_O clone drops the crate: its parent is cleared, its
        // world x of 2 is kept, and it gets a new body that is frozen and kinematic.
        Engine.Run(1.1f);
        crate.SendMessage("OnTriggerEnter", Named("Ground_O(Clone)"));
        Assert.Null(crate.transform.parent);
        Assert.Equal(2f, crate.transform.position.x, 4);
        var body = crate.GetComponent<Rigidbody>();
        Assert.Equal((RigidbodyConstraints.FreezeAll, true), (body.constraints, body.isKinematic));

        // A yellow elevator started with activateElevator moves down; after the crate collides
        // with it, a second activation sends it above 0 within 0.4 seconds.
        var elevator = new GameObject("elevator_platform_yellow").AddComponent<myElevator>();
        Engine.Frame();
        elevator.activateElevator();
        Engine.Run(0.2f);
        Assert.True(elevator.transform.position.y < 0);
        crate.SendMessage("OnCollisionEnter", new Collision(elevator.gameObject));
        elevator.activateElevator();
        Engine.Run(0.4f);
        Assert.True(elevator.transform.position.y > 0);

        // A loose crate hit by the Tractor becomes kinematic, and when the Tractor leaves it is
        // frozen as well.
        var loose = new GameObject("crate").AddComponent<Rigidbody>();
        loose.gameObject.AddComponent<myCrate>();
        Engine.Frame();
        loose.gameObject.SendMessage("OnCollisionEnter", new Collision(Get("Tractor")));
        Assert.True(loose.isKinematic);
        loose.gameObject.SendMessage("OnCollisionExit", new Collision(Get("Tractor")));
        Assert.Equal((RigidbodyConstraints.FreezeAll, true), (loose.constraints, loose.isKinematic));
        // A loose crate touching a Ground_O piece leaves that ground collider under its parent and
        // gives it no body of its own.
        Collider ground = Piece("Ground_O(Clone)");
        loose.gameObject.SendMessage("OnTriggerEnter", ground);
        Assert.NotNull(ground.transform.parent);
        Assert.Null(ground.GetComponent<Rigidbody>());
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Dynamite_ExplodesAboutASecondAfterTheBoulderLightsIt_CannonShootsTheGold_StickComesBack()
    {
        // Every reference the dynamite script uses is set by hand, including a material on the
        // fuse so its texture offset can be read at the end.
        var dynamite = new GameObject("Exploding_Dynamite_ShortFuse").AddComponent<Exploding_Dynamite_ShortFuse>();
        dynamite.FuseCentre = new GameObject("FuseCentre");
        dynamite.ExplodeImage = new GameObject("ExplodeImage");
        dynamite.Bomb = new GameObject("Bomb");
        dynamite.FuseObject = new GameObject("Fuse");
        dynamite.FuseObject.AddComponent<MeshRenderer>().material = new Material();
        dynamite.BurningFuseAudio = dynamite.gameObject.AddComponent<AudioSource>();
        dynamite.ExplodeAudio = new GameObject("Boom").AddComponent<AudioSource>();
        // The cannon sits at (5, 1, 0) turned 90 degrees about z with power 500; the asserted
        // force of (-500, 0) equals 500 times the cannon's up axis after that turn, which is (-1,
        // 0, 0).
        var cannon = new GameObject("cannon").AddComponent<myCannon>();
        cannon.myLaunchPowerMultiplier = 500;
        cannon.transform.localPosition = new Vector3(5, 1, 0);
        cannon.transform.localEulerAngles = new Vector3(0, 0, 90);
        dynamite.myCannonScript = cannon;
        var gold = new GameObject("Gold(Clone)").AddComponent<Rigidbody>();
        var button = new GameObject("cannon_button").AddComponent<myCannonButton>();
        Engine.Frame();
        Assert.False(dynamite.ExplodeImage.activeSelf);
        // The first boulder on the button lights the fuse and its sound; a second boulder half a
        // second later must not restart it, since the explosion still comes between 0.9 and 1.1
        // seconds after the first.
        button.gameObject.SendMessage("OnTriggerEnter", Piece("boulder"));
        Assert.True(dynamite.FuseCentre.activeSelf && dynamite.BurningFuseAudio.isPlaying);
        Engine.Run(0.5f);
        button.gameObject.SendMessage("OnTriggerEnter", Piece("boulder"));
        Engine.Run(0.4f);
        Assert.True(dynamite.Bomb.activeSelf);
        Assert.Equal(0f, gold.addedForce.magnitude);
        // At the blast the bomb and fuse hide, the blast image and sound start, and the gold is
        // moved to the cannon's position and pushed.
        Engine.Run(0.2f);
        Assert.False(dynamite.Bomb.activeSelf || dynamite.FuseCentre.activeSelf);
        Assert.True(dynamite.ExplodeImage.activeSelf && dynamite.ExplodeAudio.isPlaying);
        Assert.Equal(-500f, gold.addedForce.x, 2);
        Assert.Equal(0f, gold.addedForce.y, 2);
        Assert.Equal(new Vector3(5, 1, 0), gold.transform.localPosition);
        // The blast image goes within 0.3 seconds more; by 3.1 seconds the stick is back, its fuse
        // sound stopped and the fuse texture offset reset to 0.
        Engine.Run(0.3f);
        Assert.False(dynamite.ExplodeImage.activeSelf);
        Engine.Run(1.7f);
        Assert.True(dynamite.Bomb.activeSelf);
        Assert.False(dynamite.BurningFuseAudio.isPlaying);
        Assert.Equal(0f, dynamite.FuseObject.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);
    }

    [Fact]
    public void Concrete_TractorUnfreezesIt_WheelsFreezeIt_PitFreesWhatFallsIn()
    {
        var block = new GameObject("concrete");
        var body = block.AddComponent<Rigidbody>();
        body.isKinematic = true;
        block.AddComponent<myConcrete>();
        // A rock does not free kinematic concrete, the Tractor does, and touching a collider named
        // Wheels makes it kinematic again.
        block.SendMessage("OnCollisionEnter", new Collision(new GameObject("rock")));
        Assert.True(body.isKinematic);
        block.SendMessage("OnCollisionEnter", new Collision(new GameObject("Tractor")));
        Assert.False(body.isKinematic);
        block.SendMessage("OnTriggerEnter", Named("Wheels"));
        Assert.True(body.isKinematic);

        // The pit frees the body on the parent of a collider named rock_outer, while a collider
        // named inner leaves the rock frozen.
        var pit = new GameObject("pit").AddComponent<myTriggerPit>();
        Collider outer = Named("rock_outer");
        outer.transform.SetParent(Piece("rock").transform.parent);
        var rock = outer.transform.parent.gameObject.GetComponent<Rigidbody>();
        rock.constraints = RigidbodyConstraints.FreezeAll;
        pit.gameObject.SendMessage("OnTriggerEnter", Named("inner"));
        Assert.Equal(RigidbodyConstraints.FreezeAll, rock.constraints);
        pit.gameObject.SendMessage("OnTriggerEnter", outer);
        Assert.Equal(RigidbodyConstraints.None, rock.constraints);
    }

    [Fact]
    public void Spinners_TurnADegreeOfTargetPerPhysicsStep()
    {
        // After 0.04 seconds the showcase has turned 1.6 to 1.9 degrees about y and the belt the
        // same amount the other way, read as 360 minus that angle.
        var belt = new GameObject("belt").AddComponent<myConveyorBelt>();
        var showcase = new GameObject("showcase").AddComponent<myShowcase>();
        Engine.Run(0.04f);
        float turned = showcase.transform.localEulerAngles.y;
        Assert.InRange(turned, 1.6f, 1.9f);
        Assert.Equal(360f - turned, belt.transform.localEulerAngles.y, 3);
        // About a second later the showcase has turned between 30 and 50 degrees.
        Engine.Run(1f);
        Assert.InRange(showcase.transform.localEulerAngles.y, 30f, 50f);
    }

    [Fact]
    public void Water_WaveOffsetFollowsSpeedAndScale_WrappedIntoZeroToOne()
    {
        var water = new GameObject("water");
        water.AddComponent<UnityStandardAssets.Water.WaterBasic>();
        var material = water.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        // After 20 seconds with these speeds and a scale of 0.1, the test expects 0.9 on x, y and
        // z and 0 on w, so even the negative z speed ends inside 0 to 1.
        material.SetVector("WaveSpeed", new Vector4(19, 9, -1, 0));
        material.SetFloat("_WaveScale", 0.1f);
        Engine.Run(20f);
        Vector4 offset = material.GetVector("_WaveOffset");
        Assert.Equal(0.9f, offset.x, 3);
        Assert.Equal(0.9f, offset.y, 3);
        Assert.Equal(0.9f, offset.z, 3);
        Assert.Equal(0f, offset.w, 3);
    }

    [Fact]
    public void Resizer_FollowsTheScreenHeight()
    {
        // Each panel starts 100 by 50 at local x 10, with the resizer flags set before its first
        // frame runs.
        RectTransform Panel(bool grid = false, bool spread = false, bool left = false)
        {
            var panel = new GameObject("panel", typeof(RectTransform));
            var rect = (RectTransform)panel.transform;
            rect.sizeDelta = new Vector2(100, 50);
            rect.localPosition = new Vector3(10, 20, 0);
            var resizer = panel.AddComponent<myResizer>();
            (resizer.isGrid, resizer.shouldSpread, resizer.shiftLeft) = (grid, spread, left);
            return rect;
        }
        // Below a screen height of 640 the panel shrinks, 540 giving 50 by 25; at 640 and at 700
        // it keeps 100 by 50.
        Screen.height = 540;
        RectTransform small = Panel();
        Engine.Frame();
        Assert.Equal((50f, 25f), (small.sizeDelta.x, small.sizeDelta.y));
        Screen.height = 640;
        RectTransform same = Panel();
        Engine.Frame();
        Assert.Equal((100f, 50f), (same.sizeDelta.x, same.sizeDelta.y));
        Screen.height = 700;
        RectTransform between = Panel();
        Engine.Frame();
        Assert.Equal((100f, 50f), (between.sizeDelta.x, between.sizeDelta.y));
        (Screen.width, Screen.height) = (1920, 1080);
        RectTransform large = Panel(spread: true), grid = Panel(grid: true), shifted = Panel(left: true);
        Engine.Frame();
        Assert.Equal((200f, 100f, 20f), (large.sizeDelta.x, large.sizeDelta.y, large.localPosition.x));
        Assert.Equal(1920f, grid.sizeDelta.x);
        Assert.Equal(711.1f, grid.sizeDelta.y, 1);
        Assert.Equal(-480f, shifted.localPosition.x);
    }

    [Fact]
    public void OrbitCamera_TurnsAroundItsCarWithTheMouse_PitchKeptWithinItsLimits()
    {
        var car = new GameObject("car");
        car.transform.position = new Vector3(1, 2, 3);
        var orbit = new GameObject("orbit").AddComponent<CameraOrbitEx>();
        orbit.target_Car = car.transform;
        // One frame of mouse input (1, -0.5) turns the camera to pitch 1.2 and yaw 5 degrees,
        // keeps it 6 units from the car and aims it there: a point 6 units ahead lands on the car.
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", -0.5f);
        Engine.Frame();
        Vector3 euler = orbit.transform.eulerAngles;
        Assert.Equal((1.2f, 5f), (euler.x, euler.y), new ToleranceComparer());
        Assert.Equal(6f, (orbit.transform.position - car.transform.position).magnitude, 3);
        Vector3 ahead = orbit.transform.position + orbit.transform.rotation * Vector3.forward * 6;
        Assert.Equal(0f, (ahead - car.transform.position).magnitude, 3);
        // Large mouse moves clamp the pitch, down to 85 and up to 330, which is -30 written as an
        // Euler angle.
        Input.SetAxis("Mouse Y", -100);
        Engine.Frame();
        Assert.Equal(85f, orbit.transform.eulerAngles.x, 2);
        Input.SetAxis("Mouse Y", 100);
        Engine.Frame();
        Assert.Equal(330f, orbit.transform.eulerAngles.x, 2);
    }

    /// <summary>
    /// Compares float pairs within 0.001; GetHashCode returns a constant so pairs equal within that
    /// tolerance never hash apart.
    /// </summary>
    class ToleranceComparer : System.Collections.Generic.IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 1e-3 && System.Math.Abs(a.Item2 - b.Item2) < 1e-3;

        public int GetHashCode((float, float) a) => 0;
    }
}
