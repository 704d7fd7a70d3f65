/*
 * Drives the Level scene through the shared GameTest setup. Each test boots, sets or picks a level
 * number in PlayerPrefs, loads the Level scene and advances engine time with Engine.Run, then
 * checks positions, body constraints, tutorial panels, the loading overlay and the console output.
 * One test writes its own level_100_ data files into the Resources folder beside the test binaries
 * and deletes them in a finally block, so they never outlive the load. The waits of 1, 1.5 and 2.2
 * seconds are how long the tests let the board build and the overlay clear.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void Level_LoadsItsBoardThenHidesTheOverlayAndShowsTheBanner()
    {
        // Both tool flags start set so the test can see that loading a level clears them to 0.
        PlayerPrefs.SetInt("forkliftSet", 1);
        PlayerPrefs.SetInt("jackhammerSet", 1);
        Boot();
        Click("GameController", "Landing_onClick_PickLevel");
        Click("Level (1)", "onClick_Level");
        // Parents a frozen body under the rock_pile prefab itself; the asserts expect the clone's
        // first body to be unfrozen while this prefab body stays FreezeAll.
        var rock = new GameObject("rock");
        rock.transform.SetParent(((GameObject)Resources.Load("rock_pile")).transform);
        rock.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        // One second in, the board is built but the loading overlay is still up and no banner has
        // been shown.
        Engine.Run(1f);
        Assert.Contains("Analytics levelStarted: levelNum=1", Output);
        Assert.Equal(0, PlayerPrefs.GetInt("forkliftSet"));
        Assert.Equal(0, PlayerPrefs.GetInt("jackhammerSet"));
        // On level 1 the Tractor starts at (-4, 1, 0) turned 90 degrees about y, with the rock
        // pile at x 2 and the gold at x 4.
        Assert.Equal(new Vector3(-4, 1, 0), Get("Tractor").transform.position);
        Assert.Equal(90f, Get("Tractor").transform.eulerAngles.y, 3);
        Assert.Equal(new Vector3(2, 0.5f, 0), Get("rock_pile(Clone)").transform.position);
        Assert.Equal(new Vector3(4, 0.5f, 0), Get("Gold(Clone)").transform.position);
        Assert.NotNull(GameObject.Find("Ground_O(Clone)"));
        Assert.Equal(RigidbodyConstraints.None, Get("rock_pile(Clone)").GetComponentsInChildren<Rigidbody>()[0].constraints);
        Assert.Equal(RigidbodyConstraints.FreezeAll, rock.GetComponent<Rigidbody>().constraints);
        Assert.True(Get("LoadingPopup").activeSelf);
        Assert.DoesNotContain("banner shown", Output);
        // Another 1.5 seconds passes the point where the overlay hides, the banner is shown and an
        // interstitial is loaded.
        Engine.Run(1.5f);
        Assert.False(Get("LoadingPopup").activeSelf);
        Assert.Contains("Ads: banner shown", Output);
        Assert.Contains("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID loaded", Output);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void Level_LoadsAPrefabOnceForTwoRowsOfItsName()
    {
        // A three-row level: rows 0 and 2 name Ground_O and row 1 names Tractor, and each row
        // takes the position and rotation at the same index.
        string level = Path.Combine(System.AppContext.BaseDirectory, "Resources", "level_100_");
        File.WriteAllText(level + "stats.json", "{\"numGround\":3}");
        File.WriteAllText(level + "ground_names.json", "{\"myGOname\":[\"Ground_O\",\"Tractor\",\"Ground_O\"]}");
        File.WriteAllText(level + "ground_loc.json", "{\"myGOloc\":[[1,0,0],[0,1,0],[3,0,0]]}");
        File.WriteAllText(level + "ground_rot.json", "{\"myGOrot\":[[0,0,0],[0,90,0],[0,0,90]]}");
        // Files are deleted even if loading throws, so no later test can find a level 100.
        try
        {
            PlayLevel(100);
        }
        finally
        {
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(level), "level_100_*"))
                File.Delete(file);
        }
        // Reads the controller's private list of loaded prefabs by reflection; a single entry
        // means Ground_O was loaded once for its two rows, and the Tractor row moved the existing
        // Tractor to (0, 1, 0) instead of adding a prefab.
        var loaded = (List<GameObject>)typeof(myGameController).GetField("myResourcesLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Get<myGameController>("GameController"));
        Assert.Single(loaded);
        GameObject first = GameObject.Find("Ground_O(Clone)");
        Assert.Equal(1f, first.transform.position.x);
        // Destroying the first clone lets Find return the second, whose x of 3 shows that each row
        // got its own position.
        Object.Destroy(first);
        Assert.Equal(3f, GameObject.Find("Ground_O(Clone)").transform.position.x);
        Assert.Equal(new Vector3(0, 1, 0), Get("Tractor").transform.position);
    }

    [Fact]
    public void Levels_TutorialsOn2_10_13_BonusLevelFree_LastLevelLoads()
    {
        // Tutorial panels follow the level number: level 2 shows only tut2, level 13 only tut13,
        // and the Tractor keeps some constraint on a normal level.
        PlayLevel(2);
        Assert.True(Get("tut2").activeSelf);
        Assert.False(Get("tut10").activeSelf);
        Assert.NotEqual(RigidbodyConstraints.None, Get<Rigidbody>("Tractor").constraints);
        PlayerPrefs.SetInt("levelCurrent", 13);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
        Engine.Run(1f);
        Assert.True(Get("tut13").activeSelf);
        Assert.False(Get("tut2").activeSelf);
        // Level 999 is the bonus level, where the Tractor's body is left with no constraints.
        PlayerPrefs.SetInt("levelCurrent", 999);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
        Engine.Run(1f);
        Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("Tractor").constraints);
        // Level 36 must also load and clear its overlay without any exception in the output.
        PlayerPrefs.SetInt("levelCurrent", 36);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
        Engine.Run(2.2f);
        Assert.False(Get("LoadingPopup").activeSelf);
        Assert.DoesNotContain("Exception", Output);
    }
}
