/*
 * Enemy AI plane: Start points the standard-assets aeroplane AI at the object named Plane and adds
 * one to the spawn controller's plane count. Hits lower health through planeHit, showing smoke and
 * then fire. At zero, destroyPlane lowers the count and asks for a replacement when under the
 * maximum. It also turns off the AI and flight controller, applies the wreck texture and
 * explosion, credits the player a kill and removes the object eight seconds later. Update keeps
 * the engine volume scaled by distance to the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyPlane : MonoBehaviour {

    public AudioSource engineVol;
    public AudioSource explodingSound;
    public int fadeDistance;

    public GameObject player;
    public GameObject smoke;
    public GameObject fire;
    public GameObject explosion;
    public GameObject propeller;
    public GameObject aiPlaneSpawnController;
    public Texture blownUpTexture;
    public Renderer rend;

    public int health = 100;
    int isDestroyed;
    public GameObject EnemyPlanePrefab;
    // Use this for initialization
    void Start ()
    {
        GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneAiControl>().SetTarget(GameObject.Find("Plane").transform);

        player = GameObject.Find("Plane");
        aiPlaneSpawnController = GameObject.Find("AIspawnController"); //this script handels when a plane is destroyed.
        rend = GetComponent<Renderer>();
        health = 100;
        smoke.SetActive(false);
        fire.SetActive(false);
        aiPlaneSpawnController.GetComponent<aiSpawnController>().numberOfEnemyPlanes++;
    }
    void Update(){
        engineVol.volume = fadeDistance / Vector3.Distance(this.gameObject.transform.position, player.transform.position);
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag == "Bullet")
        {
            planeHit();
        }

        // Crashing into the player, the ground, an obstacle or another enemy plane destroys it
        // outright: health 0 minus 15 in planeHit gives -15.
        if (col.collider.tag == "Player" || 
            col.collider.tag == "Ground" || 
            col.collider.tag == "Obstacle" || 
            col.collider.tag == "EnemyPlane") {
            health = 0;
            planeHit();
        }
    }
    public void planeHit() {
        if (isDestroyed == 0)
        {
            // Each bullet takes 15 from 100: 40 on the fourth hit shows smoke, 10 on the sixth
            // shows fire, and -5 on the seventh destroys the plane.
            health = health - 15;

            if (health <= 50 || health <= 20 || health <= 0)
            {
                if (health <= 50)
                    smoke.SetActive(true);

                if (health <= 20)
                    fire.SetActive(true);


                if (health <= 0) {
                    destroyPlane();
                }
            }
        }
    }

    public void destroyPlane(){
        aiPlaneSpawnController.GetComponent<aiSpawnController>().numberOfEnemyPlanes--;

        // The count was just lowered, so with a maximum of 3 and 3 alive, destroying one leaves 2
        // and newEnemyPlane is called.
        if (aiPlaneSpawnController.GetComponent<aiSpawnController>().numberOfEnemyPlanes < aiPlaneSpawnController.GetComponent<aiSpawnController>().maxNumberOfEnemyPlanes)
        {
            aiPlaneSpawnController.GetComponent<aiSpawnController>().newEnemyPlane();
        }
        

        GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneAiControl>().enabled = false;
        GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneController>().enabled = false;
       
        rend.material.SetTexture("_MainTex", blownUpTexture);

        explosion.SetActive(true);
        explodingSound.volume = fadeDistance / Vector3.Distance(this.gameObject.transform.position, player.transform.position);
        explodingSound.Play();
        //Texture TEXTURE FOR ALL
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renders)
        {
            rend.material.SetTexture("_MainTex", blownUpTexture);
        }

        
        engineVol.Stop();

        Renderer[] rends = transform.GetComponentsInChildren<Renderer>();
        foreach (var r in rends) {
            // Objects tagged Fireball keep their own texture.
            if(r.gameObject.tag != "Fireball")
                r.material.mainTexture = blownUpTexture;
        }
        Destroy(propeller);
        isDestroyed = 1;

        // The wreck stays in the scene for eight seconds before the coroutine removes it.
        StartCoroutine(toDestroyPlane());
        
        player.GetComponent<planeScript>().addKill();


        // Transform.Find returns null when there is no VickersGuns child, so reading gameObject
        // throws and the catch only logs it.
        try
        {
            GameObject vickersObject = this.gameObject.transform.Find("VickersGuns").gameObject;
            vickersObject.SetActive(false);
        }
        catch (Exception) {
            Debug.Log("No guns found");
        }

    }
    IEnumerator toDestroyPlane() {
        yield return new WaitForSeconds(8f);
        Destroy(this.gameObject);
    }
}
