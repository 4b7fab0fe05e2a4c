/*
 * Ground gun firing: it shoots whenever toFire is set or its forward ray first hits the player,
 * alternating between the left and right fire points on each shot. A half-second cooldown held in
 * canFire limits it to about two shots per second. Each bullet is pushed along its fire point's up
 * axis by force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class groundGunShoot : MonoBehaviour
{
    public Rigidbody bulletPrefab;
    public Transform leftGunFireLocation;
    public Transform rightGunFireLocation;
    public int toFire = 0;
    public GameObject playerController;
    public GameObject player;
    public AudioSource gunShoot;
    public AudioClip gunSound;
    RaycastHit hit;

    public int canFire = 1;
    public int minDamage = 45;
    public int maxDamage = 65;
    public int fadeDistance = 15;
    public int force = 200;

    /// <summary>
    /// 0 fires the left point next and 1 the right; fireGuns flips it after each shot.
    /// </summary>
    public int whichGunToFire = 0;
    // Use this for initialization
    void Start()
    {

        player = GameObject.Find("Plane");
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (toFire == 1)
        {
            fireGuns();
        }

        //Check if player is in front
        Ray ray = new Ray(transform.position, gameObject.transform.forward);

        if (Physics.Raycast(ray, out hit))
        {
            Debug.DrawLine(ray.origin, hit.point, Color.blue);

            if (hit.collider.tag == "Player")
            {

                fireGuns();

            }
        }
    }
    public void fireGuns()
    {
        if (canFire == 1)
        {
            if (whichGunToFire == 0)
            {
                Rigidbody bulletObject = Instantiate(bulletPrefab, leftGunFireLocation.position, leftGunFireLocation.rotation);
                bulletObject.AddForce(leftGunFireLocation.up * force); // Amount of force
                whichGunToFire = 1;
            }
            else {
                Rigidbody bulletObject = Instantiate(bulletPrefab, rightGunFireLocation.position, rightGunFireLocation.rotation);
                bulletObject.AddForce(rightGunFireLocation.up * force); // Amount of force
                whichGunToFire = 0;
            }
            // With the defaults, a player 30 units away gives 15 / 30 = 0.5 volume; the player is
            // the object named Plane found in Start.
            gunShoot.volume = fadeDistance / Vector3.Distance(this.gameObject.transform.position, player.transform.position);
            gunShoot.Play();

            canFire = 0;
            StartCoroutine(enableFire());
        }
    }
    IEnumerator enableFire()
    {
        yield return new WaitForSeconds(.5f);
        canFire = 1;
    }
}
