/*
 * Carries the player up a fixed 6.1 units and then hands control back. Start turns off the
 * ground's base collider and the player's controls, parents the player to this object so it rides
 * along, and schedules DestroyMyself for two seconds later. Update moves the platform meanwhile,
 * and DestroyMyself undoes those changes, starts the music and removes both the shaft and the
 * elevator.
 */
using UnityEngine;

public class ElevatorController : MonoBehaviour
{
    private Vector3 stopSpot;
    private float speed = 3.2f;
    private Transform elevatorTrans;
    private BoxCollider2D groundBase;
    private Transform elevator;
    private GameObject player;
    private GameObject elevatorShaft;
    private Animator rbb, rbc;

    private float startTime;
    private float journeyLength;
    private Vector3 startPos;
    private Vector3 endPos;

    // Start is called before the first frame update
    void Start()
    {
        elevatorTrans = GetComponent<Transform>();
        // Two seconds outlasts the climb, which takes about 1.9 s (6.1 units at 3.2 units per
        // second).
        Invoke("DestroyMyself", 2);
        groundBase = GameObject.Find("Ground").transform.Find("base").GetComponent<BoxCollider2D>();
        groundBase.enabled = false;
        player = GameObject.Find("Player");
        elevator = gameObject.transform;
        player.transform.parent = elevator;
        player.GetComponent<PlayerControls>().enabled = false;
        elevatorShaft = GameObject.Find("ElevatorShaft");
        rbb = transform.Find("rbow2").GetComponent<Animator>();
        rbc = transform.Find("rbow3").GetComponent<Animator>();
        rbb.SetInteger ("rbow", 2);
        rbc.SetInteger ("rbow", 3);

        startTime = Time.time;
        startPos = elevatorTrans.position;
        endPos = startPos + new Vector3(0, 6.1f, 0); 
        journeyLength = Vector3.Distance(startPos, endPos);
    }

    // Update is called once per frame
    void Update()
    {
        float distCovered = (Time.time - startTime) * speed;
        float fracJourney = distCovered / journeyLength;
        // Vector3.Lerp clamps its fraction to 0..1, so once fracJourney passes 1 the platform
        // stays at endPos until DestroyMyself runs.
        transform.position = Vector3.Lerp(startPos, endPos, fracJourney);
    }

    void DestroyMyself()
    {
        GameObject.Find("Music").GetComponent<MusicController>().MusicBegin();
        player.transform.parent = null;
        // After unparenting, a player left below -5.46 is lifted to -5.4, and its z is set to 0.
        if(player.GetComponent<Transform>().position.y < -5.46f)
        {
            player.GetComponent<Transform>().position = new Vector3(player.GetComponent<Transform>().position.x, -5.4f, 0);
        }
        player.GetComponent<PlayerControls>().enabled = true;
        groundBase.enabled = true;
        Destroy(elevatorShaft);
        Destroy(gameObject);
    }
}
