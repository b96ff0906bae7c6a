/*
 * Menu for continuing a saved game. It shows the lives, score and level stored in PlayerPrefs and
 * lets a selector pick one of three rows at local heights 100, 0 and -100. Update reads the
 * selector's height each frame and routes Submit and Vertical axis input to the public Press
 * methods. Each move sets pauseSelector and clears it 0.16 s later through UnPauseSelector, so a
 * held key steps one row at a time. The top row continues from the saved data, the middle row
 * wipes it, and the bottom row returns to the Intro scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LGC : MonoBehaviour
{
    public Text livesText;
    public Text scoreText;
    public Text levelText;

    private bool pauseSelector;
    private float selectorY;
    private Transform selectorRect;
    public GameObject cheatsText;
    public GameObject panelTSUI;

    // Start is called before the first frame update
    void Start()
    {
        selectorRect = GameObject.Find("UISelector").GetComponent<RectTransform>();

        // ToString("0") rounds to a whole number, so a stored 2.6 shows as 3.
        livesText.text = PlayerPrefs.GetFloat("lives").ToString("0");
        scoreText.text = PlayerPrefs.GetFloat("score").ToString("0");
        levelText.text = PlayerPrefs.GetFloat("level").ToString("0");

        if(PlayerPrefs.GetFloat("cheatSaveScore") == 1)
        {
            cheatsText.SetActive(true);
        }
        if(PlayerPrefs.GetFloat("touchControls") == 1)
        {
            panelTSUI.SetActive(false);
        }

        // Input is ignored for the first 0.16 s after the scene starts.
        pauseSelector = true;
        Invoke("UnPauseSelector", 0.16f);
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
        // The move is allowed only from the middle or bottom row. At height 100 the test fails, so
        // the selector never rises above the top row.
        if(selectorY <= 0 && !pauseSelector)
        {
            selectorRect.localPosition = selectorRect.localPosition + new Vector3(0, 100, 0);
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }
    public void PressDown()
    {
        // The move is allowed only from the top or middle row, so -100 is the lowest row.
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
                LoadData();
            }
            else if(selectorY == 0)
            {
                DeleteData();
                SceneManager.LoadScene("Intro");
            }
            else if(selectorY == -100)
            {
                SceneManager.LoadScene("Intro");
            }
        }
    }
    public void UnPauseSelector()
    {
        pauseSelector = false;
    }
    public void LoadData()
    {
        // The saved values are copied into the LevelsInfo object before LoadNextLevel is called on
        // that same object.
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore = PlayerPrefs.GetFloat("score");
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives = PlayerPrefs.GetFloat("lives");
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().levelsComplete = PlayerPrefs.GetFloat("level");
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().cheatScore = PlayerPrefs.GetFloat("cheatSaveScore");


        GameObject.Find("LevelInfos").GetComponent<ILoadNextLevel>().LoadNextLevel(); 
    }

    public void DeleteData()
    {
        // These are the values of a fresh game: score 0, level 0, cheat flag off and 2 lives.
        PlayerPrefs.SetFloat("score", 0);
        PlayerPrefs.SetFloat("lives", 2);
        PlayerPrefs.SetFloat("level", 0);
        PlayerPrefs.SetFloat("cheatSaveScore", 0);
    }
}
