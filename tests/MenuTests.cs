/*
 * Drives the game's menu scenes end to end: each test opens a scene by name, seeds Run or
 * PlayerPrefs, advances time, feeds axis input and checks text, objects, scene changes and stored
 * values. Inputs go through Press, so each wait clears the menu's input lock before the next
 * input. Run state and PlayerPrefs carry results between scenes, so tests read them after a switch
 * to prove what a menu wrote. Selector positions follow from how many presses a test makes from
 * the top row.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menus, opened by name as the host does.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>One press, then a wait past the menu's input lock.</summary>
    static void Press(string axis, float value = 1f)
    {
        Hold(axis, value);
        Play(0.25f);
    }

    static void StoreRun()
    {
        // A stored run at level 6 with the cheat flag set, which the Load tests expect to resume
        // at Level7.
        PlayerPrefs.SetFloat("score", 500f);
        PlayerPrefs.SetFloat("lives", 3f);
        PlayerPrefs.SetFloat("level", 6f);
        PlayerPrefs.SetFloat("cheatSaveScore", 1f);
    }

    /// <summary>
    /// The selector's local y identifies the chosen row, so tests check positions instead of row
    /// names.
    /// </summary>
    static float SelectorY => Find("UISelector").transform.localPosition.y;

    static float Mixer(UnityEngine.Audio.AudioMixer mixer, string name)
    {
        // Fails the test if the mixer does not expose the parameter, rather than reading a
        // default.
        Assert.True(mixer.GetFloat(name, out float value));
        return value;
    }

    [Fact]
    public void LevelEndTally()
    {
        Start("LevelComplete");
        Run.totalScore = 1000f;
        Run.timeRemaining = 50.4f;
        // At 1.1 s the tally has not run: 50.4 s still shows as "50" and no selector exists, so
        // input cannot leave mid-tally.
        Play(1.1f);
        Assert.Equal("1000", Text("Score"));
        Assert.Equal("50", Text("TimeLeft"));
        Assert.Null(Find("UISelector"));
        // By 2.3 s the 50 whole seconds are in the score, 1000 + 50 = 1050, and the sum is written
        // back to Run.
        Play(1.2f);
        Assert.Equal("1050", Text("Score"));
        Assert.Equal("0", Text("TimeLeft"));
        Assert.Equal(1050f, Run.totalScore);
        // One press down reaches the row at y -145, which opens Save.
        Press("Vertical", -1f);
        Assert.Equal(-145f, SelectorY);
        Hold("Submit", 1f);
        Assert.Equal("Save", Scene);
    }

    [Fact]
    public void TallyIsStoredOnce()
    {
        Start("LevelComplete");
        Run.totalScore = 10f;
        Run.timeRemaining = 5f;
        // 10 + 5 gives 15, and a later outside write of 99 survives further play, so the tally
        // stores its total a single time.
        Play(1.5f);
        Assert.Equal(15f, Run.totalScore);
        Run.totalScore = 99f;
        Play(0.5f);
        Assert.Equal(99f, Run.totalScore);
    }

    [Fact]
    public void Save()
    {
        Start("Save");
        Run.totalScore = 1234f;
        Run.playerLives = 3f;
        Run.levelsComplete = 4f;
        // The cheat mark shows as CheatsUsed here and is saved as cheatSaveScore 1.
        Run.UsedCheats();
        Play(0.2f);
        Assert.Equal("3", Text("Lives"));
        Assert.Equal("1234", Text("Score"));
        Assert.Equal("4", Text("Level"));
        Assert.NotNull(Find("CheatsUsed"));
        Hold("Submit", 1f);
        // With four levels complete, the first row writes all four values and continues to Level5.
        Assert.Equal("Level5", Scene);
        Assert.Equal(1234f, Saved("score"));
        Assert.Equal(3f, Saved("lives"));
        Assert.Equal(4f, Saved("level"));
        Assert.Equal(1f, Saved("cheatSaveScore"));
    }

    [Fact]
    public void SaveAndQuitOrContinueUnsaved()
    {
        Start("Save");
        Run.totalScore = 50f;
        Play(0.2f);
        // One press down is save and quit: the score is stored and the menu goes to Intro.
        Press("Vertical", -1f);
        Hold("Submit", 1f);
        Assert.Equal("Intro", Scene);
        Assert.Equal(50f, Saved("score"));

        Start("Save");
        Run.totalScore = 70f;
        Play(0.2f);
        Press("Vertical", -1f);
        Press("Vertical", -1f);
        Press("Vertical", -1f);
        // Three presses down reach y -100, the row that continues to Level1 without saving, so the
        // stored score stays 50 from the first pass.
        Assert.Equal(-100f, SelectorY);
        Hold("Submit", 1f);
        Assert.Equal("Level1", Scene);
        Assert.Equal(50f, Saved("score"));
    }

    [Fact]
    public void Load()
    {
        Start("Load");
        StoreRun();
        Play(0.2f);
        Assert.Equal("500", Text("Score"));
        Assert.Equal("3", Text("Lives"));
        Assert.Equal("6", Text("Level"));
        Assert.NotNull(Find("CheatsUsed"));
        Hold("Submit", 1f);
        Assert.Equal("Level7", Scene);
        Assert.Equal(500f, Run.totalScore);
        Assert.Equal(3f, Run.playerLives);
        Assert.Equal(6f, Run.levelsComplete);
        Assert.Equal(1f, Run.cheatScore);
    }

    [Fact]
    public void DeleteResetsTheSaveAndBackGoesToIntro()
    {
        Start("Load");
        StoreRun();
        Play(0.2f);
        Press("Vertical", -1f);
        Hold("Submit", 1f);
        Assert.Equal("Intro", Scene);
        // Deleting leaves a fresh save, not an empty one: lives go to 2 while score, level and
        // cheat flag go to 0.
        Assert.Equal(0f, PlayerPrefs.GetFloat("score"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("lives"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("level"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("cheatSaveScore"));

        Start("Load");
        Play(0.2f);
        // Two presses down is back, which returns to Intro.
        Press("Vertical", -1f);
        Press("Vertical", -1f);
        Hold("Submit", 1f);
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void Options()
    {
        Start("Options");
        PlayerPrefs.SetFloat("beatGame", 1f);
        PlayerPrefs.SetFloat("topScore", 5000f);
        // The press that opened the scene, still held, chooses nothing.
        Hold("Submit", 1f, 0.1f);
        Assert.Equal("Options", Scene);
        Play(0.1f);
        // With beatGame set but cheatsEnabled unset, the cheat icon starts hidden.
        Assert.Null(Find("CheatsIcon"));
        Press("Vertical", -1f);
        Press("Submit");
        Assert.NotNull(Find("DeleteScreen"));
        // The selector is removed while the delete screen is up; ConfirmDelete is sent straight to
        // OGC to accept.
        Assert.Null(Find("UISelector"));
        Find("OGC").SendMessage("ConfirmDelete");
        Assert.Equal(0f, Saved("topScore"));
        Assert.Null(Find("DeleteScreen"));
        Press("Vertical", -1f);
        // One more press down from the delete row reaches the cheats row, live because beatGame is
        // 1, and Submit turns cheats on.
        Press("Submit");
        Assert.NotNull(Find("CheatsIcon"));
        Assert.Equal(1f, Saved("cheatsEnabled"));
        // Two presses up from the cheats row reach the first row, which opens SoundOptions.
        Press("Vertical", 1f);
        Press("Vertical", 1f);
        Hold("Submit", 1f);
        Assert.Equal("SoundOptions", Scene);
    }

    [Fact]
    public void CheatsRowIsDeadUntilTheGameIsBeaten()
    {
        Start("Options");
        Play(0.2f);
        Press("Vertical", -1f);
        Press("Vertical", -1f);
        // Two presses down sit at y -90 on the cheats row; without beatGame, Submit does nothing
        // and the row stays in its dim colour.
        Assert.Equal(-90f, SelectorY);
        Press("Submit");
        Assert.Null(Find("CheatsIcon"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("cheatsEnabled"));
        Assert.Equal(new Color(0.4f, 0.3f, 0.1f), Find("EnableCheats").GetComponent<UnityEngine.UI.Text>().color);
    }

    [Fact]
    public void EnterOnTheDeleteScreenCancels()
    {
        Start("Options");
        PlayerPrefs.SetFloat("topScore", 5000f);
        Play(0.2f);
        Press("Vertical", -1f);
        Press("Submit");
        // A second Submit on the delete screen backs out, restoring the selector and keeping
        // topScore at 5000.
        Press("Submit");
        Assert.Null(Find("DeleteScreen"));
        Assert.NotNull(Find("UISelector"));
        Assert.Equal(5000f, PlayerPrefs.GetFloat("topScore"));
    }

    [Fact]
    public void DeleteZenDiskRemovesTheUnlock()
    {
        Start("Options");
        PlayerPrefs.SetFloat("beatGame", 1f);
        PlayerPrefs.SetFloat("cheatsEnabled", 1f);
        Play(0.2f);
        Assert.NotNull(Find("CheatsIcon"));
        // Clears both beatGame and cheatsEnabled; the scene stays Options and the cheat icon goes.
        Find("OGC").SendMessage("DeleteZenDisk");
        Play(0.2f);
        Assert.Equal("Options", Scene);
        Assert.Null(Find("CheatsIcon"));
        Assert.Equal(0f, Saved("beatGame"));
        Assert.Equal(0f, Saved("cheatsEnabled"));
    }

    [Fact]
    public void OptionsLastRowReturnsToIntro()
    {
        Start("Options");
        Play(0.2f);
        for (int i = 0; i < 7; i++)
        {
            Press("Vertical", -1f);
        }
        // Seven presses down reach y -490, the last row, which goes to Intro.
        Assert.Equal(-490f, SelectorY);
        Hold("Submit", 1f);
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void SoundSettings()
    {
        Start("SoundOptions");
        PlayerPrefs.SetFloat("volumeSFX", 4f);
        Hold("Submit", 1f, 0.1f);
        Play(0.1f);
        // A stored SFX level of 4 shows bar sfx4 but not sfx5; music shows no m1 bar and there is
        // no mute icon.
        Assert.NotNull(Find("sfx4"));
        Assert.Null(Find("sfx5"));
        Assert.Null(Find("m1"));
        Assert.Null(Find("MuteIcon"));
        Press("Horizontal");
        Assert.NotNull(Find("sfx5"));
        // Level 5 puts the SFX mixer at 1, and the next press right keeps the level at 5.
        Assert.Equal(1f, Mixer(Scenes.sfxMixer, "VolumeSFX"));
        Press("Horizontal");
        Assert.Equal(5f, PlayerPrefs.GetFloat("volumeSFX"));
        Press("Submit");
        Assert.Null(Find("sfx1"));
        // Submit on the SFX row drops it to nothing: no sfx1 bar and the mixer at -80.
        Assert.Equal(-80f, Mixer(Scenes.sfxMixer, "VolumeSFX"));

        Press("Vertical", -1f);
        Press("Horizontal", -1f);
        // After one press left the music level reads 0; Submit then shows m1 and sets the mixer to
        // -24.
        Assert.Equal(0f, PlayerPrefs.GetFloat("volumeMusic"));
        Press("Submit");
        Assert.NotNull(Find("m1"));
        Assert.Equal(-24f, Mixer(Scenes.musicMixer, "VolumeMusic"));

        Press("Vertical", -1f);
        Press("Submit");
        Assert.NotNull(Find("MuteIcon"));
        // The mute row pauses the AudioListener and stores muted as the int 1.
        Assert.True(AudioListener.pause);
        PlayerPrefs.path = PlayerPrefs.path;
        Assert.Equal(1, PlayerPrefs.GetInt("muted"));
        Press("Vertical", -1f);
        Hold("Submit", 1f);
        Assert.Equal("Options", Scene);
    }

    [Fact]
    public void LevelAppliesTheStoredSoundLevels()
    {
        Start("Level1");
        PlayerPrefs.SetFloat("volumeMusic", 3f);
        PlayerPrefs.SetFloat("volumeSFX", 2f);
        Play(0.1f);
        // Stored levels apply when a level loads: music 3 and SFX 2 both give -6, so the two
        // scales differ.
        Assert.Equal(-6f, Mixer(Scenes.musicMixer, "VolumeMusic"));
        Assert.Equal(-6f, Mixer(Scenes.sfxMixer, "VolumeSFX"));
    }

    [Fact]
    public void ControlsScreen()
    {
        Start("Controls");
        Hold("Submit", 1f, 0.1f);
        Play(0.1f);
        // With touchControls unset the touch page comes first; Submit moves to the key page and
        // stores touchControls as 1.
        Assert.NotNull(Find("TouchControls"));
        Assert.Null(Find("KeyControls"));
        Hold("Submit", 1f);
        Assert.NotNull(Find("KeyControls"));
        Assert.Equal(1f, Saved("touchControls"));
        Play(0.2f);
        Hold("Submit", 1f);
        // Submit on the key page starts Level1 and switches the introduction off.
        Assert.Equal("Level1", Scene);
        Assert.False(Run.introductionOn);
    }

    [Fact]
    public void ControlsReturnToThePreviousScene()
    {
        Start("Options");
        PlayerPrefs.SetFloat("touchControls", 1f);
        Run.TurnOffIntroduction();
        Play(0.2f);
        for (int i = 0; i < 4; i++)
        {
            // Four presses down reach the controls row; with touchControls 1 and the introduction
            // off, Submit on Controls returns to Options.
            Press("Vertical", -1f);
        }
        Press("Submit");
        Assert.Equal("Controls", Scene);
        Hold("Submit", 1f);
        Assert.Equal("Options", Scene);
    }

    [Fact]
    public void Credits()
    {
        Start("Credits");
        Hold("Submit", 1f, 0.1f);
        Assert.Equal("Credits", Scene);
        Play(0.1f);
        // GoToWebsite stores beatGame as 1, the value that makes the cheats row live in Options.
        Find("Credits").SendMessage("GoToWebsite");
        Assert.Equal(1f, Saved("beatGame"));
        Hold("Submit", 1f);
        Assert.Equal("Options", Scene);
    }

    [Fact]
    public void DebugMenu()
    {
        Start("Level1");
        PlayerPrefs.SetFloat("cheatsEnabled", 1f);
        PlayerPrefs.SetFloat("touchControls", 1f);
        Play(0.1f);
        // The x key opens Debug only with cheatsEnabled set, as the next test shows when it is
        // not.
        Key("x");
        Assert.Equal("Debug", Scene);
        Play(0.3f);
        Press("Submit");
        // The first cell sets 12 lives and records the cheat as cheatScore 1.
        Assert.Equal(12f, Run.playerLives);
        Assert.Equal("12", Text("Lives"));
        Assert.Equal(1f, Run.cheatScore);
        Press("Horizontal");
        Press("Submit");
        Assert.Equal("100000", Text("Score"));
        Press("Horizontal");
        Press("Submit");
        // The third cell hides KeysSelector; two presses up then give level 3.
        Assert.Null(Find("KeysSelector"));
        Press("Vertical");
        Press("Vertical");
        Assert.Equal("3", Text("LevelNo"));
        Hold("Submit", 1f);
        Assert.Equal("Level3", Scene);
        Play(2.2f);
        // After 2.2 s in Level3 the score text shows the 100000 set in Debug.
        Assert.Equal("100000", Text("ScoreText"));
    }

    [Fact]
    public void DebugSelectorStopsAtTheEdges()
    {
        Start("Level1");
        Play(0.1f);
        Key("x");
        Assert.Equal("Level1", Scene);

        Start("Debug");
        PlayerPrefs.SetFloat("touchControls", 1f);
        Play(0.3f);
        Press("Horizontal", -1f);
        Press("Vertical", 1f);
        Press("Vertical", -1f);
        Press("Vertical", -1f);
        // Left, one up and two downs leave the selector at (-400, -240), so moves past an edge are
        // ignored.
        Assert.Equal(new Vector3(-400f, -240f, 0f), Find("KeysSelector").transform.localPosition);
        Press("Horizontal");
        Press("Horizontal");
        Press("Horizontal");
        Press("Vertical", 1f);
        Press("Submit");
        Press("Vertical", -1f);
        // Down keeps level 1, and thirty presses up stop at 27.
        Assert.Equal("1", Text("LevelNo"));
        for (int i = 0; i < 30; i++)
        {
            Press("Vertical", 1f);
        }
        Assert.Equal("27", Text("LevelNo"));
    }
}
