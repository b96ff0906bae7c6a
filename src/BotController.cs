/*
 * Runs an enemy through a repeating cycle: walk in a random direction, stand still, raise the
 * shooting animation and fire one bullet. Each cycle, GetWalkTime sets three deadlines that Update
 * checks against Time.time. Any damage at all kills it, reporting 100 to the JGC object and
 * leaving a loose physics copy of its animated child. StopHunt only stops further bullets.
 */
using UnityEngine;

public class BotController : MonoBehaviour, IStopHunt, ISquishable, IDam
{
    private float stillDuration;
    private Rigidbody2D enemyRb;
    private float moveDir;
    private float walkSpeed = 3.0f;
    private bool isWalking;
    private float walkDuration;
    private float shootTimer;
    public GameObject enemyBulletPrefab;
    private Vector3 bulletDir ;
    private Vector3 bulletStart ;
    private bool playerIsDead;
    private Transform enemyPos;
    private float blinkStart;
    private Transform playerLoc;
    private GameObject animEnemy;
    private bool isSquished;
    private float moveSpeed;
    public bool isDead;
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        enemyRb = GetComponent<Rigidbody2D>();
        enemyPos = gameObject.GetComponent<Transform>();
        anim = GetComponentInChildren<Animator>();
        animEnemy = transform.Find("AnimBot").gameObject;
        GetWalkTime();
    }

    public void Dam(float damageAmount, string typeOfDamage)
    {
        if(!isDead)
        {
            // isDead makes repeat hits, such as a squish and a bullet in the same frame, do
            // nothing.
            isDead = true;
            GameObject.Find("JGC").GetComponent<IEnemyEliminated>().EnemyEliminated(100.0f);
            anim.SetBool("isDead", true);
            anim.gameObject.layer = 11;
            animEnemy.AddComponent<Rigidbody2D>();
            animEnemy.AddComponent<BoxCollider2D>();
            animEnemy.GetComponent<BoxCollider2D>().size = new Vector2(1.0f, 0.75f);
            animEnemy.GetComponent<BoxCollider2D>().offset = new Vector2(0.0f, -0.75f);
            animEnemy.transform.parent = null;
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.time >= walkDuration)
        {
            isWalking = false;
        }
        if(isWalking)
        {
            // While walking, only the horizontal velocity is set, so gravity keeps acting on y;
            // once walking ends, nothing here rewrites velocity.
            enemyRb.velocity = new Vector2(walkSpeed * moveDir, enemyRb.velocity.y);
        }

        if(Time.time >= stillDuration)
        {
            anim.SetBool("isShooting", true);
        }
        if(Time.time >= shootTimer)
        {
            // Firing calls GetWalkTime, which pushes every deadline forward, so this branch fires
            // once per cycle.
            ShootBullet();
            GetWalkTime();
            Invoke("StopShootAni", 0.3f);
        }
        anim.SetBool("isWalking", isWalking);
    }

    private void StopShootAni()
    {
        anim.SetBool("isShooting", false);
    }

    private void ShootBullet()
    {

        if(moveDir == 1)
        {
            bulletDir = enemyPos.position + new Vector3(1,0.3f,0);
            bulletStart = enemyPos.position + new Vector3(2f,0.1f,0);
        }
        else
        {
            bulletDir = enemyPos.position + new Vector3(0,0.3f,0);
            bulletStart = enemyPos.position + new Vector3(-1f,0.1f,0);
        }
        if(!playerIsDead)
        {
            GameObject bullet = Instantiate(enemyBulletPrefab, bulletStart, new Quaternion(0,0,0,0));
            // The force is the start-minus-aim offset times 2700: facing right gives
            // (2,0.1)-(1,0.3) = (1,-0.2), a push of (2700,-540); facing left gives (-2700,-540).
            bullet.GetComponent<Rigidbody2D>().AddForce((bulletStart - bulletDir) * 2700);
        }
    }

    private void GetWalkTime()
    {
        // With Time.time at 10 and a roll of 0.5, it walks until 10.5, shows the shooting
        // animation from 11.5 and fires at 11.8.
        walkDuration = Time.time + Random.Range(0.2f,1.5f);
        stillDuration = walkDuration + 1.0f;
        shootTimer = stillDuration + 0.3f;
        isWalking = true;
        moveDir = Random.Range(0.0f, 1.0f);
        // Maps the 0 to 1 roll to a direction of +1 or -1.
        moveDir = moveDir >= 0.5f ? 1 : -1 ;
    }

    public void Squish()
    {
        Dam(10.0f, "Squish");
    }

    public void StopHunt()
    {
        playerIsDead = true;
    }
}
