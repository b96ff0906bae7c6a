/*
 * Any collider tagged Bullet that hits this wall destroys both the bullet and the wall.
 */
using UnityEngine;

public class BreakWallController : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.tag == "Bullet")
        {
            Destroy(collision.collider.gameObject);
            Destroy(gameObject);
        }
    }
}
