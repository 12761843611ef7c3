/*
 * When an object tagged Bomb hits this one, the camera shakes and plays its sound, then this
 * object is destroyed.
 */
using UnityEngine;


public class ExplosionSound : MonoBehaviour
{
	public GameObject cam;
	Animator anim;



	void Start()
    {
		anim = cam.GetComponent<Animator>();

    }

    void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Bomb")
		{
			anim.SetTrigger("PlayShake");
			cam.GetComponent<AudioSource>().Play();
			Destroy(this.gameObject);
		}
	}
}
