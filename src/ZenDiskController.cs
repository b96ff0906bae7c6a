/*
 * On contact with the player, reports an enemy eliminated worth 8888 points, which also lowers the
 * remaining enemy count by one, then destroys itself.
 */
using UnityEngine;

public class ZenDiskController : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collisionInfo)
    {
        if(collisionInfo.GetComponent<Collider2D> ().gameObject.tag == "Player")
        {
            ObtainZenDisk();
        }
    }

    public void ObtainZenDisk()
    {
        GameObject.Find("JGC").GetComponent<IEnemyEliminated>().EnemyEliminated(8888f);
        Destroy(this.gameObject);
    }
}
