/*
 * Covers what happens around play rather than on the board: the save file, scene transitions, the
 * level select's hearts, locks and paging, ads, small interface behaviours and analytics events.
 * Each case uses GameTest's Play or Host.Start, then drives GameManager calls or button presses
 * and runs frames for transitions to finish. Level records are written straight into Game.saveData
 * through Record, so the level select can be checked without playing those levels. Scene numbers
 * here are build indices, with 0 as the main menu.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Save data, moving between scenes, the level select, ads, the small UI parts and analytics.
/// </summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// Full path of the save file under the persistent data folder. The truncated-save case also
    /// reads the .bak copy next to it.
    /// </summary>
    static string SaveFile => Application.persistentDataPath + "/data.ppsave";

    [Fact]
    public void AFirstStartMakesTheSaveWhichLoadsBackAndClears()
    {
        Host.Start(0);
        // Starting writes the save file at once, while the scene stays 0 until a frame moves it to
        // level 1.
        Assert.True(File.Exists(SaveFile));
        Assert.Equal(0, Scene);
        Host.Frames(1);
        Assert.Equal(1, Scene);
        Host.Frames(1);
        Taps(0, 0, 1, 0, 2, 0, 2, 1, 2, 2);
        Game.saveData = new SaveData();
        // The in-memory data is replaced before LoadData, so the 3 hams can only come from the
        // file written when the level was won.
        Assert.True(GameManager.LoadData());
        Assert.Equal(3, Game.saveData.dictionary[1].hamsCollected);
        byte[] saved = File.ReadAllBytes(SaveFile);

        Game.ClearDataAndReload();
        Assert.Empty(Game.saveData.dictionary);
        // The data is emptied at once, and one frame later the game is back on scene 0 with
        // nothing reloaded.
        Host.Frames(1);
        Assert.Equal(0, Scene);
        Assert.Empty(Game.saveData.dictionary);

        // A save that can't be read is kept beside the new one, and the game goes on.
        byte[] cut = saved[..(saved.Length / 2)];
        // Half of a valid save is written over the file, and after the restart the game still
        // reaches level 1 with those bytes in the .bak file.
        File.WriteAllBytes(SaveFile, cut);
        Host.Start(0);
        Host.Frames(1);
        Assert.Equal(1, Scene);
        Assert.Equal(cut, File.ReadAllBytes(SaveFile + ".bak"));
    }

    [Fact]
    public void TransitionsMoveBetweenScenesAfterTheCloudsClose()
    {
        Play(1);
        Scenes.Press(() => Game.TransitionToNextLevel());
        // The clouds start to close and the scene stays 1. The load happens only after 25 frames
        // and bumps the levels-complete count to 1.
        Assert.False(Game.cloudsAnimator.GetBool("Open"));
        Assert.Equal(1, Scene);
        Host.Frames(25);
        Assert.Equal(2, Scene);
        Assert.Equal(1, AnalyticsData.levelsCompleteInThisSitting);

        Game.TransitionToSameLevel();
        Host.Frames(30);
        Assert.Equal(2, Scene);

        Game.ReloadLevel();
        Host.Frames(30);
        Assert.Equal(2, Scene);

        Game.GotoLevel(4);
        Host.Frames(30);
        Assert.Equal(4, Scene);

        // After every fifth level, the main menu opens on its level select.
        Game.TransitionToNextLevel();
        // From scene 4 the next transition lands on the main menu with the level select showing.
        // No MainMenuChangeToLevelSelect is found, even when inactive objects are included.
        Host.Frames(30);
        Assert.Equal(0, Scene);
        Assert.True(Object.FindObjectOfType<GUILevelSwapper>(false));
        Assert.False(Object.FindObjectOfType<MainMenuChangeToLevelSelect>(true));

        Game.TransitionToMainMenu();
        Host.Frames(30);
        Assert.False(Object.FindObjectOfType<GUILevelSwapper>(false));

        Game.TransitionToLevelSelect();
        Host.Frames(30);
        Assert.True(Object.FindObjectOfType<GUILevelSwapper>(false));

        // The last scene in the build goes on to the main menu.
        Game.GotoLevel(6);
        // From scene 6 the next transition goes to scene 0 with the level select closed.
        Host.Frames(30);
        Game.TransitionToNextLevel();
        Host.Frames(30);
        Assert.Equal(0, Scene);
        Assert.False(Object.FindObjectOfType<GUILevelSwapper>(false));
    }

    static void Record(int level, int hams, int total)
    {
        // LevelSaveData takes the total first and then the hams eaten, so Record(2, 2, 3) means 2
        // of 3 hams on level 2.
        Game.saveData.dictionary[level] = new LevelSaveData(total, hams, 5, level, null) { completed = true };
    }

    [Fact]
    public void TheLevelSelectShowsHeartsAndLocksLevelsByTheirRules()
    {
        Play(0);
        Record(1, 3, 3);
        Record(2, 2, 3);
        Record(3, 1, 3);
        Record(4, 3, 3);
        Record(5, 3, 3);
        GUILevelSwapper swapper = Object.FindObjectOfType<GUILevelSwapper>(true);
        swapper.gameObject.SetActive(true);
        // The swapper starts inactive. One frame after it is activated, the buttons show their
        // hearts and locks.
        Host.Frames(1);
        LevelSelectButton[] buttons = Object.FindObjectsOfType<LevelSelectButton>();
        // Level 5 shows no hearts and stays locked despite its own full record, because levels 2
        // and 3 are missing hams.
        Assert.Equal(new[] { "01 HHH", "02 H-H", "03 H--", "04 HHH", "05 ---" }, buttons.Select(b => b.levelNumber.text + " " + GameExample.Hearts(b)));
        Assert.Equal(new[] { false, false, false, false, true }, buttons.Select(b => b.lockIcon.enabled));
        Assert.False(buttons[4].GetComponent<Button>().interactable);

        // A fifth level needs every ham of the four before it.
        Record(2, 3, 3);
        Record(3, 3, 3);
        // Init rereads the save, so level 5 unlocks as soon as all four earlier levels have every
        // ham.
        buttons[4].Init();
        Assert.Equal("05 HHH", buttons[4].levelNumber.text + " " + GameExample.Hearts(buttons[4]));
        Assert.True(buttons[4].GetComponent<Button>().interactable);

        // Others need 4 stars from the block before theirs: 3 for every ham, 2 above 0.65, else 1.
        Game.saveData.dictionary.Clear();
        // Levels 1 to 3 at 1 of 3 hams, about 0.33 each, give 1+1+1 = 3 stars, which locks level
        // 7. Adding level 4 at 1 of 3 makes 4 stars and unlocks it. Dropping level 4 and raising
        // level 2 to 2 of 3, about 0.67 and above 0.65, makes 1+2+1 = 4.
        Record(1, 1, 3);
        Record(2, 1, 3);
        Record(3, 1, 3);
        buttons[1].levelIndex = 7;
        buttons[1].Init();
        Assert.True(buttons[1].lockIcon.enabled);
        Record(4, 1, 3);
        buttons[1].Init();
        Assert.False(buttons[1].lockIcon.enabled);
        Game.saveData.dictionary.Remove(4);
        Record(2, 2, 3);
        buttons[1].Init();
        Assert.False(buttons[1].lockIcon.enabled);

        // Paging moves each button by 20 and hides those past the last level.
        Assert.False(swapper.incrementDownButton.activeSelf);
        // Paging up moves the indices 1,7,3,4,5 to 21,27,23,24,25. That is past the last level, so
        // every button is hidden, and paging down restores them.
        swapper.IncrementUpLevels();
        Assert.True(swapper.incrementDownButton.activeSelf);
        Assert.All(buttons, b => Assert.False(b.gameObject.activeSelf));
        swapper.IncrementDownLevels();
        Assert.False(swapper.incrementDownButton.activeSelf);
        Assert.Equal(new[] { 1, 7, 3, 4, 5 }, buttons.Select(b => b.levelIndex));
        Assert.All(buttons, b => Assert.True(b.gameObject.activeSelf));
    }

    [Fact]
    public void AdsShowOnEveryOtherLevelFromTheTenthUnlessRemoved()
    {
        for (int i = Host.scenes.Count; i <= 11; i++)
        {
            // Levels up to build index 11 are added, each built from level 1's layout, so that
            // levels 9 to 11 exist.
            Host.scenes.Add(("Level " + i, () => Scenes.Level(Scenes.level1)));
        }
        Play(10);
        // On level 10 the ad shows and its GUIHideIfNoAd object is active. Without the remove_ads
        // pref, HideThisIfAdsRemoved stays visible.
        Assert.True(Game.showAd);
        Assert.True(Object.FindObjectOfType<GUIHideIfNoAd>(true).gameObject.activeSelf);
        HideThisIfAdsRemoved removeAds = Object.FindObjectOfType<HideThisIfAdsRemoved>(true);
        removeAds.CheckIfShouldBeHiddenAndHide();
        Assert.True(removeAds.gameObject.activeSelf);

        Game.GotoLevel(11);
        Host.Frames(30);
        Assert.False(Game.showAd);
        Assert.False(Object.FindObjectOfType<GUIHideIfNoAd>(true).gameObject.activeSelf);

        Game.GotoLevel(9);
        Host.Frames(30);
        Assert.False(Game.showAd);

        PlayerPrefs.SetInt("remove_ads", 1);
        Game.GotoLevel(10);
        Host.Frames(30);
        // With remove_ads set to 1, level 10 shows no ad and HideThisIfAdsRemoved hides itself.
        Assert.False(Game.showAd);
        removeAds = Object.FindObjectOfType<HideThisIfAdsRemoved>(true);
        removeAds.CheckIfShouldBeHiddenAndHide();
        Assert.False(removeAds.gameObject.activeSelf);
    }

    [Fact]
    public void TheSmallUIParts()
    {
        Play(1);
        Assert.Equal("Level 1", Object.FindObjectOfType<GUILevelNumberTextElement>(false).GetComponent<Text>().text);
        // With Steam not initialised the Steam-hiding object is shown, while the PC-hiding and
        // WebGL-only objects are hidden.
        Assert.True(Object.FindObjectOfType<HideIfSteamInitialized>(true).gameObject.activeSelf);
        Assert.False(Object.FindObjectOfType<HideThisIfPC>(true).gameObject.activeSelf);
        Assert.False(Object.FindObjectOfType<OnlyShowOnWebGL>(true).gameObject.activeSelf);
        HighlightThis highlight = Object.FindObjectOfType<HighlightThis>(false);
        highlight.SelectThis();
        // SelectThis makes its own object the EventSystem's selected object.
        Assert.Same(highlight.gameObject, EventSystem.current.currentSelectedGameObject);

        Scenes.Press(() => Object.FindObjectOfType<GUIGoToMainMenu>(false).GoToMainMenu());
        // These presses finish their scene change before the assert, with no extra frames run.
        Assert.Equal(0, Scene);
        Scenes.Press(() => Object.FindObjectOfType<LoadLevel>(false).GoToScene());
        Assert.Equal(1, Scene);

        SteamManager.Initialized = true;
        Game.ReloadLevel();
        Host.Frames(30);
        // A reload after Steam is set on hides the object that HideIfSteamInitialized controls.
        Assert.False(Object.FindObjectOfType<HideIfSteamInitialized>(true).gameObject.activeSelf);
    }

    [Fact]
    public void PauseAndQuitSendTheSessionToAnalytics()
    {
        Play(1);
        Host.Frames(10);
        Host.Pause(true);
        // Pausing sends "On App Pause" with the session so far. The duration matches Time.time,
        // and the platform reads PC-NoSteamInit while Steam is off.
        Assert.Equal("On App Pause", Analytics.lastEventName);
        var sent = Analytics.lastEventData;
        Assert.Equal(0, sent["Levels played in this sitting"]);
        Assert.Equal("Level 1", sent["Scene Quit On"]);
        Assert.Equal(0, sent["Number of times loaded"]);
        Assert.Equal(Time.time, (float)sent["Session Duration"], 3);
        Assert.Equal("PC-NoSteamInit", sent["Platform"]);
        Assert.Equal(1, sent["Last Level Playing"]);

        SteamManager.Initialized = true;
        Taps(0, 0, 1, 0, 2, 0, 2, 1, 2, 2);
        Host.Quit();
        // The quit event after winning level 1 with Steam on reports PC-SteamInit, and its
        // times-loaded count is 1.
        Assert.Equal("PC-SteamInit", Analytics.lastEventData["Platform"]);
        Assert.Equal(1, Analytics.lastEventData["Number of times loaded"]);
    }

    [Fact]
    public void AddNodesAtStartJoinsItsNodesWhenTheLevelStarts()
    {
        Play(6);
        // Right after loading, level 6's dog is only its start. Ten frames later AddNodesAtStart
        // has joined (1,0) and (2,0) and laid a straight tube.
        Assert.Equal("0,0", Path(((StartNode)Scenes.NodeAt(0, 0)).currentlyConnectedTo));
        Host.Frames(10);
        Assert.Equal("0,0 1,0 2,0", Path(Dog));
        Assert.Equal("Straight Tube(Clone)", Scenes.NodeAt(1, 0).doggoPiece.name);
    }
}
