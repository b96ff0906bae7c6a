/*
 * Deals 10 damage to the player's parent IDam on contact and then destroys itself; other
 * collisions leave it in place.
 */
using UnityEngine;

public class PlayerTenDamCollide : MonoBehaviour
{

    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if (collisionInfo.collider.gameObject.tag == "Player" && !JCG.playerIsDead)
        {
            collisionInfo.collider.gameObject.transform.parent.GetComponent<IDam>().Dam(10f, "EnemyBullet");
            Destroy(this.gameObject);
        }
    }
}
