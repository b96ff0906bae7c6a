/*
 * A pickup that, when the player touches it, gives PlayerControls its fast-fire boost and spawns
 * an effect. Its collider and sprite go at once, so it can't trigger twice, and the object is
 * removed a second later.
 */
using UnityEngine;

public class SpecialBulletMax : MonoBehaviour
{

    public GameObject fxTriangle;
    Vector3 rightHere;

    void OnTriggerEnter2D(Collider2D collisionInfo)
    {
        if (collisionInfo.GetComponent<Collider2D>().gameObject.tag == "Player")
        {
            AddFX();
        }
    }

    public void AddFX()
    {
        GameObject.Find("Player").GetComponent<PlayerControls>().SpecialBulletMax();
        rightHere = gameObject.GetComponent<Transform>().position;
        Instantiate(fxTriangle, rightHere, new Quaternion(0f, 0f, 0f, 0f));
        Destroy(gameObject.GetComponent<BoxCollider2D>());
        Destroy(gameObject.GetComponent<SpriteRenderer>());
        Destroy(gameObject, 1f);
    }
}
