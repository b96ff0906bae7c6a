using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Any Submit press after the first 0.16 s returns to the Options scene.
/// </summary>
public class CreditsController : MonoBehaviour
{
    private bool pauseSelector;

    void Start()
    {
        // Blocks input for 0.16 s so the press that opened this scene is not taken as a choice here.
        pauseSelector = true;
        Invoke("UnPauseSelector", 0.16f);
    }

    void Update()
    {
        if(Input.GetAxisRaw("Submit") == 1 && !pauseSelector)
        {
            ReturnToOptions();
        }
    }

    public void UnPauseSelector()
    {
        pauseSelector = false;
    }

    public void GoToWebsite()
    {
        // Opening the link also sets the beatGame flag.
        PlayerPrefs.SetFloat("beatGame", 1);
        PlayerPrefs.Save();
        Application.OpenURL("http://game-studio.example/zenrobot.html");
    }

    public void ReturnToOptions()
    {
        SceneManager.LoadScene("Options");
    }
}
