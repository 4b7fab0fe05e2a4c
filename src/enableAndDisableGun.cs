/*
 * Tracks a ground gun's health and wreck state, and switches its aiming and shooting scripts on
 * only while the player is inside its trigger. Bullet hits lower health through gunHit, and a
 * player collision empties it. At zero, destroyGun swaps in the wreck texture, shows the
 * explosion, turns the aiming and shooting scripts off, credits the player a kill and disables
 * this component. The isDestroyed flag keeps gunHit from acting twice and keeps the trigger from
 * re-arming a wreck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enableAndDisableGun : MonoBehaviour {
    
    public GameObject dome;
    public GameObject vickerGuns;
    public GameObject player;
    public int fadeDistance;

    public AudioSource explodingSound;
    public GameObject explosion;

    public Texture blownUpTexture;
    public Renderer rend;
    public int health = 100;
    int isDestroyed;

    //Do not destroy gun. 
    public int cannonOrBullets = 1; //should be 1 or 0. Cannon or bullets.

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
        health = 100;
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag == "Bullet")
        {
            gunHit();
        }
        if (col.collider.tag == "Player")
        {
            health = 0;
            gunHit();
        }
    }
    public void gunHit()
    {
        if (isDestroyed == 0)
        {

            // Each hit takes 5, so from 100 the twentieth bullet destroys the gun; a player
            // collision sets 0 first, so this gives -5 and destroys it at once.
            health = health - 5;


            if (health <= 0 || health <= 20 || health <= 50)
            {
                if (health <= 0)
                {
                    destroyGun();
                }
            }
        }
    }

    public void destroyGun() {

        rend.material.SetTexture("_MainTex", blownUpTexture);


        explosion.SetActive(true);
        // Volume falls with distance: fadeDistance 15 at 30 units gives 0.5, and Unity clamps
        // volume to the 0 to 1 range.
        explodingSound.volume = fadeDistance / Vector3.Distance(this.gameObject.transform.position, player.transform.position);
        explodingSound.Play();




        Renderer[] renders = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renders)
        {
            rend.material.SetTexture("_MainTex", blownUpTexture);
        }


        Renderer[] rends = GetComponentsInChildren<Renderer>();
        foreach (var r in rends)
        {
            // Children tagged Fire keep their own texture instead of taking the wreck texture.
            if (r.gameObject.tag != "Fire")
                r.material.mainTexture = blownUpTexture;
        }

        isDestroyed = 1;
        
        dome.GetComponent<groundGunScript>().enabled = false;

        if (cannonOrBullets == 1)
            vickerGuns.GetComponent<groundGunShoot>().enabled = false;
        else
            vickerGuns.GetComponent<enemyGun>().enabled = false;


        player.GetComponent<planeScript>().addKill();

        
        enabled = false;
    }

    IEnumerator toDestroyGun() {
        yield return new WaitForSeconds(8f);
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        // The isDestroyed check keeps a wrecked gun from being re-armed when the player flies back
        // into the trigger.
        if (col.tag == "Player" && isDestroyed == 0)
        {
            dome.GetComponent<groundGunScript>().enabled = true;

            if (cannonOrBullets == 1)
                vickerGuns.GetComponent<groundGunShoot>().enabled = true;
            else
                vickerGuns.GetComponent<enemyGun>().enabled = true;

        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            dome.GetComponent<groundGunScript>().enabled = false;

            if (cannonOrBullets == 1)
                vickerGuns.GetComponent<groundGunShoot>().enabled = false;
            else
                vickerGuns.GetComponent<enemyGun>().enabled = false;

        }
    }
}
