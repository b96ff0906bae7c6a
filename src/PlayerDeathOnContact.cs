/*
 * When a Player-tagged collider hits this object while the player is alive, deals 100 damage of
 * type EnemyBullet to its parent's IDam component.
 */
using UnityEngine;

public class PlayerDeathOnContact : MonoBehaviour
{

    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if (collisionInfo.collider.gameObject.tag == "Player" && !JCG.playerIsDead)
        {
            collisionInfo.collider.gameObject.transform.parent.GetComponent<IDam>().Dam(100f, "EnemyBullet");
        }
    }
}
