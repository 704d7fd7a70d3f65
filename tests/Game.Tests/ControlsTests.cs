/*
 * Tests for the level's control, style, accessory, tutorial and camera menus, run through
 * GameTest. Most tests call PlayLevel, then call Click with an object name and a method name, and
 * check which objects are active, which PlayerPrefs ints were written and which colours the Image
 * and Text parts show. Some tests seed PlayerPrefs first, to check that the level reads saved
 * values when it starts or when a menu is enabled. Engine.Frame and Engine.Run advance the game
 * between steps, so that per-frame and timed behaviour can take effect before the assertions. The
 * last test needs no level: it builds a bare object.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlsTests : GameTest
{
    /// <summary>
    /// In these tests a white button marks the chosen mode and gray marks the others, as every
    /// asserted colour tuple shows.
    /// </summary>
    static Color ButtonColor(string name) => Get<Image>(name).color;

    [Fact]
    public void ControlMenus_OpenAndClose_ModesAreSavedAndColourTheirButtons()
    {
        PlayLevel(1);
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Assert.True(Get("TractorControlsMenu").activeSelf);
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Assert.False(Get("TractorControlsMenu").activeSelf);
        Click("myJoysticks", "onClick_ToggleShowMenu");
        // Choosing a mode also closes the menu. After ToggleFront the menu is inactive,
        // operateFrontArrow is 1 and operateSteering is 0.
        Click("myJoysticks", "onClick_ToggleFront");
        Assert.False(Get("TractorControlsMenu").activeSelf);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("operateFrontArrow"), PlayerPrefs.GetInt("operateSteering")));
        Assert.Equal((Color.white, Color.gray, Color.gray), (ButtonColor("FrontTractor"), ButtonColor("RearTractor"), ButtonColor("Steering")));
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Click("myJoysticks", "onClick_ToggleRear");
        // Rear has no key of its own. It is stored as operateFrontArrow 0, and the later test
        // shows it also needs operateSteering to be 0.
        Assert.Equal(0, PlayerPrefs.GetInt("operateFrontArrow"));
        Assert.Equal((Color.gray, Color.white), (ButtonColor("FrontTractor"), ButtonColor("RearTractor")));
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Click("myJoysticks", "onClick_ToggleSteering");
        Assert.Equal(1, PlayerPrefs.GetInt("operateSteering"));
        Assert.Equal((Color.gray, Color.gray, Color.white), (ButtonColor("FrontTractor"), ButtonColor("RearTractor"), ButtonColor("Steering")));
        Click("myJoysticks", "onClick_ToggleViewMenu");
        Assert.True(Get("ViewCamerasMenu").activeSelf);
        // The extra argument selects the camera. Choosing camera 3 closes the view menu and
        // activates Camera3.
        Click("myJoysticks", "onClick_Camera", 3);
        Assert.False(Get("ViewCamerasMenu").activeSelf);
        Assert.True(Get("Camera3").activeSelf);
    }

    [Fact]
    public void StyleMenu_FollowsTheSavedStyle_AndTheRadiosSwitchIt()
    {
        // Seeding the style before the level starts checks that the style menu opens showing the
        // saved traditional style: the left radio text is white and the right is gray.
        PlayerPrefs.SetInt("controlStyleTraditional", 1);
        PlayLevel(1);
        Click("myJoysticks", "onClick_StyleShowMenu");
        Assert.True(Get("CloseTractorControlsMenu").activeSelf);
        Assert.Equal((Color.white, Color.gray), (Get<Text>("Radio_Left_Text").color, Get<Text>("Radio_Right_Text").color));
        Assert.True(Get("Radio_Left").activeSelf && Get("Image_Traditional").activeSelf);
        Click("myJoysticks", "onClick_StyleArcade");
        Assert.Equal(0, PlayerPrefs.GetInt("controlStyleTraditional"));
        Assert.Equal((Color.gray, Color.white), (Get<Text>("Radio_Left_Text").color, Get<Text>("Radio_Right_Text").color));
        Assert.True(Get("Radio_Right").activeSelf && Get("Image_Arcade").activeSelf);
        Assert.False(Get("Radio_Left").activeSelf || Get("Image_Traditional").activeSelf);
        Click("myJoysticks", "onClick_StyleShowMenu");
        // A second StyleShowMenu closes the style menu together with its close button.
        Assert.False(Get("ControlStyleMenu").activeSelf || Get("CloseTractorControlsMenu").activeSelf);
    }

    [Fact]
    public void Accessories_SwapAndAreSaved()
    {
        PlayLevel(1);
        Click("myJoysticks", "onClick_Toggle_Forklift");
        Click("myJoysticks", "onClick_Toggle_Jackhammer");
        // Both accessories are saved as 1, and together they hide both buckets and both shovel
        // radios.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("forkliftSet"), PlayerPrefs.GetInt("jackhammerSet")));
        foreach (string shown in new[] { "Forklift", "Sprite_Forklift", "Radio_Forklift", "Jackhammer", "Sprite_Jackhammer", "Radio_Jackhammer" })
            Assert.True(Get(shown).activeSelf, shown);
        foreach (string hidden in new[] { "FrontBucket", "Radio_FrontShovel", "RearBucket", "Radio_RearShovel" })
            Assert.False(Get(hidden).activeSelf, hidden);
        Click("myJoysticks", "onClick_Toggle_FrontShovel");
        Click("myJoysticks", "onClick_Toggle_RearShovel");
        // Choosing the shovels again writes 0 to both keys and brings the buckets back.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("forkliftSet"), PlayerPrefs.GetInt("jackhammerSet")));
        Assert.True(Get("FrontBucket").activeSelf && Get("RearBucket").activeSelf && Get("Radio_FrontShovel").activeSelf);
        Assert.False(Get("Forklift").activeSelf || Get("Jackhammer").activeSelf || Get("Sprite_Forklift").activeSelf);
    }

    [Fact]
    public void Tutorial2_ArrowsBlinkAndAdvance_NothingPastTheThird()
    {
        PlayLevel(2);
        Assert.True(Get("tut2_arrow1").activeSelf);
        Assert.False(Get("tut2_arrow2").activeSelf);
        // Steering input alone advances the tutorial. After one frame with the left stick pushed
        // fully to one side, the second arrow and its image are shown.
        Get<UltimateJoystick>("Joystick_Left").horizontalValue = 1;
        Engine.Frame();
        Assert.True(Get("tut2_arrow2").activeSelf && Get("tut2_arrow2_image").activeSelf);
        // The arrow image blinks. It is hidden again after 1.5 seconds and shown again 0.6 seconds
        // later, 2.1 seconds in total.
        Engine.Run(1.5f);
        Assert.False(Get("tut2_arrow2_image").activeSelf);
        Engine.Run(0.6f);
        Assert.True(Get("tut2_arrow2_image").activeSelf);
        // Opening the controls menu moves the tutorial from arrow two to arrow three, and choosing
        // rear hides arrow three.
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Assert.False(Get("tut2_arrow2").activeSelf);
        Assert.True(Get("tut2_arrow3").activeSelf);
        Click("myJoysticks", "onClick_ToggleRear");
        Assert.False(Get("tut2_arrow3").activeSelf);
        // Repeating steps after the third arrow must not bring back any arrow, and must not print
        // an exception.
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Click("myJoysticks", "onClick_ToggleRear");
        Click("Tractor", "onClicked_Flip");
        Assert.False(Get("tut2_arrow2").activeSelf || Get("tut2_arrow3").activeSelf);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Tutorials10And13_AdvanceWithTheirAccessories()
    {
        PlayLevel(10);
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Assert.True(Get("tut10_arrow2").activeSelf);
        Click("myJoysticks", "onClick_Toggle_Jackhammer");
        Assert.False(Get("tut10_arrow2").activeSelf);
        Assert.True(Get("tut10_arrow3").activeSelf);
        // Level 13 is reached through the saved levelCurrent key and a reload of the Level scene,
        // not through PlayLevel. One second of game time is run before clicking.
        PlayerPrefs.SetInt("levelCurrent", 13);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
        Engine.Run(1f);
        Click("myJoysticks", "onClick_ToggleShowMenu");
        Click("myJoysticks", "onClick_Toggle_Forklift");
        Assert.True(Get("tut13_arrow3").activeSelf);
        Click("myJoysticks", "onClick_ToggleFront");
        Assert.False(Get("tut13_arrow3").activeSelf);
    }

    [Fact]
    public void ControlButtons_TakeTheSavedModesColoursWhenEnabled()
    {
        // Colours come from PlayerPrefs each time the menu is enabled. A value changed while the
        // menu is hidden shows up on the next SetActive(true).
        PlayerPrefs.SetInt("operateFrontArrow", 1);
        PlayLevel(1);
        GameObject menu = Get("TractorControlsMenu");
        menu.SetActive(true);
        Assert.Equal((Color.white, Color.gray), (ButtonColor("FrontTractor"), ButtonColor("RearTractor")));
        menu.SetActive(false);
        PlayerPrefs.SetInt("operateFrontArrow", 0);
        menu.SetActive(true);
        Assert.Equal((Color.gray, Color.white), (ButtonColor("FrontTractor"), ButtonColor("RearTractor")));
        menu.SetActive(false);
        PlayerPrefs.SetInt("operateSteering", 1);
        menu.SetActive(true);
        // With operateSteering 1, both the front and rear buttons are gray, even though
        // operateFrontArrow is 0.
        Assert.Equal((Color.gray, Color.gray), (ButtonColor("FrontTractor"), ButtonColor("RearTractor")));
    }

    [Fact]
    public void Cameras_SavedCameraViewCycleModesTransparencyAndShake()
    {
        PlayLevel(1);
        // With nothing saved, level 1 starts on Camera7. Three presses of onClick_View land on
        // Camera0.
        Assert.True(Get("Camera7").activeSelf);
        Assert.False(Get("Camera0").activeSelf);
        var cameras = Get<myCameraToggle>("Cameras");
        for (int i = 0; i < 3; i++)
            Click("Cameras", "onClick_View");
        Assert.True(Get("Camera0").activeSelf);
        Assert.False(Get("Camera9").activeSelf);
        cameras.setCamera(5);
        // Camera 5 switches the saved mode to rear (0) and camera 2 switches it to front (1). Both
        // make RearArm2 transparent, while camera 8 makes it opaque.
        Assert.Equal(0, PlayerPrefs.GetInt("operateFrontArrow"));
        Assert.Equal("transparent", Get<MeshRenderer>("RearArm2").material.name);
        cameras.setCamera(2);
        Assert.Equal(1, PlayerPrefs.GetInt("operateFrontArrow"));
        Assert.Equal("transparent", Get<MeshRenderer>("RearArm2").material.name);
        cameras.setCamera(8);
        Assert.Equal("opaque", Get<MeshRenderer>("RearArm2").material.name);
        cameras.setCamera(6);
        Get<CarControllerEX>("Tractor").cameraAngle = 180;
        Engine.Frame();
        // After one frame, the rear shovel camera's world yaw follows the tractor's cameraAngle of
        // 180, to three decimal places.
        Assert.Equal(180f, Get("Camera_shovel_rear").transform.eulerAngles.y, 3);
        cameras.shakeIt(true);
        Engine.Frame();
        // Shaking moves the camera off its zero rest position, but by no more than 0.02.
        Assert.InRange(Get("Camera_shovel_rear").transform.localPosition.magnitude, 1e-6f, 0.02f);
        cameras.shakeIt(false);
        // Stopping the shake puts the camera back at exactly zero at once, without waiting for a
        // frame.
        Assert.Equal(new Vector3(0, 0, 0), Get("Camera_shovel_rear").transform.localPosition);
        // A plain reload keeps camera 6, the rear shovel camera, active, so the camera choice
        // survives the scene load.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
        Engine.Frame();
        Assert.True(Get("Camera_shovel_rear").activeSelf);
        // With levelCurrent 999, the reloaded level is expected to start on Camera0 with the
        // Steering button white.
        PlayerPrefs.SetInt("levelCurrent", 999);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
        Engine.Frame();
        Assert.True(Get("Camera0").activeSelf);
        Assert.Equal(Color.white, ButtonColor("Steering"));
    }

    [Fact]
    public void CameraShaker_ShakesAroundItsRestPositionAndReturns()
    {
        // The shaker is tested on a bare new object outside any level, so its rest position is the
        // zero local position.
        var shaker = new GameObject("camera").AddComponent<myCameraShaker>();
        shaker.shakeIt(true);
        Engine.Frame();
        Assert.InRange(shaker.transform.localPosition.magnitude, 1e-6f, 0.02f);
        shaker.shakeIt(false);
        Assert.Equal(new Vector3(0, 0, 0), shaker.transform.localPosition);
    }
}
