/*
 * Checks the menus by sending the click handlers' messages to named objects, as the buttons do,
 * then reads the active scene, popup visibility, stored PlayerPrefs and the lines the game prints
 * for opened pages and ads. Landing tests cover its links, its two popups and the hidden bonus
 * entry; level selection covers button colours and which levels open. The end-of-level tests call
 * showComplete and showGameover directly on the controller to reach the ad, no-ads offer,
 * last-level and iPhone branches, and the in-level tests cover pause, resume, next, replay, menu
 * and sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Landing_OpensPagesPopupsAndTheBonusLevel()
    {
        Boot();
        // Share, Facebook and Help each print an OpenURL line: a mail subject, the game's social
        // page and a support mail address.
        Click("GameController", "Landing_onClick_Share");
        Click("GameController", "Landing_onClick_Facebook");
        Click("GameController", "Landing_onClick_Help");
        Assert.Contains("OpenURL mailto:?subject=check out this cool game", Output);
        Assert.Contains("OpenURL https://social.example/digger-game-page/", Output);
        Assert.Contains("OpenURL mailto:support@studio.example", Output);
        // Close hides the popup without storing anything; OK also records LikedUs as 1.
        Click("GameController", "Landing_onClick_PopupShow");
        Assert.True(Get("Popup").activeSelf);
        Click("GameController", "Landing_onClick_PopupClose");
        Assert.False(Get("Popup").activeSelf);
        Click("GameController", "Landing_onClick_PopupShow");
        Click("GameController", "Landing_onClick_PopupOK");
        Assert.Equal(1, PlayerPrefs.GetInt("LikedUs"));
        Assert.False(Get("Popup").activeSelf);
        // The hidden button marks all 36 levels beaten; after it, the same PopupShow handler opens
        // the bonus level 999 in the Level scene instead of showing the popup.
        Click("GameController", "Landing_onClick_Hidden");
        Assert.Equal(36, PlayerPrefs.GetInt("levelMaxBeat"));
        Click("GameController", "Landing_onClick_PopupShow");
        Assert.Equal("Level", Scene);
        Assert.Equal(999, PlayerPrefs.GetInt("levelCurrent"));
    }

    [Fact]
    public void RatePopup_ShowsOnlyWhenNotRatedAndPastLevelOne()
    {
        // With only level 1 beaten the rate popup stays hidden after the first frame on Landing.
        PlayerPrefs.SetInt("levelMaxBeat", 1);
        Boot();
        Engine.Frame();
        Assert.False(Get("RatePopup").activeSelf);
        // With level 2 beaten, going to level selection and back through Menu shows the popup on
        // the next frame.
        PlayerPrefs.SetInt("levelMaxBeat", 2);
        Click("GameController", "Landing_onClick_PickLevel");
        Click("Menu", "onClick_Menu");
        Engine.Frame();
        Assert.True(Get("RatePopup").activeSelf);
        // Accepting opens the store page, stores RatedUs as 1 and hides the popup; once rated,
        // returning to Landing no longer shows it.
        Click("GameController", "Landing_onClick_Popup2OK");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.diggergame", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("RatedUs"));
        Assert.False(Get("RatePopup").activeSelf);
        Click("GameController", "Landing_onClick_PickLevel");
        Click("Menu", "onClick_Menu");
        Engine.Frame();
        Assert.False(Get("RatePopup").activeSelf);
    }

    [Fact]
    public void LevelSelection_LabelsColoursScrollsAndOpensUnlockedLevels()
    {
        // With 6 levels beaten, levels up to 6 are blue, the next playable one, 7, is yellow and
        // those after it are gray; each button's first text shows its own number.
        PlayerPrefs.SetInt("levelMaxBeat", 6);
        Boot();
        Click("GameController", "Landing_onClick_PickLevel");
        Assert.Equal("12", Get("Level (12)").GetComponentsInChildren<Text>()[0].text);
        Assert.Equal("button_blue", Get<Image>("Level (6)").sprite.name);
        Assert.Equal("button_yellow", Get<Image>("Level (7)").sprite.name);
        Assert.Equal("button_gray", Get<Image>("Level (8)").sprite.name);
        // At this progress the level list's content starts scrolled to y 240.
        Assert.Equal(240f, Get("Content").transform.localPosition.y);
        // A gray level does nothing, leaving the scene and levelCurrent unchanged; the yellow one
        // sets levelCurrent and loads Level.
        Click("Level (8)", "onClick_Level");
        Assert.Equal("LevelSelection", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("levelCurrent"));
        Click("Level (7)", "onClick_Level");
        Assert.Equal("Level", Scene);
        Assert.Equal(7, PlayerPrefs.GetInt("levelCurrent"));
    }

    [Fact]
    public void LevelComplete_ShowsTheEndMenuWithTheOffer_InterstitialEveryThirdLevel()
    {
        // With sound wanted, completing level 3 shows an interstitial, plays the controller's
        // sound while the Tractor's engine goes silent, and stores 3 as the best level beaten.
        PlayerPrefs.SetInt("wantSound", 1);
        PlayLevel(3);
        Get<myGameController>("GameController").showComplete();
        Assert.Contains("Ads: interstitial shown", Output);
        Assert.True(Get<AudioSource>("GameController").isPlaying);
        Assert.Equal(0f, Get<AudioSource>("Tractor").volume);
        Assert.Equal(3, PlayerPrefs.GetInt("levelMaxBeat"));
        // The end menu shows the complete title, the next-level button and the no-ads offer, and
        // hides the game-over title, the restore button and the beat-game screen.
        foreach (string shown in new[] { "EndMenu", "Complete", "Play", "NoAds" })
            Assert.True(Get(shown).activeSelf, shown);
        Assert.False(Get("Gameover").activeSelf);
        Assert.False(Get("NoAdsRestore").activeSelf);
        Assert.False(Get("BeatGame").activeSelf);
    }

    [Fact]
    public void LevelEnd_Branches_LastLevelAppleNoAdsAndGameOver()
    {
        // On iPhone, completing level 4 shows no interstitial and the offer appears as
        // NoAdsRestore in place of NoAds.
        PlayLevel(4);
        var game = Get<myGameController>("GameController");
        Application.platform = RuntimePlatform.IPhonePlayer;
        game.showComplete();
        Assert.DoesNotContain("interstitial shown", Output);
        Assert.True(Get("NoAdsRestore").activeSelf);
        Assert.False(Get("NoAds").activeSelf);

        // With ads turned off, game over shows the game-over title but neither the complete title,
        // the next button nor any offer.
        PlayerPrefs.SetInt("wantAds", 0);
        Get("NoAdsRestore").SetActive(false);
        game.showGameover();
        Assert.True(Get("Gameover").activeSelf);
        Assert.False(Get("Complete").activeSelf);
        Assert.False(Get("Play").activeSelf);
        Assert.False(Get("NoAdsRestore").activeSelf);

        // Completing the last level, 36, shows BeatGame instead of the end menu.
        PlayerPrefs.SetInt("levelCurrent", 36);
        Get("EndMenu").SetActive(false);
        game.showComplete();
        Assert.True(Get("BeatGame").activeSelf);
        Assert.False(Get("EndMenu").activeSelf);
        // Completing level 4 or the bonus level 999 afterwards must not lower the stored best of
        // 36.
        foreach (int replayed in new[] { 4, 999 })
        {
            PlayerPrefs.SetInt("levelCurrent", replayed);
            game.showComplete();
            Assert.Equal(36, PlayerPrefs.GetInt("levelMaxBeat"));
        }
    }

    [Fact]
    public void GameOver_ShowsAnInterstitialAndTheOffer()
    {
        // Game over on level 1 shows an interstitial, the end menu, its title and the no-ads
        // offer.
        PlayLevel(1);
        Get<myGameController>("GameController").showGameover();
        Assert.Contains("Ads: interstitial shown", Output);
        Assert.True(Get("EndMenu").activeSelf);
        Assert.True(Get("Gameover").activeSelf);
        Assert.True(Get("NoAds").activeSelf);
    }

    [Fact]
    public void InLevelMenu_MenuReplayPlayAndPause()
    {
        PlayLevel(5);
        // Pausing sets timeScale to 0 and shows the pause menu with the offer; resuming restores
        // 1, hides both and shows the banner exactly once more than before.
        Click("GameController", "onClick_PauseToggle");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Get("PauseMenu").activeSelf);
        Assert.True(Get("NoAds").activeSelf);
        int shown = Count(Output, "Ads: banner shown");
        Click("GameController", "onClick_Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Get("PauseMenu").activeSelf);
        Assert.False(Get("NoAds").activeSelf);
        Assert.Equal(shown + 1, Count(Output, "Ads: banner shown"));

        // Play moves from level 5 to 6 and reloads Level; Replay keeps 6 and brings the loading
        // overlay back, which the 2.2 second wait clears.
        Click("GameController", "onClick_Play");
        Assert.Equal(6, PlayerPrefs.GetInt("levelCurrent"));
        Assert.Equal("Level", Scene);
        Click("GameController", "onClick_Replay");
        Assert.Equal(6, PlayerPrefs.GetInt("levelCurrent"));
        Assert.True(Get("LoadingPopup").activeSelf);
        Engine.Run(2.2f);
        // Menu returns to Landing and shows an interstitial on the way.
        Click("GameController", "onClick_Menu");
        Assert.Equal("Landing", Scene);
        Assert.Contains("Ads: interstitial shown", Output);
    }

    [Fact]
    public void InLevelMenu_PlayStopsAtTheLastLevel_ResumeWithoutAdsHidesTheBanner()
    {
        // At level 36 Play leaves levelCurrent at 36 and the controller still active a frame
        // later.
        PlayLevel(36);
        Click("GameController", "onClick_Play");
        Engine.Frame();
        Assert.Equal(36, PlayerPrefs.GetInt("levelCurrent"));
        Assert.True(Get("GameController").activeSelf);
        // With ads off, pausing shows no offer, and resuming shows no new banner; the last printed
        // line is the banner being hidden.
        PlayerPrefs.SetInt("wantAds", 0);
        Click("GameController", "onClick_PauseToggle");
        Assert.False(Get("NoAds").activeSelf);
        int shown = Count(Output, "Ads: banner shown");
        Click("GameController", "onClick_PauseToggle");
        Assert.Equal(shown, Count(Output, "Ads: banner shown"));
        Assert.EndsWith("Ads: banner hidden", Output.Trim());
    }

    [Fact]
    public void SoundToggle_FlipsTheSettingSpriteAndEngineVolume()
    {
        // With wantSound unset the sound starts off: the button shows sound_off and the Tractor's
        // volume is 0, while toggling on stores 1, switches the sprite and sets the volume to
        // 0.22.
        PlayLevel(1);
        Assert.Equal("sound_off", Get<Image>("Sound").sprite.name);
        Assert.Equal(0f, Get<AudioSource>("Tractor").volume);
        Click("GameController", "onClick_SoundToggle");
        Assert.Equal(1, PlayerPrefs.GetInt("wantSound"));
        Assert.Equal("sound_on", Get<Image>("Sound").sprite.name);
        Assert.Equal(0.22f, Get<AudioSource>("Tractor").volume);
        Click("GameController", "onClick_SoundToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("wantSound"));
        Assert.Equal("sound_off", Get<Image>("Sound").sprite.name);
    }
}
