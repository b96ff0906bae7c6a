/*
 * Follows the player horizontally at a height and zoom chosen by the saved control scheme, easing
 * in from the starting height and a 5.5 zoom over a two-second intro. The target x is clamped 7
 * units inside the level walls, and the camera glides toward it each frame. StopHunt freezes the
 * target where it was.
 */
using UnityEngine;

public class CamCon : MonoBehaviour, IStopHunt
{
    private Vector3 playerPos;
    private Vector3 targetPosition;
    private Vector3 cameraOffSet;
    private float cameraMoveSpeed = 8.0f;
    private float maxCam;
    private float minCam;
    private bool playerAlive;
    private bool duringIntro = true;
    private float endY;
    private float startY;
    private Camera cam;
    private float startZoom = 5.5f;
    private float endZoom;
    private float t = 0.0f;
    private bool touchControls = true;
    private GameObject panelTSUI;

    void Start()
    {
        // A missing touchControls key reads as 0, so the touch layout is the default; only 1 gives
        // the keyboard layout and hides the TSUI panel.
        touchControls = PlayerPrefs.GetFloat ("touchControls") == 0 ? true : false;
        panelTSUI = GameObject.Find("TSUI");
        if(touchControls)
        {
            endY = -2.25f;
            endZoom = 7.4f;
        }
        else if(!touchControls)
        {
            endY = -0.8f;
            endZoom = 6.1f;
            panelTSUI.SetActive(false);
        }
        cam = GetComponent<Camera>();
        playerPos = GameObject.Find("Player").GetComponent<Transform>().position;
        startY = transform.position.y;
        playerAlive = true;
        minCam = GameObject.Find("Ground").transform.Find("wall-l").transform.position.x + 7.0f;
        maxCam = GameObject.Find("Ground").transform.Find("wall-r").transform.position.x - 7.0f;
        Invoke("IntroOver", 2.0f);
    }

    void Update()
    {
        if(playerAlive)
        {
            playerPos = GameObject.Find("Player").GetComponent<Transform>().position;
            if(!duringIntro)
            {
                targetPosition = new Vector3(playerPos.x, endY, -10);
            }
            else if(duringIntro)
            {
                // t grows by half a unit per second and reaches 1 after 2 s, the same moment
                // IntroOver snaps the zoom to its final value.
                t += Time.deltaTime / 2.0f;
                targetPosition = new Vector3(playerPos.x, Mathf.Lerp(startY, endY, t) , -10);
                cam.orthographicSize = Mathf.Lerp(startZoom, endZoom, t);            
            }
        }

        if(targetPosition.x > maxCam)
        {
            targetPosition.x = maxCam;
        }
        if(targetPosition.x < minCam)
        {
            targetPosition.x = minCam;
        }

        // Moves 8 × deltaTime of the remaining gap each frame, about 13% at 60 fps.
        transform.position = Vector3.Lerp(transform.position, targetPosition, cameraMoveSpeed * Time.deltaTime);
    }

    public void IntroOver()
    {
        duringIntro = false;
        cam.orthographicSize = endZoom;
    }

    public void StopHunt()
    {
        playerAlive = false;
    }
}
