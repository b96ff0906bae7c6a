/*
 * Patrols a bomber between two walls at 5 units per second and, on a random timer, halts to drop a
 * bomb before heading toward the farther wall. Each drop is split by delayed Invokes: the bomb
 * spawns after 0.2 s and movement resumes with a new timer after 0.7 s, with blockMovement as the
 * lock between them. Only "Explosion" damage kills it, reporting 128 to the JGC object.
 */
using UnityEngine;

public class BombDropperController : MonoBehaviour, IStopHunt, IDam
{
    private float maxX;
    private float minX;
    private bool moveLeft;
    private Rigidbody2D bomberRb;
    private Transform bomberPos;
    private float shootTimer;
    public bool blockMovement;
    private Animator anim;
    public GameObject bombPrefab;
    private Vector3 bombSpawn;
    private bool droppingBomb;
    private GameObject animEnemy;
    private bool isDead;

    void Start()
    {
        // Patrol limits sit 3 units inside the wall-l and wall-r children of Ground, so both must
        // exist when Start runs.
        maxX = GameObject.Find("Ground").transform.Find("wall-r").transform.position.x -3.0f;
        minX = GameObject.Find("Ground").transform.Find("wall-l").transform.position.x +3.0f;
        bomberRb = GetComponent<Rigidbody2D>();
        bomberPos = GetComponent<Transform>();
        anim = GetComponentInChildren<Animator>();
        animEnemy = transform.Find("AnimatedBomber").gameObject;
        moveLeft = Random.value > 0.5f;
        // Must follow the Animator lookup, since ResetShoot writes an Animator parameter.
        ResetShoot();
    }

    void ResetShoot()
    {
        // The next drop comes 1.1 to 3.5 s from now; at time 20 it falls between 21.1 and 23.5.
        shootTimer = Time.time + Random.Range(1.1f, 3.5f);
        blockMovement = false;
        anim.SetBool("DropBomb",false);
    }

    void Update()
    {
        //Check Edges
        if(bomberPos.position.x <= minX || bomberPos.position.x >= maxX)
        {
            bomberRb.velocity = new Vector2(0.0f,0.0f);
            if(bomberPos.position.x <= minX)
            {
                moveLeft = false;
                // Nudging 0.1 units back inside keeps the edge test from firing again on the next
                // frame.
                bomberPos.position = new Vector2(minX + 0.1f, bomberPos.position.y);
            }
            else
            {
                moveLeft = true;
                bomberPos.position = new Vector2(maxX - 0.1f, bomberPos.position.y);
            }
        }

        //Horizontal Movement
        if(!moveLeft && !blockMovement)
        {
            bomberRb.velocity = new Vector2(5.0f,0.0f);
        }
        if(moveLeft && !blockMovement)
        {
            bomberRb.velocity = new Vector2(-5.0f, 0.0f);
        }

        //Check if can drop bomb & Go
        if(shootTimer <= Time.time  && !blockMovement)
        {
            // blockMovement stays true from here until ResetShoot runs, so this branch fires once
            // per drop and the bomber hangs in place for 0.7 s.
            Invoke("ResetShoot", 0.7f);
            Invoke("MakeBomb", 0.2f);
            blockMovement = true;
            
            bomberRb.velocity = new Vector2(0.0f, 0.0f);
            anim.SetBool("DropBomb", true);
        }
    }

    public void MakeBomb()
    {
        bombSpawn = bomberPos.position;
        Instantiate(bombPrefab, bombSpawn, new Quaternion(0,0,0,0));
        // Heads toward the farther wall: with minX -10, maxX 10 and x at 4, 14 ≥ 6, so it goes
        // left.
        moveLeft = bomberPos.position.x - minX >= maxX - bomberPos.position.x ? true : false; 
    }

    public void Dam(float damageAmount, string typeOfDamage)
    {
        if(typeOfDamage == "Explosion")
        {
            if(!isDead)
            {
                isDead = true;
                ThisThingDead();
            }
        }
    }

    public void ThisThingDead()
    {
        //Stuff Needed
        GameObject.Find("JGC").GetComponent<IEnemyEliminated>().EnemyEliminated(128.0f);
        anim.SetBool("isDead", true);
        animEnemy.layer = 11;
        animEnemy.AddComponent<Rigidbody2D>();
        animEnemy.AddComponent<BoxCollider2D>();
        animEnemy.GetComponent<BoxCollider2D>().size = new Vector2(1.0f, 0.8f);
        animEnemy.GetComponent<BoxCollider2D>().offset = new Vector2(0.0f, -0.8f);
        // Unparenting first lets the animated child outlive the Destroy of this object.
        animEnemy.transform.parent = null;
        Destroy(this.gameObject);
    }

    public void StopHunt()
    {
    }
}
