/*
 * Runs a demon through a looping 2.2 s routine of walking, shooting twice and hopping, then turns
 * it toward the player and starts again. The DemonAction coroutine only flips the isWalking and
 * isJumping flags and fires shots; Update turns those flags into forces every frame. ReplayAction,
 * invoked at the end of each pass, restarts the coroutine. It takes 50 health of damage to kill
 * and reports 666 to the JGC object on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemonController : MonoBehaviour, IDam, IStopHunt
{
    private float enemyHealth = 50f;
    private Rigidbody2D enemyRb;
    private bool faceForward = true;
    private Animator anim;
    public GameObject bulletPrefab;
    private GameObject animEnemy;
    public AudioSource hitFx;
    private bool isWalking;
    private bool huntOn = true;
    private bool isJumping;
    private bool isDead;
    private Vector3 shootLoc;

    //Player Locators
    private Transform playerTrans;
    private Transform enemyTrans;
    private Vector3 bulletExit;
    
    void Start()
    {
        enemyRb = GetComponent<Rigidbody2D>();
        anim = GetComponentInChildren<Animator>();
        animEnemy = transform.Find("AnimDemon").gameObject;
        playerTrans = GameObject.Find("Player").GetComponent<Transform>();
        enemyTrans = gameObject.GetComponent<Transform>();
        StartCoroutine(DemonAction());
    }

    void Update()
    {
        // faceForward means facing left: forward pushes left, otherwise right.
        if(isWalking && faceForward)
        {
            enemyRb.AddForce(Vector2.left * 500);
        }
        if(isWalking && !faceForward)
        {
            enemyRb.AddForce(Vector2.right * 500);
        }
        if(isJumping)
        {
            // Upward force is added on every frame the flag is set, during the 0.2 s hop and the
            // 0.4 s before each replay.
            enemyRb.AddForce(Vector2.up * 1000);
        }
    }

    IEnumerator DemonAction()
    {
        //stop moving
        isJumping = false;
        isWalking = true;

        //shoot boulder1
        DemonShoot();
        anim.SetBool("isWalking", isWalking);
        yield return new WaitForSeconds(0.8f);

        //stop walking
        isWalking = false;
        anim.SetBool("isWalking", isWalking);

        //shoot boulder2
        DemonShoot();
        yield return new WaitForSeconds(0.4f);

        //walk forward
        isWalking = true;

        //jump
        isJumping = true;
        anim.SetBool("isWalking", isWalking);
        yield return new WaitForSeconds(0.2f);
        
        //stop walking
        isWalking = false;
        isJumping = false;

        yield return new WaitForSeconds(0.4f);

        //make ready to jump
        isJumping = true;
        isWalking = false;
        // Timeline per pass: walk and first shot at 0 s, stop and second shot at 0.8 s, walk and
        // jump at 1.2 s, halt at 1.4 s, jump flag at 1.8 s, replay at 2.2 s.
        Invoke("ReplayAction", 0.4f);  
    }

    public void DemonShoot()
    {
        bulletExit = gameObject.transform.Find("Exit").transform.position;
        GameObject bomb = Instantiate(bulletPrefab, bulletExit, new Quaternion(0,0,0,0));
        bomb.GetComponent<Rigidbody2D>().AddTorque(50.0f);
        anim.SetBool("isShooting", true);
        Invoke("AnimShootStop", 0.2f);
    }

    public void AnimShootStop()
    {
        anim.SetBool("isShooting", false);
    }

    public void ReplayAction()
    {
        if(huntOn && faceForward)
        {
            if(playerTrans.position.x > enemyTrans.position.x)
            {
                enemyTrans.Rotate(0.0f, 180.0f, 0.0f);
                faceForward = false;
            }
        }
        // Once the first check has flipped it, this check needs the player on the other side, so
        // one call turns the demon at most once.
        if(huntOn && !faceForward)
        {
            if(playerTrans.position.x < enemyTrans.position.x)
            {
                enemyTrans.Rotate(0.0f, 180.0f, 0.0f);
                faceForward = true;
            }
        }

        // With huntOn off, the demon keeps looping but no longer turns.
        StartCoroutine(DemonAction());
    }

    public void StopHunt()
    {
        huntOn = false;
    }

    public void Dam(float damageAmount, string typeOfDamage)
    {
        enemyHealth -= damageAmount;
        hitFx.Play();
        // Five 10-point hits take 50 to 0 and kill it; hitFx plays on every hit, and isDead limits
        // EnemyDead to one call.
        if(enemyHealth <= 0 && !isDead)
        {
            isDead = true;
            EnemyDead();
        }
    }

    public void EnemyDead()
    {
        GameObject.Find("JGC").GetComponent<IEnemyEliminated>().EnemyEliminated(666.0f);
        anim.SetBool("isDead", true);
        animEnemy.layer = 11;
        animEnemy.AddComponent<Rigidbody2D>();
        animEnemy.AddComponent<BoxCollider2D>();
        animEnemy.GetComponent<BoxCollider2D>().size = new Vector2(1.0f, 0.8f);
        animEnemy.GetComponent<BoxCollider2D>().offset = new Vector2(0.0f, -0.5f);
        animEnemy.transform.parent = null;
        Destroy(this.gameObject);
    }
}
