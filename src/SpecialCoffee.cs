/*
 * A pickup that, when the player touches it, gives PlayerControls the speed and fire-rate boost
 * and spawns an effect. Its collider and sprite are removed at once and the object itself a second
 * later.
 */
using UnityEngine;

public class SpecialCoffee : MonoBehaviour
{

    public GameObject fxTriangle;
    Vector3 rightHere;

    void OnTriggerEnter2D(Collider2D collisionInfo)
    {
        if(collisionInfo.GetComponent<Collider2D>().gameObject.tag == "Player")
        {
            AddFX();
        }
    }

    public void AddFX()
    {
        GameObject.Find("Player").GetComponent<PlayerControls>().SpecialCoffee();
        rightHere = gameObject.GetComponent<Transform>().position;
        Instantiate(fxTriangle, rightHere, new Quaternion(0f, 0f, 0f, 0f));
        Destroy(gameObject.GetComponent<BoxCollider2D>());
        Destroy(gameObject.GetComponent<SpriteRenderer>());
        Destroy(gameObject, 1f);
    }
}
