/*
 * Runs a single level: a countdown clock, the score and lives readouts, pausing, enemy spawning
 * and counting, and the move to the next scene on a win or a death. Start looks up UI and scene
 * objects by name. It schedules SpawnEnemies after 2.1 s and a refresh of score and lives from
 * LevelInfos after 0.1 s. Update works out the time left from setClock, polls the pause and cheat
 * keys, and once 30 s or less remain drops bomb boxes faster as the clock runs down. Other objects
 * report in through the interface methods, and the damage scripts read the static playerIsDead
 * flag so a dead player takes no more hits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JCG : MonoBehaviour, IPlayerDied, IEnemyEliminated, IAddPoints, IScoreLifeUpdate, IOneUp {
	
    GameObject player;
    Text scoreText;
    Text timerText;
    Text lifeText;

    float score;
    float timer;
    float lives;
    /// <summary>
    /// Time.time at which the clock reaches zero; timer is always derived as setClock minus
    /// Time.time, so AddTime only needs to push this later.
    /// </summary>
    float setClock;
    public GameObject bombBox;
    Vector3 bombBoxPos;
    /// <summary>
    /// Horizontal range for bomb drops, kept one unit inside the left and right walls.
    /// </summary>
    float minX, maxX;
    /// <summary>
    /// Holds off the next DropBomb until UnBlockBombBlock clears it after the delay chosen for the
    /// current time bracket.
    /// </summary>
    bool bombBlock;
    bool cheatsEnabled;

    GameObject pausePanel;
    bool isPaused;
    /// <summary>
    /// Makes one press of Submit toggle pause once; it is cleared only when the Submit axis reads 0
    /// again.
    /// </summary>
    bool pauseBlock;
    bool timerOn = true;

    public static bool playerIsDead;

    GameObject levelCompletePanel;
    public AudioSource playerDieSound;
    GameObject newHighScorePanel;
    public AudioSource levelCompleteSound;
    public AudioSource enemyDieSound;
    public AudioSource playerDieChime;

    GameObject musicControl;

    public Transform[] enemySpawns;
    GameObject spawnsHolder;
    public GameObject[] enemies;
    GameObject[] aliveEnemies;
    /// <summary>
    /// Counted up once per spawn point and down once per EnemyEliminated call; reaching exactly 0
    /// completes the level.
    /// </summary>
    float enemyCount;

    /// <summary>
    /// Keeps pause unavailable until SpawnEnemies has run.
    /// </summary>
    bool elevatorPauseBlock = true;
	
    void Start () 
    {
        player = GameObject.Find("Player");
        playerIsDead = false;

        // The level starts with 90 seconds on the clock.
        setClock = Time.time + 90f;

        scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        timerText = GameObject.Find("TimerText").GetComponent<Text>();
        lifeText = GameObject.Find("LifeText").GetComponent<Text>();
        
        newHighScorePanel = GameObject.Find("UI").transform.Find("NewHighScorePanel").gameObject;

        // Lives and score are still 0 here; the ScoreLifeUpdate call scheduled below replaces them
        // with the LevelInfos values.
        lifeText.text = lives.ToString ("0");
        scoreText.text = score.ToString ("0");

        pausePanel = GameObject.Find("UI").transform.Find("PausePanel").gameObject;

        spawnsHolder = GameObject.Find("EnemySpawns");

        // GetComponentsInChildren also returns the holder's own Transform at index 0, which is why
        // SpawnEnemies starts at 1.
        enemySpawns = (spawnsHolder.GetComponentsInChildren<Transform>());
        Invoke("SpawnEnemies", 2.1f);

        levelCompletePanel = GameObject.Find("UI").transform.Find("LevelCompletePanel").gameObject;

        Invoke("ScoreLifeUpdate", .1f);

        minX = GameObject.Find("Ground").transform.Find("wall-l").transform.position.x + 1f;
        maxX = GameObject.Find("Ground").transform.Find("wall-r").transform.position.x - 1f;
        
        // A missing key reads as 0, so cheats stay off unless the stored value is exactly 1.
        cheatsEnabled = (PlayerPrefs.GetFloat("cheatsEnabled") == 1) ? true : false;

        musicControl = GameObject.Find("Music");
	}

    public void SpawnEnemies()
    {
        // Example: a holder with 5 child spawn points gives an array of length 6, so 5 Spawn calls
        // and enemyCount 5. Each child must carry an ISpawn component.
        for(int i = 1; i < enemySpawns.Length; i++)
        {
            enemySpawns[i].gameObject.GetComponent<ISpawn>().Spawn();
            enemyCount++;
        }
        Destroy(spawnsHolder);
        elevatorPauseBlock = false;
    }

    void Update () 
    {
        // The clock stops once the level is complete, and while paused.
        if (timerOn && !isPaused)
        {
            timer = setClock - Time.time;
        }

        // The P key works through the same pauseBlock guard; it is released in the same frame as
        // long as Submit is not held.
        if (Input.GetAxisRaw("Submit") == 1 || Input.GetKeyDown("p"))
        {
            PressPause();
        }
        if (Input.GetAxisRaw("Submit") == 0)
        {
            UnpressPause();
        }
        if (Input.GetKeyDown("x"))
        {
            PressX();
        }

        scoreText.text = score.ToString ("0");
        timerText.text = timer.ToString ("0");

        // This fires on every frame in which bombBlock is clear, so the spacing between bombs
        // comes entirely from the UnBlockBombBlock delays.
        if(timer <= 30f && !bombBlock)
        {
            DropBomb();
        }
	}

    public void PressPause()
    {
        if (!pauseBlock && !elevatorPauseBlock && !playerIsDead)
        {
            PauseToggle();
            pauseBlock = true;
        }
    }
    public void UnpressPause ()
    {
        pauseBlock = false;
    }
    public void PressX ()
    {
        if (cheatsEnabled)
        {
            SceneManager.LoadScene("Debug");
        }
    }

    void DropBomb ()
    {
        bombBlock = true;
        bombBoxPos = new Vector3 (Random.Range(minX, maxX), Random.Range(-5.5f, 4.5f), 0f);
        Instantiate (bombBox, bombBoxPos, new Quaternion (0f, 0f, 0f, 0f));
        // Delay by time left: 30 to 20 s gives 1 s, under 20 down to above 10 gives 0.5 s, and
        // under 10 gives 0.15 s. Example: at 15 s left the next bomb can fall 0.5 s later.
        if (timer <= 30f && timer >= 20f)
        {
            Invoke("UnBlockBombBlock", 1f);
            timerText.color = Color.red;
        }

        if (timer < 20f && timer > 10f)
        {
            Invoke("UnBlockBombBlock", 0.5f);
        }

        if (timer < 10f)
        {
            Invoke("UnBlockBombBlock", 0.15f);
        }
    }

    void UnBlockBombBlock ()
    {
        bombBlock = false;
    }

    public void PauseToggle()
    {
        if (!isPaused)
        {
            // A time scale of 0 also stalls physics and pending Invoke calls until unpaused.
            Time.timeScale = 0f;
            pausePanel.SetActive(true);
            musicControl.GetComponent<MusicController>().MusicPause();
        }
        else
        {
            Time.timeScale = 1f;
            pausePanel.SetActive(false);
            musicControl.GetComponent<MusicController>().MusicUnPause();
        }
        isPaused = !isPaused;
    }

    public void LoadData()
    {
        // The time scale is reset before loading, since this can be reached from the paused menu.
        Time.timeScale = 1f;

        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore = PlayerPrefs.GetFloat("score");
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives = PlayerPrefs.GetFloat("lives");
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().levelsComplete = PlayerPrefs.GetFloat("level");
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().cheatScore = PlayerPrefs.GetFloat("cheatSaveScore");
        GameObject.Find("LevelInfos").GetComponent<ILoadNextLevel>().LoadNextLevel();
    }

    public void BackToMainMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Intro");
    }

    public void AddPoints(float pointsToAdd)
    {
        score += pointsToAdd;
    }

    /// <summary>
    /// Example: with 25 s left, a 25 s pickup leaves 50 s; that is over 30, so the red clock colour
    /// set by DropBomb goes back to normal and bombs stop.
    /// </summary>
    public void AddTime(float timeToAdd)
    {
        setClock += timeToAdd;
        if (setClock - Time.time > 30)
        {
            timerText.color = new Color32 (229, 223, 205, 255);
        }
    }

    public void ScoreLifeUpdate ()
    {
        lives = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives;
        lifeText.text = lives.ToString ("0");
        score = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore;
        scoreText.text = score.ToString ("0");
    }

    public void OneUp()
    {
        lives = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives;
        lifeText.text = lives.ToString ("0");
    }

    /// <summary>
    /// Every call counts as one enemy gone, whoever makes it, and adds its points to the score.
    /// </summary>
    public void EnemyEliminated(float pointsToAdd)
    {
        enemyCount--;
        enemyDieSound.Play();
        score += pointsToAdd;
        if (enemyCount == 0)
        {
            levelCompleteSound.Play();
            timerOn = false;
            levelCompletePanel.SetActive(true);

            // A living player gets the level-complete animation and a 3 s wait; if the player is
            // already dead, the scene changes at once.
            if (!playerIsDead)
            {
                player.GetComponent<PlayerControls>().CompleteLevel();
                musicControl.GetComponent<MusicController>().MusicOff();
                Invoke("GoToLevelComplete", 3f);
            }
            else
            {
                GoToLevelComplete();
            }
        }
    }

    public void PlayerDied()
    {
        playerIsDead = true;
        musicControl.GetComponent<MusicController>().MusicOff();
        playerDieSound.Play();
        playerDieChime.Play();
        // Records the time left and the score in LevelInfos before the life is taken away.
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().FillLevelInfos (timer, score, 0f);

        // Each object tagged Enemy, and the camera, must carry an IStopHunt component.
        aliveEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < aliveEnemies.Length; i++)
        {
            aliveEnemies[i].GetComponent<IStopHunt>().StopHunt();
        }
        GameObject.Find("MainCam").GetComponent<IStopHunt>().StopHunt();
        
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().PlayerLoseLife();
        // Lives are read back after PlayerLoseLife, so the check below sees the new count.
        lives = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives;
        lifeText.text = lives.ToString ("0");

        // With lives left, the level is reloaded after 2 s through LevelReset; at zero, the game
        // ends after 1.5 s, and a high score is saved first if one was beaten.
        if (lives > 0)
        {
            Invoke ("LevelReset", 2f);
        }
        else
        {
            if (score > PlayerPrefs.GetFloat("topScore"))
            {
                newHighScorePanel.SetActive(true);
                GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().SetHighScore(score);
            }
            Invoke("GameOver", 1.5f);
        }
    }
    public void GoToLevelComplete()
    {
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().FillLevelInfos(timer, score, 0f);
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().LevelCompleteAdd();
        // The scene named Level27 counts as the final level and leads to the game-complete scene
        // instead.
        if (SceneManager.GetActiveScene().name == "Level27")
        {
            GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().BeatGame();
            SceneManager.LoadScene("GameComplete");
        }
        else
        {
            SceneManager.LoadScene("LevelComplete");
        }
    }

    public void LevelReset()
    {
        GameObject.Find("LevelInfos").GetComponent<ILoadNextLevel>().LoadNextLevel();
    }

    public void GameOver()
    {
        SceneManager.LoadScene("GameOver");
    }
}
