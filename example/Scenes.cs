using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part of loading a scene. The scene files are not here, so when SceneManager loads a
/// scene its objects are built in code: those that the scene's scripts find by name or hold in
/// fields, with those fields set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Removing first keeps a single subscription if Install runs twice, so Build never runs twice
    /// for one load.
    /// </summary>
    public static void Install()
    {
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        // Example: a load 1.5 s in prints "loaded at 1.50 s".
        System.Console.WriteLine("Scene " + scene.name + " loaded at " + Time.time.ToString("F2") + " s");
        // Scenes with other names get no objects.
        if (scene.name == "Splash")
            Splash();
        else if (scene.name == "Landing")
            Landing();
        else if (scene.name == "LevelSelection")
            LevelSelection();
        else if (scene.name == "Level")
            Level();
    }

    /// <summary>
    /// SetParent with false keeps the new object at local zero under its parent. Objects made
    /// inactive cannot be found by GameObject.Find.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// On an active object AddComponent runs Awake at once, before the caller sets any field. Only
    /// Start and later see the fields set in this class.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    static GameObject Button(string name, Transform parent = null, bool active = true)
    {
        GameObject button = Make(name, parent, active);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        return button;
    }

    /// <summary>
    /// mySprites: child 0 and child 1 hold the two sprites that the scene's buttons swap.
    /// </summary>
    static void Sprites(string first, string second)
    {
        GameObject sprites = Make("mySprites");
        // The order of these two lines decides which sprite is child 0.
        Add<SpriteRenderer>(first, sprites.transform).sprite = new Sprite { name = first };
        Add<SpriteRenderer>(second, sprites.transform).sprite = new Sprite { name = second };
    }

    static void Loading(bool shown)
    {
        // shown sets whether the loading popup starts visible: hidden in LevelSelection, shown in
        // Level.
        Add<myLoadingToggle>("myLoading").myLoadingPopup = Make("LoadingPopup", null, shown);
    }

    static void Splash()
    {
        Add<mySplash>("mySplash");
        GameObject persistent = Make("myPersistentGO");
        persistent.AddComponent<myAds>();
        persistent.AddComponent<myIAP>();
    }

    static void Landing()
    {
        var game = Add<myGameController>("GameController");
        game.myPopup = Make("Popup", null, false);
        game.myPopup2 = Make("RatePopup", null, false);
    }

    static void LevelSelection()
    {
        Sprites("button_yellow", "button_gray");
        // Built with a RectTransform from the start. Nothing else is added to it.
        new GameObject("Content", typeof(RectTransform));
        Loading(false);
        // Buttons are named Level (1) to Level (36). Each has a child Text and a blue sprite,
        // separate from the two under mySprites.
        for (int i = 1; i <= 36; i++)
        {
            GameObject button = Make("Level (" + i + ")");
            button.AddComponent<Image>().sprite = new Sprite { name = "button_blue" };
            Add<Text>("Text", button.transform);
            button.AddComponent<myButtonController>().isLevelButton = true;
        }
        // The menu button's controller keeps isLevelButton at its default.
        Button("Menu").AddComponent<myButtonController>();
    }

    static void Level()
    {
        var game = Add<myGameController>("GameController");
        game.isLevelScene = true;
        game.gameObject.AddComponent<AudioSource>();
        // These menus and panels start inactive, so GameObject.Find cannot reach them until
        // something activates them.
        game.myEndMenu = Make("EndMenu", null, false);
        game.myComplete = Make("Complete", null, false);
        game.myGameover = Make("Gameover", null, false);
        game.myPlay = Make("Play", null, false);
        game.myPause = Make("PauseMenu", null, false);
        game.myNoAds = Make("NoAds", null, false);
        game.myNoAdsRestore = Make("NoAdsRestore", null, false);
        game.myBeatGame = Make("BeatGame", null, false);
        game.myTut2 = Tutorial("tut2");
        game.myTut10 = Tutorial("tut10");
        game.myTut13 = Tutorial("tut13");

        GameObject tractor = Make("Tractor");
        Transform t = tractor.transform;
        var car = tractor.AddComponent<CarControllerEX>();
        car.tractorRigidbody = tractor.AddComponent<Rigidbody>();
        // The Z freeze keeps the tractor in the side-view plane. Y rotation is frozen for physics
        // only. Turns set rotation directly while the body is kinematic.
        car.tractorRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        car.audioSourceCar = tractor.AddComponent<AudioSource>();
        car.minPitch = 1f;
        car.maxPitch = 2f;
        // Start copies this child's local position into centerOfMass, so here the center of mass
        // is the tractor's origin.
        car.COM = Make("COM", t).transform;
        // The wheel transform arrays pair by index with these collider arrays: Wheel_FL with
        // WheelCollider_FL, and so on.
        car.WColForward = new[] { Add<WheelCollider>("WheelCollider_FL", t), Add<WheelCollider>("WheelCollider_FR", t) };
        car.WColBack = new[] { Add<WheelCollider>("WheelCollider_RL", t), Add<WheelCollider>("WheelCollider_RR", t) };
        car.wheelsF = new[] { Make("Wheel_FL", t).transform, Make("Wheel_FR", t).transform };
        car.wheelsB = new[] { Make("Wheel_RL", t).transform, Make("Wheel_RR", t).transform };
        tractor.AddComponent<myCollision>();

        var front = tractor.AddComponent<FrontArrow>();
        front.myArm = Make("FrontArm", t).transform;
        GameObject frontBucket = Make("FrontBucket", front.myArm);
        front.myShovel = frontBucket.transform;
        // The trigger sits under the shovel, so it moves with the bucket. The controller holds its
        // GameObject.
        car.triggerFront = Add<myTriggerBucket>("TriggerArea_front", front.myShovel).gameObject;
        frontBucket.AddComponent<FrontBucket>().myTriggerArea = car.triggerFront;
        car.debrisAttachPoint_front = Make("debrisAttachPoint_front", front.myShovel);
        // Forklift and Jackhammer start inactive under their arms, leaving the shovels as the
        // active accessories. The forks attach point lives inside the forklift.
        GameObject forklift = Make("Forklift", front.myArm, false);
        car.debrisAttachPoint_forks = Make("debrisAttachPoint_forks", forklift.transform);
        Add<Collider>("UpperFork", forklift.transform);

        var rear = tractor.AddComponent<RearArrow>();
        rear.myArm1 = Make("RearArm1", t).transform;
        rear.myArm2 = Make("RearArm2", rear.myArm1).transform;
        GameObject rearBucket = Make("RearBucket", rear.myArm2);
        rear.myShovel = rearBucket.transform;
        car.triggerRear = Add<myTriggerBucket>("TriggerArea_rear", rear.myShovel).gameObject;
        rearBucket.AddComponent<RearBucket>().myTriggerArea = car.triggerRear;
        car.debrisAttachPoint_rear = Make("debrisAttachPoint_rear", rear.myShovel);
        GameObject jackhammer = Make("Jackhammer", rear.myArm2, false);

        var manager = Add<myJoystickManager>("myJoysticks");
        manager.myScriptJoystick_Left = Add<UltimateJoystick>("Joystick_Left");
        manager.myScriptJoystick_Right = Add<UltimateJoystick>("Joystick_Right");
        manager.myJoystickGO_Left = manager.myScriptJoystick_Left.gameObject;
        manager.myJoystickGO_Right = manager.myScriptJoystick_Right.gameObject;
        manager.myDrivingScript = car;
        manager.myFrontScript = front;
        manager.myRearScript = rear;
        manager.myToggleTractorControlsMenu = Make("TractorControlsMenu", null, false);
        Transform controls = manager.myToggleTractorControlsMenu.transform;
        manager.steeringControls = Button("Steering", controls, false);
        manager.steeringControls.AddComponent<myButtonController>();
        Button("FrontTractor", controls).AddComponent<myButtonController>();
        Button("RearTractor", controls).AddComponent<myButtonController>();
        manager.myViewCamerasMenu = Make("ViewCamerasMenu", null, false);
        manager.myCloseTractorControlsMenu = Make("CloseTractorControlsMenu", null, false);
        manager.myControlStyleMenu = Make("ControlStyleMenu", null, false);
        Transform style = manager.myControlStyleMenu.transform;
        Add<Text>("Radio_Left_Text", style);
        Add<Text>("Radio_Right_Text", style);
        manager.radioLeft = Make("Radio_Left", style);
        manager.radioRight = Make("Radio_Right", style);
        manager.imageTraditional = Make("Image_Traditional", style);
        manager.imageArcade = Make("Image_Arcade", style);
        // Radio defaults match the accessories: shovel radios active, jackhammer and forklift
        // radios inactive.
        manager.radioRearLeft = Make("Radio_RearShovel");
        manager.radioRearRight = Make("Radio_Jackhammer", null, false);
        manager.radioFrontLeft = Make("Radio_FrontShovel");
        manager.radioFrontRight = Make("Radio_Forklift", null, false);
        var accessories = manager.gameObject.AddComponent<myToggleAccessories>();
        manager.myToggleAccessoriesScript = accessories;
        accessories.mySprite_Jackhammer = Make("Sprite_Jackhammer", null, false);
        accessories.myAccessory_Jackhammer = jackhammer;
        accessories.myAccessory_RearShovel = rearBucket;
        accessories.mySprite_Forklift = Make("Sprite_Forklift", null, false);
        accessories.myAccessory_Forklift = forklift;
        accessories.myAccessory_FrontShovel = frontBucket;

        var cameras = Add<myCameraToggle>("Cameras");
        // Fills the public fields cam0 to cam9 by reflection. A missing field makes GetField
        // return null and SetValue throw. Index 6 is named Camera_shovel_rear. The others are
        // Camera0 to Camera9.
        for (int i = 0; i < 10; i++)
            typeof(myCameraToggle).GetField("cam" + i).SetValue(cameras, Add<Camera>(i == 6 ? "Camera_shovel_rear" : "Camera" + i, cameras.transform));
        cameras.myArm = rear.myArm1;
        cameras.myJoystickManagerScript = manager;
        cameras.CarControllerEXScript = car;
        manager.myCameraToggleScript = cameras;
        var glass = cameras.gameObject.AddComponent<myTransparencyManager>();
        cameras.myTransparencyManagerScript = glass;
        // The two materials are carried by inactive renderers.
        glass.myOpaqueMaterial = Add<MeshRenderer>("OpaqueMaterial", null, false);
        glass.myOpaqueMaterial.material = new Material { name = "opaque" };
        glass.myTransparentMaterial = Add<MeshRenderer>("TransparentMaterial", null, false);
        glass.myTransparentMaterial.material = new Material { name = "transparent" };
        // Five tractor parts get renderers for the transparency manager: front arm, front bucket,
        // both rear arms and rear bucket.
        glass.myTractorPart1 = front.myArm.gameObject.AddComponent<MeshRenderer>();
        glass.myTractorPart2 = frontBucket.AddComponent<MeshRenderer>();
        glass.myTractorPart3 = rear.myArm1.gameObject.AddComponent<MeshRenderer>();
        glass.myTractorPart4 = rear.myArm2.gameObject.AddComponent<MeshRenderer>();
        glass.myTractorPart5 = rearBucket.AddComponent<MeshRenderer>();

        Sprites("sound_on", "sound_off");
        Button("Sound");
        Loading(true);
        Add<myTriggerTruck>("TriggerArea_truck");
    }

    /// <summary>
    /// A tutorial: three arrows, each blinking its child.
    /// </summary>
    static GameObject Tutorial(string name)
    {
        // Tutorials start inactive. Arrow names follow the tutorial's name: tut2 gives tut2_arrow1
        // with the child tut2_arrow1_image.
        GameObject tutorial = Make(name, null, false);
        var tut = tutorial.AddComponent<myTut>();
        GameObject Arrow(int n)
        {
            GameObject arrow = Make(name + "_arrow" + n, tutorial.transform);
            arrow.AddComponent<myBlinker>().myGO = Make(name + "_arrow" + n + "_image", arrow.transform);
            return arrow;
        }
        tut.myArrow1 = Arrow(1);
        tut.myArrow2 = Arrow(2);
        tut.myArrow3 = Arrow(3);
        return tutorial;
    }
}
