/*
 * Shows either the keyboard or the touch controls panel according to the saved touchControls
 * preference, and lets the player switch or continue. Continuing goes to Level1 the first time,
 * clearing the introduction flag on LevelInfos; otherwise it returns to the previous scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlsSceneController : MonoBehaviour
{
    private bool introductionOn;
    public GameObject keyControls;
    public GameObject touchControls;
    private bool pauseSelector = false;
    public float touchPref;

    void Start()
    {
        introductionOn = GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().introductionOn;
        touchPref = PlayerPrefs.GetFloat ("touchControls");
        // A value other than 0 or 1 takes neither branch and leaves both panels as the scene set
        // them.
        if(touchPref == 0)
        {
            keyControls.SetActive(false);
            touchControls.SetActive(true);
        }
        else if (touchPref == 1) 
        {
            keyControls.SetActive(true);
            touchControls.SetActive(false);
        }
        // Blocks input for 0.18 s so the press that opened this scene is not taken as a choice here.
        pauseSelector = true;
        Invoke("UnpauseSelector", 0.18f);
    }
    void Update()
    {
        if(Input.GetAxisRaw("Submit") == 1 && !pauseSelector)
        {
            // Under the touch preference, Submit first switches to keyboard mode; the 0.18 s pause
            // stops the same press from also continuing, so a second press is needed.
            if(touchPref == 0)
            {
                KeysInputMethod();
                pauseSelector = true;
                Invoke("UnpauseSelector", 0.18f);
            }
            else if(touchPref == 1)
            {
                PressEnter();
            }
        }
    }

    public void UnpauseSelector()
    {
        pauseSelector = false;
    }

    public void KeysInputMethod()
    {
        touchPref = 1;
        PlayerPrefs.SetFloat("touchControls", 1);
        PlayerPrefs.Save();
        keyControls.SetActive(true);
        touchControls.SetActive(false);
    }
    public void TouchInputMethod()
    {
        touchPref = 0;
        PlayerPrefs.SetFloat("touchControls", 0);
        PlayerPrefs.Save();
        keyControls.SetActive(false);
        touchControls.SetActive(true);
    }

    public void PressEnter()
    {
        if(introductionOn)
        {
            // The flag is cleared before the load, so later visits go back to the previous scene.
            GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().TurnOffIntroduction();
            SceneManager.LoadScene("Level1");
        }
        else
        {
            GameObject.Find("LevelInfos").GetComponent<LevelsInfo>().LoadPrevScene();
        }
    }
}
