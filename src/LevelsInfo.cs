using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The run's state, kept on the LevelInfos object across scene loads: score, lives, levels complete,
/// the time left at the last level end, and whether cheats were used.
/// </summary>
public class LevelsInfo : MonoBehaviour, ILoadNextLevel, IOneUp, IAddHundredThousand
{
    public bool introductionOn = true;
    public float totalScore;
    // A new run has two lives, as LGC.DeleteData resets a save to.
    public float playerLives = 2;
    public float levelsComplete;
    public float cheatScore;
    public float timeRemaining;
    private string prevScene;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads the level after the completed ones, so after a lost life the same level loads again.
    /// </summary>
    public void LoadNextLevel()
    {
        SceneManager.LoadScene("Level" + (levelsComplete + 1).ToString("0"));
    }

    public void SetNextLevel(float level)
    {
        levelsComplete = level - 1;
    }

    public void LevelCompleteAdd()
    {
        levelsComplete++;
    }

    /// <summary>
    /// Stores the time left and the score; bonusPoints are added on top of it.
    /// </summary>
    public void FillLevelInfos(float time, float score, float bonusPoints)
    {
        timeRemaining = time;
        totalScore = score + bonusPoints;
    }

    public void PlayerLoseLife()
    {
        playerLives--;
    }

    public void OneUp()
    {
        playerLives++;
    }

    public void AddHundredThousand()
    {
        totalScore += 100000;
    }

    public void UsedCheats()
    {
        cheatScore = 1;
    }

    /// <summary>
    /// Saves the score as topScore, with the run's cheat mark as cheatHighScore.
    /// </summary>
    public void SetHighScore(float score)
    {
        PlayerPrefs.SetFloat("topScore", score);
        PlayerPrefs.SetFloat("cheatHighScore", cheatScore);
        PlayerPrefs.Save();
    }

    public void BeatGame()
    {
        PlayerPrefs.SetFloat("beatGame", 1);
        PlayerPrefs.Save();
    }

    public void TurnOffIntroduction()
    {
        introductionOn = false;
    }

    public void SavePrevScene()
    {
        prevScene = SceneManager.GetActiveScene().name;
    }

    public void LoadPrevScene()
    {
        SceneManager.LoadScene(prevScene);
    }
}
