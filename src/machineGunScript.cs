/*
 * Player machine guns: each physics step fires while toFire is on, joystick button 0 is held or
 * the F key is held. A volley launches one bullet from each fire point and turns the muzzle
 * flashes on. After 0.1 seconds, enableFire allows firing again and turns the flashes off, so they
 * blink at the fire rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class machineGunScript : MonoBehaviour {
    public Rigidbody bulletPrefab;
    public Transform leftGunFireLocation;
    public Transform rightGunFireLocation;
    public int toFire = 0;
    public GameObject playerController;
    public GameObject muzzleFlashLeft;
    public GameObject muzzleFlashRight;
    public AudioSource gunShoot;

    public int canFire = 1;
    public int minDamage = 25;
    public int maxDamage = 55;
    // Use this for initialization
    void Start(){
        
    }
	
	// Update is called once per frame
	void FixedUpdate () {

        if (toFire == 1 || Input.GetKey("joystick button 0") || Input.GetKey(KeyCode.F))
        {
            fireGuns();
        }


    }
    /// <summary>
    /// toFireSetOn and toFireSetOff keep the firing state set, so shooting continues every step
    /// until the off call arrives.
    /// </summary>
    public void toFireSetOn() {
        toFire = 1;
    }
    public void toFireSetOff()
    {
        toFire = 0;
    }
    public void fireGuns() {
        if (canFire == 1)
        {
            Rigidbody bulletObject = Instantiate(bulletPrefab, leftGunFireLocation.position, leftGunFireLocation.rotation);
            Rigidbody bulletObject2 = Instantiate(bulletPrefab, rightGunFireLocation.position, rightGunFireLocation.rotation);
            bulletObject.AddForce(leftGunFireLocation.up * 20); // Amount of force
            bulletObject2.AddForce(rightGunFireLocation.up * 20); // Amount of force

            gunShoot.Play();


            canFire = 0;
            StartCoroutine(enableFire());
            muzzleFlashLeft.SetActive(true);
            muzzleFlashRight.SetActive(true);
        }
    }
    IEnumerator enableFire () {
        yield return new WaitForSeconds(.1f);
        canFire = 1;
        muzzleFlashLeft.SetActive(false);
        muzzleFlashRight.SetActive(false);
    }
}
