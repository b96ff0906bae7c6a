/*
 * Hurts the player with 10 explosion damage when a Player-tagged collider enters the trigger,
 * unless the player is already dead.
 */
using UnityEngine;

public class PlayerOnlyExplosion : MonoBehaviour
{

    public GameObject smokePrefab;
    Vector3 smokeLocation;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && !JCG.playerIsDead)
        {
            collision.gameObject.transform.parent.GetComponent<IDam>().Dam(10f, "Explosion");
        }
    }

    /// <summary>
    /// Spawns smoke 0.4 units above this object and detaches it, so the smoke survives
    /// DestroyMyself.
    /// </summary>
    public void MakeSmoke()
    {
        smokeLocation = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.4f, 0f);
        GameObject newSmoke = Instantiate(smokePrefab, smokeLocation, new Quaternion(0f, 0f, 0f, 0f));
        newSmoke.gameObject.transform.parent = null;
    }
    public void DestroyMyself()
    {
        Destroy(this.gameObject);
    }
}
