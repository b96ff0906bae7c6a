/*
 * Options menu with seven rows at selector heights from 110 down to -490, in steps of 100. Start
 * reads PlayerPrefs to show the cheats icon, and it dims the delete row and the cheats row when
 * they do not apply. Each move or choice locks input for 0.16 s through pauseSelector and
 * UnPauseSelector. Choosing delete swaps in a confirmation screen, and while that screen is up,
 * Enter cancels it. The other rows load scenes, some after calling SavePrevScene on LevelsInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OGC : MonoBehaviour
{
    private bool pauseSelector;
    private float selectorY;
    private Transform selectorRect;
    private Text deleteHighText;
    private bool allowCheats;
    private Text enableCheatsText;
    private GameObject cheatsIcon;
    private bool cheatsOn;
    private float cheating;
    private float topScore;
    public GameObject deleteScreen;
    public GameObject selectObj;
    private bool deleteScreenOn;

    public GameObject panelTSUI;

    // Start is called before the first frame update
    void Start()
    {
        selectorRect = GameObject.Find("UISelector").GetComponent<RectTransform>();

        cheatsIcon = GameObject.Find("CheatsIcon");
        deleteHighText = GameObject.Find("DeleteHighScore").GetComponent<Text>();
        enableCheatsText = GameObject.Find("EnableCheats").GetComponent<Text>();
        // Cheats are on only when the stored value is 1. Any other value, including a missing key,
        // leaves them off.
        cheatsOn = PlayerPrefs.GetFloat("cheatsEnabled") == 1 ? true : false;
        cheatsIcon.SetActive(cheatsOn);
        // Blocks input for 0.16 s so the press that opened this scene is not taken as a choice here.
        pauseSelector = true;
        Invoke("UnPauseSelector", 0.16f);

        // Is there a high score to be deleted?
        topScore = PlayerPrefs.GetFloat("topScore");
        // A top score of zero counts as nothing to delete. The row is only dimmed and can still be
        // chosen.
        if(topScore == 0)
        {
            deleteHighText.color = new Color(0.4f, 0.3f, 0.1f);
        }

        // Is cheats option enabled?
        if(PlayerPrefs.GetFloat("beatGame") == 1)
        {
            // Unless beatGame is 1, allowCheats stays false and PressEnter ignores the cheats row.
            allowCheats = true;
        }
        else
        {
            enableCheatsText.color = new Color(0.4f, 0.3f, 0.1f);
        }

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
        // The rows sit at 110, 10, ..., -490. A step up is allowed from 10 or below, so 110 is the
        // top row.
        if(selectorY <= 10 && !pauseSelector)
        {
            selectorRect.localPosition = selectorRect.localPosition + new Vector3(0, 100, 0);
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }
    public void PressDown()
    {
        // The test checks the target row. From -390 the selector moves to -490, but from -490 the
        // target -590 is refused.
        if(selectorY - 100 >= -490 && !pauseSelector)
        {
            selectorRect.localPosition = selectorRect.localPosition + new Vector3(0, -100, 0);
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }
    public void PressEnter()
    {
        if(!pauseSelector && !deleteScreenOn)
        {
            if(selectorY == 110)
            {
                GoToSoundOptions();
            }
            else if(selectorY == 10)
            {
                PressDeleteHigh();
            }
            else if(selectorY == -90 && allowCheats)
            {
                PressEnableCheats();
            }
            else if(selectorY == -190)
            {
                PressInfos();
            }
            else if(selectorY == -290)
            {
                PressControls();
            }
            else if(selectorY == -390 && !pauseSelector)
            {
                PressCredits();
            }
            else if(selectorY == -490 && !pauseSelector)
            {
                PressReturn();
            }

            // Input is locked after any Enter on the main list, even one that matched no row, such
            // as the cheats row while cheats are not allowed.
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
        // The block above has just set pauseSelector, so a press that opens the delete screen
        // cannot also cancel it in the same call. Only a later press, after 0.16 s, can cancel it.
        if(!pauseSelector && deleteScreenOn)
        {
            CancelDelete();
            pauseSelector = true;
            Invoke("UnPauseSelector", 0.16f);
        }
    }

    public void UnPauseSelector()
    {
        pauseSelector = false;
    }

    public void GoToSoundOptions()
    {
        // The sound, info and controls rows call SavePrevScene before loading; the credits and
        // return rows do not.
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().SavePrevScene();
        SceneManager.LoadScene("SoundOptions");
    }

    public void PressDeleteHigh()
    {
        selectObj.SetActive(false);
        deleteScreen.SetActive(true);
        deleteScreenOn = true;
    }

    public void ConfirmDelete()
    {
        // Both the normal and the cheat high scores are cleared and written to disk. The menu is
        // then restored and the delete row dimmed.
        PlayerPrefs.SetFloat("topScore", 0);
        PlayerPrefs.SetFloat("cheatHighScore", 0);
        PlayerPrefs.Save();
        selectObj.SetActive(true);
        deleteScreen.SetActive(false);
        deleteScreenOn = false;
        deleteHighText.color = new Color(0.4f, 0.3f, 0.1f);
    }
    public void CancelDelete()
    {
        selectObj.SetActive(true);
        deleteScreen.SetActive(false);
        deleteScreenOn = false;
    }

    public void DeleteZenDisk()
    {
        // Both cheat flags are reset and Options is reloaded, so Start runs again with the icon
        // hidden and the cheats row dimmed.
        PlayerPrefs.SetFloat("cheatsEnabled", 0);
        PlayerPrefs.SetFloat("beatGame", 0);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Options");
    }

    public void PressEnableCheats()
    {
        if(allowCheats)
        {
            // The flag is toggled and stored as 1 or 0, the form that Start reads back.
            cheatsOn = cheatsOn == false ? true : false;
            cheatsIcon.SetActive(cheatsOn);
            cheating = cheatsOn == true ? 1 : 0;
            PlayerPrefs.SetFloat("cheatsEnabled", cheating);
            PlayerPrefs.Save();
        }
    }

    public void PressInfos()
    {
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().SavePrevScene();
        SceneManager.LoadScene("Info");
    }

    public void PressControls()
    {
        GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().SavePrevScene();
        SceneManager.LoadScene("Controls");
    }

    public void PressCredits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void PressReturn()
    {
        SceneManager.LoadScene("Intro");
    }
}
