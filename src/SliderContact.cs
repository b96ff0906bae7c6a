/*
 * A Player-tagged collider that touches this object while JCG.playerIsDead is false gets Dam(10,
 * "EnemyBullet") called on its parent's IDam.
 */
using UnityEngine;

public class SliderContact : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if(collisionInfo.collider.gameObject.tag == "Player" && !JCG.playerIsDead)
        {
            collisionInfo.collider.gameObject.transform.parent.GetComponent<IDam>().Dam(10, "EnemyBullet");
        }
    }
}
