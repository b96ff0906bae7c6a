/*
 * Runs the end-of-level tally: after a 1.2 s wait it moves the remaining time into the score one
 * point per frame, saves the result to LevelsInfo, and then shows a two-row selector for the next
 * level or the Save scene. Input is polled every frame in Update and debounced by pauseSelector;
 * PressUp, PressDown and PressEnter do nothing until the tally ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ELC : MonoBehaviour
{
    public Text countDown;
    public Text scoreNumber;
    public Text livesText;
    private float timeLeft;
    private float scoreFromPrevious;
    private float totalScore;
    private bool waitALittle;
    private float nextLevel;
    private float playerLives;
    private bool enablePressNext;
    private bool pauseSelector;
    private float selectorY;
    private Transform selectorRect; 
    private GameObject selectorObj;
    public AudioSource tickerFX;

    public GameObject panelTSUI;

    void Start()
    {
        //Get Info
        scoreFromPrevious = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore;
        timeLeft = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().timeRemaining;
        playerLives = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives;
        //Display Info
        scoreNumber.text = scoreFromPrevious.ToString("0");
        countDown.text = timeLeft.ToString("0");
        //Save Rounded
        totalScore = Mathf.Round(scoreFromPrevious);
        // Counting uses rounded values: 37.6 s and 1200 points become 38 and 1200, ending at 0 and
        // 1238 after 38 frames.
        timeLeft = Mathf.Round(timeLeft);
        //Logic
        Invoke("NoMoreWait", 1.2f);
        waitALittle = true;
        //LifeCounter
        livesText.text = playerLives.ToString("0");
        //SelectorSetUp
        selectorObj = GameObject.Find("UISelector");
        selectorRect = selectorObj.GetComponent<RectTransform>();
        selectorObj.SetActive(false);
        pauseSelector = true;
        Invoke("UnPauseSelector", 0.16f);
        // Only the keyboard preference hides the TSUI panel; a missing key counts as touch.
        if(PlayerPrefs.GetFloat("touchControls") == 1)
        {
            panelTSUI.SetActive(false);
        }
    }

    void Update()
    {
        selectorY = selectorRect.localPosition.y;
        if(timeLeft >= 1 && !waitALittle)
        {
            timeLeft --;
            totalScore ++;
            //Display Info
            scoreNumber.text = totalScore.ToString("0");
            countDown.text = timeLeft.ToString("0");
        }
        // Setting waitALittle again stops both blocks, so FillLevelInfos runs once; it can fire in
        // the same frame as the last decrement.
        if(timeLeft < 1 && !waitALittle)
        {
            waitALittle = true;
            GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().FillLevelInfos(0,totalScore, 0);
            Invoke("AllowNext", 0.1f);
        }
        // Buttons are polled every frame; the lock and enablePressNext keep a held key from acting
        // more than once per 0.16 s.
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
        if(enablePressNext && !pauseSelector)
        {
            selectorRect.localPosition = new Vector3(selectorRect.localPosition.x, -45.0f, 10.0f);
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }
    
    public void PressDown()
    {
        if(enablePressNext && !pauseSelector)
        {
            selectorRect.localPosition = new Vector3(selectorRect.localPosition.x, -145.0f, 10.0f);
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }

    public void PressEnter()
    {
        if(enablePressNext && !pauseSelector)
        {
            // selectorY is read at the start of Update, so this compares against the row values
            // -45 and -145 set by PressUp and PressDown; any other position does nothing.
            if(selectorY == -45.0f)
            {
                GameObject.Find("LevelInfos").GetComponent<ILoadNextLevel>().LoadNextLevel();
            }
            else if(selectorY == -145.0f)
            {
                SceneManager.LoadScene("Save");
            }
        }
    }

    public void UnPauseSelector()
    {
        pauseSelector = false;
    }

    private void NoMoreWait()
    {
        tickerFX.Play();
        waitALittle = false;
    }
    
    private void AllowNext()
    {
        enablePressNext = true;
        selectorObj.SetActive(true);
        tickerFX.Stop();
    }
}
