/*
 * On contact with the player, adds 25 seconds to the level clock through the controller named JGC
 * and then destroys itself.
 */
using UnityEngine;

public class SpecialTime : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collisionInfo)
    {
        if (collisionInfo.GetComponent<Collider2D> ().gameObject.tag == "Player")
        {
            AddTime();
        }
    }

    public void AddTime()
    {
        GameObject.Find("JGC").GetComponent<JCG>().AddTime(25f);
        Destroy(this.gameObject);
    }
}
