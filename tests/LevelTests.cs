/*
 * Plays the level through the GameTest helpers. Tests set input axes and keys, hit objects through
 * IDam, move objects by hand, and check UI text, the scene name, LevelsInfo run values and saved
 * prefs. Most tests first call StartLevel, which loads the scene and plays until the enemies are
 * out. Immune then makes later waits safe from enemy fire. Each test relies on the fresh static
 * engine that Start gives it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level: the player, the enemies, death, the countdown, pause, pickups and hazards, played in
/// the host's Level1.
/// </summary>
public class LevelTests : GameTest
{
    // Enemies appear 2.1 s after the level starts; the elevator hands control back at 2 s.
    const float EnemiesOut = 2.2f;

    /// <summary>
    /// Plays EnemiesOut seconds after loading, so the player has control and Bot(Clone) and
    /// Demon(Clone) exist; helpers such as Hit and ClearEnemies look them up by name right after.
    /// </summary>
    static void StartLevel(string level = "Level1")
    {
        Start(level);
        Play(EnemiesOut);
    }

    /// <summary>Nothing hurts the player from here on, so a long wait is not cut short by an enemy.</summary>
    static void Immune() => Player.GetComponent<PlayerControls>().levelComplete = true;

    /// <summary>
    /// Damages the named object directly through its IDam component, with no bullet flying. Find
    /// gives null for a missing name, so the object must exist or this throws. The type string
    /// matters: in BombDropper, 10 as "playerbullet" leaves the bomber alive while 10 as
    /// "Explosion" destroys it.
    /// </summary>
    static void Hit(string name, float damage, string type = "playerbullet") => Find(name).GetComponent<IDam>().Dam(damage, type);

    /// <summary>Shots can then fly their whole way, to be counted.</summary>
    static void ClearEnemies()
    {
        // Leaves the ZenDisk, which ZenDiskCountsAsAnEnemy shows is needed for completion, so the
        // level keeps running.
        Hit("Bot(Clone)", 10f);
        Hit("Demon(Clone)", 50f);
    }

    static void KillCountedEnemies()
    {
        Hit("Bot(Clone)", 10f);
        Hit("Demon(Clone)", 50f);
        // The disk is taken without walking to it; its 8888 appears in LevelComplete's total of
        // 100 + 666 + 8888.
        Find("ZenDisk(Clone)").GetComponent<ZenDiskController>().ObtainZenDisk();
    }

    /// <summary>
    /// Times are cumulative from the load: LifeText reads 0 at 0.05 s and 2 at 0.15 s. The player
    /// is disabled in the elevator at 1 s and in control at 2.05 s, and the enemies arrive by 2.15
    /// s.
    /// </summary>
    [Fact]
    public void LevelStart()
    {
        Start("Level1");
        Play(0.05f);
        Assert.Equal("0", Text("LifeText"));
        Play(0.1f);
        Assert.Equal("2", Text("LifeText"));
        Assert.Equal("90", Text("TimerText"));
        Play(0.85f);
        Assert.False(Player.GetComponent<PlayerControls>().enabled);
        Assert.InRange(Player.transform.position.y, -9f, -7.5f);
        Play(1.05f);
        Assert.Null(Find("Elevator"));
        Assert.Null(Find("ElevatorShaft"));
        Assert.True(Player.GetComponent<PlayerControls>().enabled);
        // -11.5 + 6.1 = -5.4, the height at which the elevator leaves the player, checked within
        // 0.1.
        Assert.Equal(-11.5 + 6.1, Player.transform.position.y, 0.1);
        Assert.True(Find("Music").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(7.4f, Find("MainCam").GetComponent<Camera>().orthographicSize);
        Assert.Null(Find("Bot(Clone)"));
        Play(0.1f);
        Assert.NotNull(Find("Bot(Clone)"));
        Assert.NotNull(Find("Demon(Clone)"));
        Assert.Null(Find("EnemySpawns"));
        // At about 2.15 s the countdown has dropped two from the 90 it showed at 0.15 s.
        Assert.Equal("88", Text("TimerText"));
    }

    [Fact]
    public void CameraFollowsThePlayerInsideTheWalls()
    {
        StartLevel();
        Immune();
        Hold("Horizontal", 1f, 0.5f);
        Play(1f);
        Assert.Equal(PlayerX, Find("MainCam").transform.position.x, 0.1);
        // Puts the player at x = 38 near the right edge; the camera then stops at 40.5 - 7 = 33.5
        // instead of following.
        Player.transform.position = new Vector3(38f, -5.45f, 0f);
        Play(2f);
        Assert.Equal(40.5 - 7, Find("MainCam").transform.position.x, 0.01);
    }

    [Fact]
    public void PlayerMovesJumpsShoots()
    {
        StartLevel();
        Immune();
        ClearEnemies();
        float x = PlayerX;
        Hold("Horizontal", 1f, 0.5f);
        // Half a second of full right input covers 3.5 to 4.5 units; CoffeeSpeedsUpMovesAndShots
        // compares against this pace.
        Assert.InRange(PlayerX - x, 3.5f, 4.5f);
        Hold("Horizontal", -1f, 0.1f);
        // A rotation whose only part is y = ±1 is a half turn about y, so the sprite faces left; y
        // back at 0 means it faces right again.
        Assert.Equal(1f, Math.Abs(Find("AnimatedPlayer").transform.rotation.y), 3);
        Hold("Horizontal", 1f, 0.1f);
        Assert.Equal(0f, Find("AnimatedPlayer").transform.rotation.y, 3);
        x = PlayerX;
        // The LeftDown and LeftUp messages move the player as the Horizontal axis does, more than
        // one unit in 0.25 s.
        Player.SendMessage("LeftDown");
        Play(0.25f);
        Player.SendMessage("LeftUp");
        Assert.True(PlayerX < x - 1f);

        // Lets the player settle so that ground is measured standing.
        Play(0.5f);
        float ground = Player.transform.position.y;
        Hold("Jump", 1f, 0.05f);
        float tap = Peak(1.5f);
        Input.SetAxis("Jump", 1f);
        float held = Peak(1.5f);
        Input.SetAxis("Jump", 0f);
        // A 0.05 s tap must rise at least 1 unit, and at least 1 unit less than a jump held
        // through the whole climb.
        Assert.InRange(tap - ground, 1f, held - ground - 1f);

        Input.SetAxis("Fire", 1f);
        // Two shots per second is the base rate; Pickups and the coffee test count more against
        // it.
        Assert.Equal(2, Spawned("Bullet(Clone)", 1f).Count);
    }

    /// <summary>
    /// Highest player y over the frames. Unlike Play, it does not check Engine.errors, and it does
    /// not round seconds times frameRate, so a fractional product runs one frame more.
    /// </summary>
    static float Peak(float seconds)
    {
        float top = float.MinValue;
        for (int i = 0; i < seconds * Engine.frameRate; i++)
        {
            Engine.Frame();
            top = Math.Max(top, Player.transform.position.y);
        }
        return top;
    }

    [Fact]
    public void JumpNeedsReleaseBeforeTheNext()
    {
        StartLevel();
        Immune();
        float ground = Player.transform.position.y;
        Hold("Jump", 1f, 2f);
        // Whatever the first press does, after 2 s of holding the player stands at ground height;
        // a held button does not keep jumping.
        Assert.Equal(ground, Player.transform.position.y, 0.05);
        Play(0.1f);
        // After a release, a new press lifts the player more than 0.5 units.
        Hold("Jump", 1f, 0.1f);
        Assert.True(Player.transform.position.y > ground + 0.5f);
    }

    [Fact]
    public void Bot()
    {
        StartLevel();
        // One second of fire kills the bot for 100 points. Its AnimBot part is left behind,
        // unparented and with a Rigidbody2D.
        Hold("Fire", 1f, 1f);
        Assert.Null(Find("Bot(Clone)"));
        Assert.Equal("100", Text("ScoreText"));
        GameObject corpse = Find("AnimBot");
        Assert.Null(corpse.transform.parent);
        Assert.NotNull(corpse.GetComponent<Rigidbody2D>());
    }

    [Fact]
    public void BotBulletKillsThePlayer()
    {
        StartLevel();
        // The bot walks, stands still for 1 s, then fires: within 3 s of appearing.
        for (int i = 0; i < 180 && Find("BotBullet(Clone)") == null; i++)
        {
            Engine.Frame();
        }
        // Moves the bot's bullet onto the player, 0.3 below its origin, so it overlaps on the next
        // step.
        Find("BotBullet(Clone)").transform.position = Player.transform.position + new Vector3(0f, -0.3f, 0f);
        Play(0.1f);
        Assert.Null(Player);
        // Lives drop from 2 to 1.
        Assert.Equal("1", Text("LifeText"));
    }

    [Fact]
    public void Demon()
    {
        StartLevel();
        Hold("Fire", 1f, 0.7f);
        // A single frame of left input turns the player, then fire is held for up to 600 frames
        // until the demon dies.
        Hold("Horizontal", -1f);
        Input.SetAxis("Fire", 1f);
        for (int i = 0; i < 600 && Find("Demon(Clone)") != null; i++)
        {
            Engine.Frame();
        }
        Assert.Null(Find("Demon(Clone)"));
        // 766 = 100 for the bot + 666 for the demon.
        Assert.Equal("766", Text("ScoreText"));
        Assert.Null(Find("AnimDemon").transform.parent);
    }

    [Fact]
    public void DemonTakesFiveHitsAndTurnsToThePlayer()
    {
        StartLevel();
        Immune();
        GameObject demon = Find("Demon(Clone)");
        // The Exit child's x against the demon's shows which way it faces: left at first, right
        // 2.5 s later.
        Assert.True(demon.transform.Find("Exit").position.x < demon.transform.position.x);
        Play(2.5f);
        Assert.True(demon.transform.Find("Exit").position.x > demon.transform.position.x);
        // Four hits of 10 leave the demon alive; the fifth removes it.
        for (int i = 0; i < 4; i++)
        {
            Hit("Demon(Clone)", 10f);
        }
        Play(0.1f);
        Assert.NotNull(Find("Demon(Clone)"));
        Hit("Demon(Clone)", 10f);
        Play(0.1f);
        Assert.Null(Find("Demon(Clone)"));
    }

    [Fact]
    public void BombDropper()
    {
        Start("Level1");
        // Bombs must fall within 3.8 s of the load, while the bomber stays within x = ±37.5.
        Assert.NotEmpty(Spawned("Bomb(Clone)", 3.8f));
        GameObject bomber = Find("BombDropper");
        Assert.InRange(bomber.transform.position.x, -37.5f, 37.5f);
        Hit("BombDropper", 10f);
        Play(0.1f);
        Assert.NotNull(Find("BombDropper"));
        Hit("BombDropper", 10f, "Explosion");
        Play(0.1f);
        Assert.Null(Find("BombDropper"));
        Assert.Equal("128", Text("ScoreText"));
    }

    [Fact]
    public void BombDropperStopsToDropThenTurnsToTheFartherWall()
    {
        Start("Level1");
        Play(0.1f);
        GameObject bomber = Find("BombDropper");
        // Moves the bomber to x = -20. Until a bomb appears it must not move right, on the frame a
        // bomb appears it must stand still, and 0.6 s later it heads right at 5.
        bomber.transform.position = new Vector3(-20f, 3f, 0f);
        // Loops with no frame limit, until a bomb exists.
        while (Find("Bomb(Clone)") == null)
        {
            Assert.True(bomber.GetComponent<Rigidbody2D>().velocity.x <= 0f);
            Engine.Frame();
        }
        Assert.Equal(0f, bomber.GetComponent<Rigidbody2D>().velocity.x);
        Play(0.6f);
        Assert.Equal(5f, bomber.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void LevelComplete()
    {
        StartLevel();
        KillCountedEnemies();
        // The panel appears and the music stops on the next frames. The scene changes between 2.9
        // s and 3.1 s after the kills, and the run then holds 9654 = 100 + 666 + 8888.
        Play(0.1f);
        Assert.NotNull(Find("LevelCompletePanel"));
        Assert.False(Find("Music").GetComponent<AudioSource>().isPlaying);
        Play(2.8f);
        Assert.Equal("Level1", Scene);
        Play(0.2f);
        Assert.Equal("LevelComplete", Scene);
        Assert.Equal(1f, Run.levelsComplete);
        Assert.Equal(100f + 666f + 8888f, Run.totalScore);
        Play(3f);
        // After 3 s on the LevelComplete scene, one frame of Submit loads Level2.
        Hold("Submit", 1f);
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void LastLevelCompletesTheGame()
    {
        // Completing Level27 leads to GameComplete instead, and beatGame = 1 survives a reload of
        // the prefs file.
        StartLevel("Level27");
        KillCountedEnemies();
        Play(3.1f);
        Assert.Equal("GameComplete", Scene);
        Assert.Equal(1f, Saved("beatGame"));
    }

    [Fact]
    public void PlayerDeath()
    {
        StartLevel();
        // Kills the bot first, so the score is 100 before the player dies.
        Hold("Fire", 1f, 1f);
        Hit("Player", 10f, "EnemyBullet");
        Play(0.1f);
        Assert.Null(Player);
        Assert.True(JCG.playerIsDead);
        Assert.Equal("1", Text("LifeText"));
        // About 2 s after the death, Level1 reloads with its elevator, keeping score 100 and the
        // one life left.
        Play(1.9f);
        Assert.Equal("Level1", Scene);
        Assert.NotNull(Find("Elevator"));
        Play(0.2f);
        Assert.Equal("100", Text("ScoreText"));
        Assert.Equal("1", Text("LifeText"));

        Play(2f);
        // The last life goes. A score of 100 beats the empty record, so the panel shows and
        // topScore 100 is saved with cheatHighScore 0; GameOver follows 1.5 s later.
        Hit("Player", 10f, "EnemyBullet");
        Play(0.1f);
        Assert.NotNull(Find("NewHighScorePanel"));
        Assert.Equal(100f, Saved("topScore"));
        Assert.Equal(0f, Saved("cheatHighScore"));
        Play(1.5f);
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void HighScoreSavedOnlyWhenBeaten()
    {
        Start("Level1");
        // Set before the first frame, so the scripts read 500 as the record. With one life, the
        // 100-point run ends on one hit without beating it.
        PlayerPrefs.SetFloat("topScore", 500f);
        PlayerPrefs.Save();
        Run.playerLives = 1;
        Play(EnemiesOut);
        Hold("Fire", 1f, 1f);
        Hit("Player", 10f, "EnemyBullet");
        Play(0.1f);
        Assert.Null(Find("NewHighScorePanel"));
        Assert.Equal(500f, Saved("topScore"));
    }

    [Fact]
    public void TimePressure()
    {
        // After Play(59.5) the clock stands at 59.6 s. Bomb boxes then come every second for 5 s,
        // every 0.5 s from 71.6 s, and about every 0.16 s from 81.6 s. The 0.02 slack allows for
        // frame steps.
        Start("Level1");
        Play(0.1f);
        Immune();
        Play(59.5f);
        Assert.Null(Find("BombBox(Clone)"));
        Assert.All(Gaps(Spawned("BombBox(Clone)", 5f)), gap => Assert.InRange(gap, 1f, 1.02f));
        Text timer = Find("TimerText").GetComponent<Text>();
        Assert.Equal(Color.red, timer.color);
        Play(7f);
        Assert.All(Gaps(Spawned("BombBox(Clone)", 2f)), gap => Assert.InRange(gap, 0.5f, 0.52f));
        Play(8f);
        Assert.All(Gaps(Spawned("BombBox(Clone)", 1f)), gap => Assert.InRange(gap, 0.15f, 0.17f));

        Hold("Horizontal", -1f, 0.6f);
        // After 0.6 s of walking left, the timer shows 30 to 32 in its Color32 colour instead of
        // red.
        Assert.Equal((Color)new Color32(229, 223, 205, 255), timer.color);
        Assert.InRange(float.Parse(timer.text), 30f, 32f);

        // Lifts the immunity, then drops a bomb box on the player: within 0.6 s the player is gone
        // and smoke remains.
        Player.GetComponent<PlayerControls>().levelComplete = false;
        UnityEngine.Object.Instantiate(Find("JGC").GetComponent<JCG>().bombBox, Player.transform.position, Quaternion.identity);
        Play(0.6f);
        Assert.Null(Player);
        Assert.NotNull(Find("Smoke(Clone)"));
    }

    static float[] Gaps(System.Collections.Generic.List<float> times)
    {
        Assert.True(times.Count > 1);
        // Select's index counts from the second element, so times[i] is the one before t; times of
        // 1, 2 and 4 give gaps of 1 and 2.
        return times.Skip(1).Select((t, i) => t - times[i]).ToArray();
    }

    [Fact]
    public void Pause()
    {
        Start("Level1");
        Play(1f);
        // At 1 s, during the elevator ride, "p" does not pause; at about 2.3 s it does.
        Key("p");
        Assert.Equal(1f, Time.timeScale);
        Play(1.3f);
        Key("p");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("PausePanel"));
        Assert.False(Find("Music").GetComponent<AudioSource>().isPlaying);
        string timer = Text("TimerText");
        // Time is stopped, so two seconds of frames leave the countdown text unchanged.
        Play(2f);
        Assert.Equal(timer, Text("TimerText"));
        // One frame of Submit unpauses and restarts the music.
        Hold("Submit", 1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PausePanel"));
        Assert.True(Find("Music").GetComponent<AudioSource>().isPlaying);
        Play(0.1f);
        Key("p");
        // "m" from the pause panel goes to Intro and resets timeScale to 1.
        Key("m");
        Assert.Equal("Intro", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseBlockedAfterDeathAndLoadsTheSave()
    {
        StartLevel();
        Hit("Player", 10f, "EnemyBullet");
        // The player is dead, so "p" leaves time running.
        Key("p");
        Assert.Equal(1f, Time.timeScale);

        Start("Level1");
        // Saved values set before the first frame. "l" from the pause panel loads Level5 from the
        // saved level 4, with score 500 and three lives.
        PlayerPrefs.SetFloat("score", 500f);
        PlayerPrefs.SetFloat("lives", 3f);
        PlayerPrefs.SetFloat("level", 4f);
        Play(EnemiesOut);
        Key("p");
        Key("l");
        Assert.Equal("Level5", Scene);
        Assert.Equal(500f, Run.totalScore);
        Assert.Equal(3f, Run.playerLives);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Pickups()
    {
        StartLevel();
        Immune();
        ClearEnemies();
        // The jump collects BulletMax, raising fire to 6 or 7 shots a second from 2; 13 s later
        // the rate is back to 2.
        Hold("Jump", 1f, 0.1f);
        Play(1f);
        Assert.Null(Find("BulletMax"));
        Input.SetAxis("Fire", 1f);
        Assert.InRange(Spawned("Bullet(Clone)", 1f).Count, 6, 7);
        Input.SetAxis("Fire", 0f);
        Play(13f);
        Input.SetAxis("Fire", 1f);
        Assert.Equal(2, Spawned("Bullet(Clone)", 1f).Count);
    }

    [Fact]
    public void CoffeeSpeedsUpMovesAndShots()
    {
        StartLevel();
        Immune();
        ClearEnemies();
        Hold("Horizontal", -1f, 0.5f);
        float x = PlayerX;
        // After half a second left, 0.25 s covers about 3 units, where the base pace gives about
        // 2; fire rises to 3 shots a second.
        Hold("Horizontal", -1f, 0.25f);
        Assert.Equal(-3f, PlayerX - x, 0.2);
        Input.SetAxis("Fire", 1f);
        Assert.Equal(3, Spawned("Bullet(Clone)", 1f).Count);
    }

    [Fact]
    public void ShieldTakesOneHit()
    {
        StartLevel();
        Hold("Fire", 1f, 0.7f);
        Hold("Horizontal", 1f, 0.3f);
        Hold("Jump", 1f, 0.1f);
        Play(1f);
        GameObject shield = Find("Shield(Clone)");
        Assert.Equal(Player.transform, shield.transform.parent);
        // Two hits half a second apart leave the player alive, and the shield is gone 0.6 s later;
        // a third hit kills.
        Hit("Player", 10f, "EnemyBullet");
        Play(0.5f);
        Hit("Player", 10f, "EnemyBullet");
        Play(0.6f);
        Assert.NotNull(Player);
        Assert.Null(Find("Shield(Clone)"));
        Hit("Player", 10f, "EnemyBullet");
        Play(0.1f);
        Assert.Null(Player);
    }

    [Fact]
    public void ZenDiskCountsAsAnEnemy()
    {
        StartLevel();
        // Walking left for 0.8 s takes the disk for 8888 points. Killing the bot and the demon
        // then completes the level.
        Hold("Horizontal", -1f, 0.8f);
        Assert.Null(Find("ZenDisk(Clone)"));
        Assert.Equal("8888", Text("ScoreText"));
        Hit("Bot(Clone)", 10f);
        Hit("Demon(Clone)", 50f);
        Play(0.1f);
        Assert.NotNull(Find("LevelCompletePanel"));
    }

    [Fact]
    public void Hazards()
    {
        StartLevel();
        // Two seconds of fire break the wall. Walking right for 2.5 s then kills the player, and
        // lives drop from 2 to 1.
        Hold("Fire", 1f, 2f);
        Assert.Null(Find("BreakableWall"));
        Hold("Horizontal", 1f, 2.5f);
        Assert.Null(Player);
        Assert.Equal("1", Text("LifeText"));
    }

    [Theory]
    [InlineData("FallingRock")]
    [InlineData("Spikes")]
    public void EachHazardKills(string hazard)
    {
        StartLevel();
        // Puts the player 1.5 left of the hazard and 0.8 above it, then walks right into it. The
        // falling rock is destroyed by the hit, while the spikes remain.
        Player.transform.position = Find(hazard).transform.position + new Vector3(-1.5f, 0.8f, 0f);
        Hold("Horizontal", 1f, 0.5f);
        Assert.Null(Player);
        Assert.Equal(hazard == "FallingRock", Find(hazard) == null);
    }
}
