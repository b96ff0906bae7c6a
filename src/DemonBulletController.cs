/*
 * A demon projectile that lives 1.2 s; touching a Player-tagged collider deals 10 "EnemyBullet"
 * damage through the parent's IDam unless JCG.playerIsDead is set, and always ends the projectile.
 */
using UnityEngine;

public class DemonBulletController : MonoBehaviour
{
    void Start()
    {
        Invoke("DestroyMyself", 1.20f);
    }

    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if(collisionInfo.collider.gameObject.tag == "Player")
        {
            if(!JCG.playerIsDead)
            { 
                collisionInfo.collider.gameObject.transform.parent.GetComponent<IDam>().Dam(10, "EnemyBullet");
            }
            DestroyMyself();
        }
    }

    public void DestroyMyself()
    {
        Destroy(this.gameObject);
    }
}
