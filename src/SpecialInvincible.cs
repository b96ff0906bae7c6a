/*
 * When the player touches it, creates a protector 0.25 units below the touching collider and
 * parents it to that collider's parent, adds a shot effect under the Player object, and then
 * destroys itself.
 */
using UnityEngine;

public class SpecialInvincible : MonoBehaviour
{
    Vector3 spawnPos;
    public GameObject protector;
    public GameObject fxShot;

    void OnTriggerEnter2D(Collider2D collisionInfo)
    {
        if (collisionInfo.GetComponent<Collider2D>().gameObject.tag == "Player")
        {
            spawnPos = collisionInfo.GetComponent<Collider2D>().gameObject.GetComponent<Transform>().position + new Vector3 (0f, -0.25f, 0f);
            GameObject newProtector = Instantiate(protector, spawnPos, new Quaternion(0f, 0f, 0f, 0f));
            newProtector.transform.parent = collisionInfo.transform.parent.transform;
            Instantiate(fxShot, GameObject.Find("Player").GetComponent<Transform>());
            Destroy(this.gameObject);
        }
    }
}
