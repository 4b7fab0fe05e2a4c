/*
 * Destroys the bullet's own game object as soon as it collides with anything tagged Ground.
 */
using UnityEngine;

public class bulletScript : MonoBehaviour {

    public AudioSource bulletHit;

    // Use this for initialization
    void Start () {
		
	}

    void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag == "Ground")
        {
            Destroy(gameObject);
        }
    }
}
