/*
 * A player bullet with a 0.6 s life: hitting a "DAM"-tagged collider applies 10 "playerbullet"
 * damage to the parent's IDam, and hitting an "EnemyBullet"-tagged one destroys both bullets.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    void Start()
    {
        Invoke("DestroyMyself", 0.6f);
    }

    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if(collisionInfo.collider.gameObject.tag == "DAM")
        {
            collisionInfo.collider.gameObject.transform.parent.GetComponent<IDam>().Dam(10, "playerbullet");
            DestroyMyself();
        }

        if(collisionInfo.collider.gameObject.tag == "EnemyBullet")
        {
            Destroy(collisionInfo.collider.gameObject);
            DestroyMyself();
        }
    }

    public void DestroyMyself()
    {
        Destroy(this.gameObject);
    }
}
