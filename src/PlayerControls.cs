/*
 * Moves the player character, makes it jump and shoot, and handles its damage and death.
 * FixedUpdate reads the controller axes on each physics step, combines them with the touch flags
 * set by the on-screen button methods, and calls the move, jump and shoot methods. A jump sets an
 * upward speed on takeoff and then adds upward force for 0.35 s while the button is held. Shooting
 * is rate-limited by isShooting until RefillBullet runs, and the pickup methods change the shot
 * delay and move speed for 15 s. A hit kills the player unless a bullet blocker is active, in
 * which case the blocker is lost instead.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour, IDam, IBulletBlocker
{
    float moveSpeed = 8.0f;
    Rigidbody2D playerRb;
    GameObject player;
    /// <summary>
    /// True when facing right; turning rotates the AnimatedPlayer child 180 degrees about Y rather
    /// than flipping the sprite.
    /// </summary>
    bool faceForward = true;
    bool playerMoving = false;

    Vector3 topPos;
    /// <summary>
    /// The ground rays are cast 0.25 units either side of the player's centre.
    /// </summary>
    Vector3 sideOffset;

    bool jumpUnpress = true;
    bool canJump = true;
    /// <summary>
    /// The takeoff value is multiplied by Time.deltaTime; at a 0.02 s fixed step this gives an
    /// upward speed of 26.
    /// </summary>
    const float initialJump = 1300f;
    const float sustainJump = 1300f;
    const float sustainJumpDuration = 0.35f;
    /// <summary>
    /// Time.time up to which a held jump keeps receiving sustainJump force.
    /// </summary>
    float sustainJumpTimer = 0f;

    GameObject animPlayer;

    public GameObject bulletPrefab;
    bool isShooting = false;
    float shootDelay;
    Vector2 bulletOffset;
    Vector2 aimAt;
    Transform playerTrans;

    Animator anim;

    public bool levelComplete;

    /// <summary>
    /// Number of bullet blockers registered through BulletBlock; while it is above zero, hits do
    /// not kill.
    /// </summary>
    float bulletsBlocked;
    /// <summary>
    /// Allows only one blocker removal at a time during its 1 s delay, so hits in that second are
    /// absorbed without using up more blockers.
    /// </summary>
    bool endBlockStarted;

    // Controller input checking
    bool pressLeft = false;
    bool pressRight = false;
    bool pressJump = false;
    bool pressShoot = false;

    //Mobile input checking
    bool touchLeft = false;
    bool touchRight = false;
    bool touchJump = false;
    bool touchShoot = false;

	// Use this for initialization
	void Start () 
    {
        player = this.gameObject;
        playerRb = this.GetComponent<Rigidbody2D>();
        animPlayer = player.transform.Find("AnimatedPlayer").gameObject;
        playerTrans = this.gameObject.GetComponent<Transform>();
        anim = GetComponentInChildren<Animator>();
        sideOffset = new Vector3(0.25f, 0f, 0f);
        shootDelay = 0.7f;

	}

    void FixedUpdate()
    {
        playerMoving = false;

        // Check input
		pressRight = (Input.GetAxisRaw("Horizontal") == 1) ? true : false;
		pressLeft = (Input.GetAxisRaw("Horizontal") == -1) ? true : false;
		pressJump = (Input.GetAxisRaw("Jump") == 1) ? true : false;
        pressShoot = (Input.GetAxisRaw("Fire") == 1) ? true : false;

		// set actions based on input
        if (pressRight || touchRight)
        {
            MoveRight();
        }
		if (pressLeft || touchLeft)
        {
            MoveLeft();
        }
		if (pressJump || touchJump)
        {
            Jump();
        }
		// canJump comes back only once neither jump input is held, so holding the button never
		// jumps again on landing.
		if (!pressJump && !touchJump)
        {
            JumpReset();
        }
        if (pressShoot || touchShoot)
        {
            Shoot();
        }

        anim.SetBool("isWalking", playerMoving);
	}

	/// <summary>
	/// Each touch flag stays set from its Down call until the matching Up call.
	/// </summary>
	public void LeftDown() {touchLeft = true;}
	public void RightDown() {touchRight = true;}
	public void ShootDown() {touchShoot = true;}
	public void JumpDown() {touchJump = true;}
	public void LeftUp() {touchLeft = false;}
	public void RightUp() {touchRight = false;}
	public void ShootUp() {touchShoot = false;}
	public void JumpUp() {touchJump = false;}

    void JumpReset()
    {
        canJump = true;
    }
    
    void JumpAnimationOver()
    {
        anim.SetBool("isJumping", false);
    }

    public void MoveRight()
    {
        playerMoving = true;
        if (!faceForward)
        {
            animPlayer.transform.Rotate(0f, 180f, 0f);
            faceForward = true;
        }
        playerRb.velocity = new Vector2(moveSpeed, playerRb.velocity.y);
    }
    public void MoveLeft()
    {
        playerMoving = true;
        playerRb.velocity = new Vector2(-1f * moveSpeed, playerRb.velocity.y);
        if (faceForward)
        {
            animPlayer.transform.Rotate(0f, 180f, 0f);
            faceForward = false;
        }
    }
    public void Jump()
    {
        if (CheckGrounded() && canJump)
        {
            // Replaces the whole velocity, so horizontal speed is zeroed at the moment of takeoff.
            playerRb.velocity = new Vector3(0f, initialJump * Time.deltaTime, 0f);
            sustainJumpTimer = Time.time + sustainJumpDuration;
            anim.SetBool("isJumping", true);
            this.Invoke("JumpAnimationOver", 0.5f);
            canJump = false;
        }

        jumpUnpress = false;

        // Adds force on each physics step the button is held, up to 0.35 s after takeoff.
        if (!jumpUnpress && Time.time <= sustainJumpTimer)
        {
            this.playerRb.AddForce(Vector2.up * sustainJump);
        }
    }
    void Shoot()
    {
        if (!isShooting)
        {
            isShooting = true;
            if (faceForward)
            {
                // The bullet is pushed along aimAt minus bulletOffset, which is (1, 0) facing
                // right and (-1, 0) facing left, so the force is 5200 straight sideways.
                bulletOffset = new Vector2(playerTrans.position.x + 0.2f, playerTrans.position.y - 0.35f);
                aimAt = new Vector2(playerTrans.position.x + 1.2f, playerTrans.position.y - 0.35f);
            }
            else
            {
                bulletOffset = new Vector2(playerTrans.position.x - 0.3f, playerTrans.position.y - 0.35f);
                aimAt = new Vector2(playerTrans.position.x - 1.3f, playerTrans.position.y - 0.35f);
            }
            GameObject newBullet = Instantiate(bulletPrefab, bulletOffset, playerTrans.rotation);
            newBullet.GetComponent<Rigidbody2D>().AddForce((aimAt - bulletOffset) * 5200);
            this.Invoke("RefillBullet", shootDelay);
        }
    }

    /// <summary>
    /// Counts as grounded only when not rising faster than 0.1. Two 0.1-unit rays are cast down
    /// from 1.1 below the centre, and a hit on Ground, Breakable or Enemy is enough.
    /// </summary>
    bool CheckGrounded()
    {
        if (playerRb.velocity.y <= 0.1f)
        {
            topPos = playerTrans.position + new Vector3 (0f,-1.1f,0f);
            RaycastHit2D hitBelow = Physics2D.Raycast(topPos + sideOffset, Vector3.down, 0.1f);
            if (hitBelow.collider != null)
            {
                if (hitBelow.collider.tag == "Ground" || hitBelow.collider.tag == "Breakable" || hitBelow.collider.tag == "Enemy")
                {
                    return true;
                }
            }
            RaycastHit2D hitBelow2 = Physics2D.Raycast(topPos - sideOffset, Vector3.down, 0.1f);
            if (hitBelow2.collider != null)
            {
                if (hitBelow2.collider.tag == "Ground" || hitBelow2.collider.tag == "Breakable" || hitBelow2.collider.tag == "Enemy")
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void RefillBullet()
    {
        isShooting = false;
    }

    public void SpecialBulletMax()
    {
        // Clears isShooting so the faster rate applies at once, without waiting out the old delay.
        isShooting = false;
        shootDelay = 0.15f;
        // SpecialsReset restores both speed and delay, so an earlier pickup's pending reset is
        // cancelled to give this one its full 15 s.
        CancelInvoke("SpecialsReset");
        Invoke("SpecialsReset", 15f);
    }

    /// <summary>
    /// Raises move speed from 8 to 12 and cuts the shot delay from 0.7 to 0.4; SpecialsReset puts
    /// both back.
    /// </summary>
    public void SpecialCoffee()
    {
        moveSpeed = 12.0f;
        shootDelay = 0.4f;
        CancelInvoke("SpecialsReset");
        Invoke("SpecialsReset", 15f);
    }

    public void SpecialsReset()
    {
        shootDelay = 0.7f;
        moveSpeed = 8.0f;
    }

    public void CompleteLevel()
    {
        levelComplete = true;
        anim.SetBool("levelComplete", true);
    }

    public void BulletBlock()
    {
        bulletsBlocked++;
    }

    /// <summary>
    /// The damage amount and type are not read. If the level is complete and no blocker is active,
    /// the hit does nothing.
    /// </summary>
    public void Dam(float damageAmount, string typeOfDamage)
    {
        if (!levelComplete && bulletsBlocked == 0)
        {
            PlayerDies();
        }
        else if (bulletsBlocked > 0 && !endBlockStarted)
        {
            endBlockStarted = true;
            // Tells the blocker child to close; bulletsBlocked drops by one after 1 s.
            player.gameObject.GetComponentInChildren<ISpecialTurnOff>().SpecialOff();
            Invoke("TurnOffBulletsBlock", 1f);
        }
    }

    public void TurnOffBulletsBlock()
    {
        bulletsBlocked--;
        endBlockStarted = false;
    }

    public void PlayerDies()
    {
        // Removes the first object named Bullet, if there is one.
        if (GameObject.Find("Bullet") != null)
        {
            Destroy(GameObject.Find("Bullet"));
        }
        anim.SetBool("isDead", true);
        // The animated child gets physics and a collider and is detached, so the body falls on its
        // own after the player object is destroyed.
        animPlayer.AddComponent<Rigidbody2D>();
        animPlayer.AddComponent<BoxCollider2D>();
        animPlayer.GetComponent<BoxCollider2D>().size = new Vector2(1, .75f);
        animPlayer.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -0.75f);
        animPlayer.transform.parent = null;
        // The level controller is looked up by the object name JGC.
        GameObject.Find("JGC").GetComponent<IPlayerDied>().PlayerDied();
        Destroy(this.gameObject);
    }

}
