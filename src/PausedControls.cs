using UnityEngine;

/// <summary>
/// Input while paused: Fire or L calls JCG.LoadData, Jump or M returns to the main menu.
/// </summary>
public class PausedControls : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // GetAxisRaw fires on every frame the button is held, and GetKeyDown only on the press
        // frame.
        if(Input.GetAxisRaw("Fire") == 1 || Input.GetKeyDown("l"))
        {
            GameObject.Find("JGC").GetComponent<JCG>().LoadData();
        }
        if(Input.GetAxisRaw("Jump") == 1 || Input.GetKeyDown("m"))
        {
            GameObject.Find("JGC").GetComponent<JCG>().BackToMainMenu();
        }
    }
}
