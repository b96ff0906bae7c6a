/*
 * Registers itself with the parent player's blocker count on Start, and when told to close it
 * plays a sound, shows its closing animation and removes itself after 1 s.
 */
using UnityEngine;

public class SpecialBulletBlocker : MonoBehaviour, ISpecialTurnOff
{

    GameObject player;
    Animator anim;
    public AudioSource loseFX;

	void Start ()
    {
        player = gameObject.transform.parent.gameObject;
        player.GetComponent<IBulletBlocker>().BulletBlock();
        anim = gameObject.GetComponent<Animator>();
	}
	
    public void SpecialOff()
    {
        loseFX.Play();
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
        anim.SetBool("onClose", true);
        Destroy(gameObject, 1f);
    }
}
