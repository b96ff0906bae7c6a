// The engine's part for the plain stand-in: builds, as plain code, each scene the scripts load, with
// the named objects, components, prefabs and public fields the scripts look up. Art and sound are
// blank: a GameObject with no picture, an AudioSource that plays nothing.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // The mixers are assets that every scene shares.
    public static AudioMixer sfxMixer, musicMixer;

    /// <summary>A fresh engine, the LevelInfos object kept across loads, then the named scene loaded
    /// the way every later load goes.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        Engine.sceneBuilder = Build;
        sfxMixer = new AudioMixer();
        musicMixer = new AudioMixer();
        new GameObject("LevelInfos", typeof(LevelsInfo));
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    static void Build(string scene)
    {
        switch (scene)
        {
            case "LevelComplete": LevelComplete(); break;
            case "Save": Save(); break;
            case "Load": Load(); break;
            case "Options": Options(); break;
            case "SoundOptions": SoundOptions(); break;
            case "Controls": Controls(); break;
            case "Credits": Credits(); break;
            case "Debug": DebugMenu(); break;
            default:
                // Intro, Info, GameOver and GameComplete hold no script of these.
                if (scene.StartsWith("Level"))
                {
                    Level();
                }
                break;
        }
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0f);
        return o;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject o = Obj(name, tag: tag);
        o.isPrefab = true;
        return o;
    }

    static GameObject Box(GameObject o, float width, float height, bool trigger = false, float offsetY = 0f)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, offsetY);
        box.isTrigger = trigger;
        return o;
    }

    static GameObject Body(GameObject o, float mass, float gravityScale, float drag = 0f)
    {
        Rigidbody2D body = o.AddComponent<Rigidbody2D>();
        body.mass = mass;
        body.gravityScale = gravityScale;
        body.drag = drag;
        return o;
    }

    static Animator Anim(GameObject o, params (float, string)[] clipEvents)
    {
        Animator animator = o.AddComponent<Animator>();
        animator.clipEvents.AddRange(clipEvents);
        return animator;
    }

    static AudioSource Sound(GameObject o) => o.AddComponent<AudioSource>();

    static Text Label(string name, GameObject parent, string text, float y = 0f, bool active = true)
    {
        Text label = Obj(name, parent, 0f, y).AddComponent<Text>();
        label.text = text;
        label.gameObject.SetActive(active);
        return label;
    }

    static GameObject Selector(string name, float x, float y)
    {
        var selector = new GameObject(name, typeof(RectTransform));
        selector.transform.localPosition = new Vector3(x, y, 0f);
        return selector;
    }

    static string Words(string name) => Regex.Replace(name, "\\B[A-Z]", " $0").ToUpper();

    /// <summary>A menu script with its selector at the first row and a label for each row, 100 apart.</summary>
    static T Menu<T>(string name, float selectorY, params string[] rows) where T : MonoBehaviour
    {
        GameObject menu = Obj(name);
        Selector("UISelector", 0f, selectorY);
        for (int i = 0; i < rows.Length; i++)
        {
            Label(rows[i], menu, Words(rows[i]), selectorY - 100f * i);
        }
        return menu.AddComponent<T>();
    }

    static GameObject Blast(GameObject o, GameObject smoke, float fuse)
    {
        o.AddComponent<PlayerOnlyExplosion>().smokePrefab = smoke;
        Anim(o, (fuse, "MakeSmoke"), (fuse + 0.1f, "DestroyMyself"));
        return o;
    }

    static T Pickup<T>(string name, float x, float y) where T : MonoBehaviour
    {
        GameObject pickup = Box(Obj(name, null, x, y), 0.8f, 0.8f, true);
        pickup.AddComponent<SpriteRenderer>();
        return pickup.AddComponent<T>();
    }

    static void Level()
    {
        GameObject smoke = Prefab("Smoke");
        GameObject sparkle = Prefab("Sparkle");
        GameObject bullet = Box(Body(Prefab("Bullet", "Bullet"), 4f, 0f), 0.2f, 0.2f);
        bullet.AddComponent<BulletController>();
        GameObject botBullet = Box(Body(Prefab("BotBullet", "EnemyBullet"), 4f, 0f), 0.2f, 0.2f);
        botBullet.AddComponent<BotBulletController>();
        GameObject boulder = Box(Body(Prefab("Boulder", "EnemyBullet"), 2f, 1f), 0.6f, 0.6f);
        boulder.AddComponent<DemonBulletController>();
        GameObject bombBox = Blast(Box(Prefab("BombBox"), 1.5f, 1.5f, true), smoke, 0.5f);
        GameObject bomb = Blast(Box(Body(Prefab("Bomb"), 1f, 1f), 0.5f, 0.5f), smoke, 1.5f);
        Box(Obj("Blast", bomb), 1.2f, 1.2f, true);

        GameObject bot = Box(Body(Prefab("Bot", "Enemy"), 1f, 1f), 1f, 1.5f);
        bot.AddComponent<BotController>().enemyBulletPrefab = botBullet;
        Anim(Obj("AnimBot", bot));
        Box(Obj("Hitbox", bot, tag: "DAM"), 1f, 1.5f);

        GameObject demon = Box(Body(Prefab("Demon", "Enemy"), 20f, 5f, 5f), 1.5f, 2f);
        DemonController demonScript = demon.AddComponent<DemonController>();
        demonScript.bulletPrefab = boulder;
        demonScript.hitFx = Sound(demon);
        Anim(Obj("AnimDemon", demon));
        Obj("Exit", demon, -1.2f, 0.5f);
        Box(Obj("Hitbox", demon, tag: "DAM"), 1.5f, 2f);

        GameObject zenDisk = Box(Prefab("ZenDisk"), 0.8f, 0.8f, true);
        zenDisk.AddComponent<ZenDiskController>();

        GameObject shield = Prefab("Shield");
        SpecialBulletBlocker blocker = shield.AddComponent<SpecialBulletBlocker>();
        blocker.loseFX = Sound(shield);
        Anim(shield);
        shield.AddComponent<SpriteRenderer>();

        GameObject ground = Obj("Ground");
        Box(Obj("wall-l", ground, -40.5f, 8f, "Ground"), 1f, 30f);
        Box(Obj("wall-r", ground, 40.5f, 8f, "Ground"), 1f, 30f);
        Box(Obj("base", ground, 0f, -7f, "Ground"), 82f, 1f);

        // The player stands in the elevator, which lifts them 6.1 onto the ground.
        GameObject player = Body(Obj("Player", null, 0f, -11.5f), 20f, 10f);
        player.AddComponent<PlayerControls>().bulletPrefab = bullet;
        Anim(Obj("AnimatedPlayer", player));
        Box(Obj("PlayerBody", player, tag: "Player"), 0.8f, 1.5f, false, -0.3f);
        GameObject elevator = Obj("Elevator", null, 0f, -13.05f);
        elevator.AddComponent<ElevatorController>();
        Box(Obj("Floor", elevator), 3f, 1f);
        Anim(Obj("rbow2", elevator));
        Anim(Obj("rbow3", elevator));
        Obj("ElevatorShaft", null, 0f, -9f);

        JCG jcg = Obj("JGC").AddComponent<JCG>();
        jcg.bombBox = bombBox;
        jcg.playerDieSound = Sound(jcg.gameObject);
        jcg.levelCompleteSound = Sound(jcg.gameObject);
        jcg.enemyDieSound = Sound(jcg.gameObject);
        jcg.playerDieChime = Sound(jcg.gameObject);

        GameObject ui = Obj("UI");
        Label("ScoreText", ui, "");
        Label("TimerText", ui, "");
        Label("LifeText", ui, "");
        GameObject pausePanel = Obj("PausePanel", ui);
        pausePanel.AddComponent<PausedControls>();
        Label("Paused", pausePanel, "PAUSED: L LOAD, M MENU");
        Label("LevelCompleteBanner", Obj("LevelCompletePanel", ui), "LEVEL COMPLETE");
        Label("NewHighScoreBanner", Obj("NewHighScorePanel", ui), "NEW HIGH SCORE");
        foreach (Transform panel in ui.GetComponentsInChildren<Transform>())
        {
            panel.gameObject.SetActive(!panel.gameObject.name.EndsWith("Panel"));
        }
        Obj("TSUI");

        GameObject cam = Obj("MainCam");
        cam.transform.localPosition = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();
        cam.AddComponent<CamCon>();
        GameObject music = Obj("Music");
        music.AddComponent<MusicController>().song = Sound(music);
        MixerSetup mixers = Obj("Mixers").AddComponent<MixerSetup>();
        mixers.sfxMixer = sfxMixer;
        mixers.musicMixer = musicMixer;

        GameObject spawns = Obj("EnemySpawns");
        Obj("BotSpawn", spawns, 8f, -5.7f).AddComponent<SpawnPoint>().enemy = bot;
        Obj("DemonSpawn", spawns, -12f, -5.45f).AddComponent<SpawnPoint>().enemy = demon;
        Obj("ZenDiskSpawn", spawns, -7f, -5.5f).AddComponent<SpawnPoint>().enemy = zenDisk;

        GameObject bomber = Box(Body(Obj("BombDropper", null, 38f, 3f, "Enemy"), 1f, 0f), 1.5f, 1f);
        bomber.AddComponent<BombDropperController>().bombPrefab = bomb;
        Anim(Obj("AnimatedBomber", bomber));

        Pickup<SpecialBulletMax>("BulletMax", 0f, -2.5f).fxTriangle = sparkle;
        Pickup<SpecialCoffee>("Coffee", -3f, -5.5f).fxTriangle = sparkle;
        Pickup<SpecialTime>("TimePickup", -5f, -5.5f);
        SpecialInvincible invincible = Pickup<SpecialInvincible>("Invincible", 3f, -2.5f);
        invincible.protector = shield;
        invincible.fxShot = sparkle;

        Box(Obj("BreakableWall", null, 12f, -5f, "Breakable"), 1f, 3f).AddComponent<BreakWallController>();
        Box(Obj("Slider", null, 15f, -6f), 1f, 1f).AddComponent<SliderContact>();
        Box(Obj("FallingRock", null, 18f, -6f), 1f, 1f).AddComponent<PlayerTenDamCollide>();
        Box(Obj("Spikes", null, 21f, -6.25f), 1f, 0.5f).AddComponent<PlayerDeathOnContact>();
    }

    static void LevelComplete()
    {
        ELC elc = Menu<ELC>("ELC", -45f, "NextLevel", "Save");
        elc.countDown = Label("TimeLeft", elc.gameObject, "");
        elc.scoreNumber = Label("Score", elc.gameObject, "");
        elc.livesText = Label("Lives", elc.gameObject, "");
        elc.tickerFX = Sound(elc.gameObject);
        elc.panelTSUI = Obj("TSUI");
    }

    static void Save()
    {
        SGC sgc = Menu<SGC>("SGC", 100f, "SaveAndContinue", "SaveAndQuit", "Continue");
        sgc.livesText = Label("Lives", sgc.gameObject, "");
        sgc.scoreText = Label("Score", sgc.gameObject, "");
        sgc.levelText = Label("Level", sgc.gameObject, "");
        sgc.cheatScoreText = Label("CheatsUsed", sgc.gameObject, "CHEATED", 0f, false).gameObject;
        sgc.panelTSUI = Obj("TSUI");
    }

    static void Load()
    {
        LGC lgc = Menu<LGC>("LGC", 100f, "LoadGame", "DeleteSave", "Back");
        lgc.livesText = Label("Lives", lgc.gameObject, "");
        lgc.scoreText = Label("Score", lgc.gameObject, "");
        lgc.levelText = Label("Level", lgc.gameObject, "");
        lgc.cheatsText = Label("CheatsUsed", lgc.gameObject, "CHEATED", 0f, false).gameObject;
        lgc.panelTSUI = Obj("TSUI");
    }

    static void Options()
    {
        OGC ogc = Menu<OGC>("OGC", 110f, "SoundOptions", "DeleteHighScore", "EnableCheats", "Info", "Controls", "Credits", "Return");
        Label("CheatsIcon", ogc.gameObject, "CHEATS ON");
        ogc.selectObj = GameObject.Find("UISelector");
        ogc.deleteScreen = Label("DeleteScreen", ogc.gameObject, "DELETE HIGH SCORE? CONFIRM, OR ENTER TO CANCEL", 0f, false).gameObject;
        ogc.panelTSUI = Obj("TSUI");
    }

    static void SoundOptions()
    {
        SoundSettingsController sound = Menu<SoundSettingsController>("SoundSettings", 0f, "Effects", "Music", "Mute", "Return");
        Label("MuteIcon", sound.gameObject, "MUTED");
        for (int i = 1; i <= 5; i++)
        {
            Label("sfx" + i, sound.gameObject, "#");
            Label("m" + i, sound.gameObject, "#");
        }
        sound.sfxMixer = sfxMixer;
        sound.musicMixer = musicMixer;
        sound.clickSound = Sound(sound.gameObject);
        sound.panelTSUI = Obj("TSUI");
    }

    static void Controls()
    {
        GameObject controls = Obj("ControlsScene");
        ControlsSceneController script = controls.AddComponent<ControlsSceneController>();
        script.keyControls = Label("KeyControls", controls, "KEYS: ARROWS MOVE, JUMP, FIRE, ENTER").gameObject;
        script.touchControls = Label("TouchControls", controls, "TOUCH: LEFT, RIGHT, JUMP, SHOOT BUTTONS").gameObject;
    }

    static void Credits()
    {
        GameObject credits = Obj("Credits");
        credits.AddComponent<CreditsController>();
        Label("CreditsText", credits, "CREDITS: GoToWebsite OPENS THE SITE");
    }

    static void DebugMenu()
    {
        DMC dmc = Obj("DMC").AddComponent<DMC>();
        dmc.scoreText = Label("Score", dmc.gameObject, "");
        dmc.livesText = Label("Lives", dmc.gameObject, "");
        GameObject levelPanel = Obj("LevelSelectPanel", dmc.gameObject);
        dmc.levelNo = Label("LevelNo", levelPanel, "");
        levelPanel.SetActive(false);
        dmc.levelSelectPanel = levelPanel;
        dmc.keysSelector = Selector("KeysSelector", -400f, 200f);
        string[] buttons = { "TenLives", "Points", "LevelSelect", "SaveGame", "LoadGame", "Intro" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Label(buttons[i], dmc.gameObject, Words(buttons[i]), i < 3 ? 200f : -240f);
        }
    }
}
