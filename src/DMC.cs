/*
 * Drives a menu with a keyboard selector that moves over a three-by-two grid of buttons and, in a
 * second mode, a level picker. Each input takes a short lock through pauseSelector that
 * UnpauseSelector releases, so a held key steps once per 0.2 s in the grid or once per 0.11 s in
 * the picker. The actions read and change LevelsInfo on the LevelInfos object; the points, lives
 * and level-jump actions also call its UsedCheats.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DMC : MonoBehaviour
{
    public GameObject levelSelectPanel;
    public Text scoreText;
    public Text livesText;
    public bool selectingLevel = false;
    public Text levelNo;
    private float levelToLoad;

    public GameObject keysSelector;
    private bool noTouchControl;
    private bool pauseSelector;
    private RectTransform keyRect;
    
    void Start()
    {
        levelToLoad = 1.0f;
        keyRect = keysSelector.GetComponent<RectTransform>();
        livesText.text = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives.ToString("0");
        scoreText.text = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore.ToString("0");
        pauseSelector = true;
        Invoke("UnpauseSelector", 0.2f);
        // Under the touch preference, including a missing key, the selector is hidden and every
        // grid branch in Update is skipped; the level picker branches do not check this flag.
        if(PlayerPrefs.GetFloat("touchControls") == 0)
        {
            keysSelector.SetActive(false);
            noTouchControl = false;
        }
        else
        {
            noTouchControl = true;
        }
    }

    void Update()
    {
        if(noTouchControl && Input.GetAxisRaw("Horizontal") != 0 && !pauseSelector && !selectingLevel)
        {
            // Setting the lock here also makes the vertical and submit branches below skip this
            // frame, so horizontal input wins when both axes are held.
            pauseSelector = true;
            // Columns sit at -400, 0 and 400, and a step that would leave that range is dropped;
            // from 400, pressing right gives 800 and nothing moves.
            if(keyRect.localPosition.x + Input.GetAxisRaw("Horizontal") * 400.0f <= 400.0f )
            {
                if(keyRect.localPosition.x + Input.GetAxisRaw("Horizontal") * 400.0f >= -400.0f)
                {
                    keyRect.localPosition = new Vector3(Input.GetAxisRaw("Horizontal") * 400.0f, 0.0f, 0.0f) + keyRect.localPosition;
                }
            }
            Invoke("UnpauseSelector",0.2f);
        }
        if(noTouchControl && Input.GetAxisRaw("Vertical") != 0 && !pauseSelector && !selectingLevel)
        {
            pauseSelector = true;
            // Rows sit at 200 and -240, one 440 step apart: from 200, down gives -240 and moves,
            // while a second down would give -680 and is dropped.
            if(keyRect.localPosition.y + Input.GetAxisRaw("Vertical") * 440.0f <= 200.0f )
            {
                if(keyRect.localPosition.y + Input.GetAxisRaw("Vertical") * 440.0f >= -240.0f)
                {
                    keyRect.localPosition = new Vector3(0.0f, Input.GetAxisRaw("Vertical") * 440.0f, 0.0f) + keyRect.localPosition;
                }
            }
            Invoke("UnpauseSelector",0.2f);
        }
        
        if(noTouchControl && Input.GetAxisRaw("Submit") == 1 && !pauseSelector && !selectingLevel)
        {
            pauseSelector = true;
            Invoke("UnpauseSelector", 0.2f);
            // The action is picked by exact position, which works only while the selector sits on
            // the grid values above.
            if(keyRect.localPosition.y == 200.0f)
            {
                if(keyRect.localPosition.x == 0.0f)
                {
                    GoPoints();
                }
                if(keyRect.localPosition.x == -400.0f)
                {
                    GoLifeBonus();
                }
                if(keyRect.localPosition.x == 400.0f)
                {
                    keysSelector.SetActive(false);
                    pauseSelector = true;
                    Invoke("UnpauseSelector", 0.2f);
                    GoLevelSelect();
                }
            }
            if(keyRect.localPosition.y == -240.0f)
            {
                if(keyRect.localPosition.x == 0.0f)
                {
                    GoLoad();
                }
                if(keyRect.localPosition.x == -400.0f)
                {
                    GoSaveGame();
                }
                if(keyRect.localPosition.x == 400.0f)
                {
                    GoIntro();
                }
            }
        }

        // Picker keys work whether or not touch controls are set; in the frame the picker opens,
        // the lock set there keeps these branches from firing.
        if(selectingLevel && !pauseSelector && Input.GetAxisRaw("Vertical") == 1)
        {
            pauseSelector = true;
            Invoke("UnpauseSelector", 0.11f);
            UpLevel();
        }
        if(selectingLevel && !pauseSelector && Input.GetAxisRaw("Vertical") == -1)
        {
            pauseSelector = true;
            Invoke("UnpauseSelector", 0.11f);
            DownLevel();
        }
        if(selectingLevel && !pauseSelector && Input.GetAxisRaw("Submit") == 1)
        {
            pauseSelector = true;
            Invoke("UnpauseSelector", 0.11f);
            PressOK();
        }
    }

    public void PressOK()
    {
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().UsedCheats();
        // The next level must be set before LoadNextLevel, which is fetched through the
        // ILoadNextLevel interface on the same object.
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().SetNextLevel(levelToLoad);
        GameObject.Find("LevelInfos").GetComponent<ILoadNextLevel>().LoadNextLevel();
    }

    public void UnpauseSelector()
    {
        pauseSelector = false;
    }

    public void UpLevel()
    {
        levelToLoad ++;
        // Keeps the level choice between 1 and 27.
        if(levelToLoad > 27.0f)
        {
            levelToLoad = 27.0f;
        }
        TxtUpdate();
    }

    public void DownLevel()
    {
        levelToLoad --;
        if(levelToLoad < 1.0f)
        {
            levelToLoad = 1.0f;
        }
        TxtUpdate();
    }

    public void TxtUpdate()
    {
        levelNo.text = levelToLoad.ToString("0");
    }

    public void GoLevelSelect()
    {
        selectingLevel = true;
        levelSelectPanel.SetActive(true);
        // The number is written 0.1 s after the panel opens; levelToLoad starts at 1 from Start.
        Invoke("TxtUpdate", 0.1f);
    }

    public void GoIntro()
    {
        SceneManager.LoadScene("Intro");
    }

    public void GoSaveGame()
    {
        SceneManager.LoadScene("Save");
    }

    public void GoLoad()
    {
        SceneManager.LoadScene("Load");
    }

    public void GoPoints()
    {
        GameObject.Find("LevelInfos").GetComponent<IAddHundredThousand>().AddHundredThousand();
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().UsedCheats();
        scoreText.text = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().totalScore.ToString("0");
    }

    public void GoLifeBonus()
    {
        // Runs 10 times, with t from 1 to 10, adding ten lives.
        for(int t=1;t<11;t++)
        {
        GameObject.Find("LevelInfos").GetComponent<IOneUp>().OneUp();
        }
        
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().UsedCheats();
        livesText.text = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().playerLives.ToString("0");
    }
}
