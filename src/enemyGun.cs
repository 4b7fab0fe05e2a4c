/*
 * Enemy gun that fires a pair of bullets from its left and right fire points whenever toFire is
 * set or a forward raycast first hits the player. fireGuns clears canFire and the enableFire
 * coroutine sets it back 0.1 seconds later. Update can therefore call fireGuns every frame, but
 * volleys come at most about ten per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyGun : MonoBehaviour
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
    public int minDamage = 25;
    public int maxDamage = 55;
    public int fadeDistance = 15;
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

        // The ray has no length limit and stops at the first collider, so anything between the gun
        // and the player blocks firing.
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
            Rigidbody bulletObject = Instantiate(bulletPrefab, leftGunFireLocation.position, leftGunFireLocation.rotation);
            Rigidbody bulletObject2 = Instantiate(bulletPrefab, rightGunFireLocation.position, rightGunFireLocation.rotation);
            bulletObject.AddForce(leftGunFireLocation.up * 20); // Amount of force
            bulletObject2.AddForce(rightGunFireLocation.up * 20); // Amount of force
            // Volume is fadeDistance over the distance to the player, which Start found as the
            // object named Plane.
            gunShoot.volume = fadeDistance / Vector3.Distance(this.gameObject.transform.position, player.transform.position);
            gunShoot.Play();

            

            canFire = 0;
            StartCoroutine(enableFire());
        }
    }
    IEnumerator enableFire()
    {
        yield return new WaitForSeconds(.1f);
        canFire = 1;
    }
}
