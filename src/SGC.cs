/*
 * Save menu that shows the lives, score and levels completed held by the LevelsInfo object. It
 * offers three rows at selector heights 100, 0 and -100. Input handling and the 0.16 s lockout
 * work as in the other menus. The top row saves and then continues, the middle row saves and then
 * returns to Intro, and the bottom row continues without saving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SGC : MonoBehaviour
{

    public Text livesText;
    public Text scoreText;
    public Text levelText;

    private bool pauseSelector;
    private float selectorY;
    private Transform selectorRect;
    public GameObject cheatScoreText;
    public GameObject panelTSUI;

    // Start is called before the first frame update
    void Start()
    {
        selectorRect = GameObject.Find("UISelector").GetComponent<RectTransform>();

        livesText.text = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives.ToString("0");
        scoreText.text = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore.ToString("0");
        levelText.text = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().levelsComplete.ToString("0");
        pauseSelector = true;

        // A cheatScore of exactly 1 shows the cheat notice. SaveData also stores this value as
        // cheatSaveScore.
        if(GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().cheatScore == 1)
        {
            cheatScoreText.SetActive(true);
        }

        Invoke("UnPauseSelector", 0.16f);

        if(PlayerPrefs.GetFloat("touchControls") == 1)
        {
            panelTSUI.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        selectorY = selectorRect.localPosition.y;

        if(Input.GetAxisRaw("Submit") == 1)
        {
            PressEnter();
        }
        if(Input.GetAxisRaw("Vertical") == 1)
        {
            PressUp();
        }
        if(Input.GetAxisRaw("Vertical") == -1)
        {
            PressDown();
        }
    }

    public void PressUp()
    {
        // The bounds match the load menu: the selector moves up only from 0 or -100 and down only
        // from 100 or 0.
        if(selectorY <= 0 && !pauseSelector)
        {
            selectorRect.localPosition = selectorRect.localPosition + new Vector3(0, 100, 0);
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }
    public void PressDown()
    {
        if(selectorY >= 0 && !pauseSelector)
        {
            selectorRect.localPosition = selectorRect.localPosition + new Vector3(0, -100, 0);
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }
    public void PressEnter()
    {
        if(!pauseSelector)
        {
            if(selectorY == 100)
            {
                SaveData();
                // SaveData runs first, so PlayerPrefs hold the current values before the scene
                // changes.
                GameObject.Find("LevelInfos").GetComponent<ILoadNextLevel>().LoadNextLevel(); 
            }
            else if(selectorY == 0)
            {
                SaveData();
                SceneManager.LoadScene("Intro");
            }
            else if(selectorY == -100)
            {
                // This row continues without touching PlayerPrefs, so any earlier save stays as it
                // was.
                GameObject.Find("LevelInfos").GetComponent<ILoadNextLevel>().LoadNextLevel(); 
            }
        }
    }

    public void UnPauseSelector()
    {
        pauseSelector = false;
    }

    public void SaveData()
    {
        // The keys here mirror LGC.LoadData one for one, so a saved game loads back into the same
        // LevelsInfo fields. PlayerPrefs.Save then writes them to disk at once.
        PlayerPrefs.SetFloat("score", GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore);
        PlayerPrefs.SetFloat("lives", GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives);
        PlayerPrefs.SetFloat("level", GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().levelsComplete);
        PlayerPrefs.SetFloat("cheatSaveScore", GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().cheatScore);
        PlayerPrefs.Save();
    }
}
