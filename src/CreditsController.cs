using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Any Submit press returns to the Options scene.
/// </summary>
public class CreditsController : MonoBehaviour
{
    void Update()
    {
        if(Input.GetAxisRaw("Submit") == 1)
        {
            ReturnToOptions();
        }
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
