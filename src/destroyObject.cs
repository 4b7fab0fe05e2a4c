/*
 * Removes its game object after a delay: Start launches a coroutine that waits timeToDestroy
 * seconds (default 4) and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class destroyObject : MonoBehaviour
{
    public float timeToDestroy = 4;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(DestroyObject());
    }

    IEnumerator DestroyObject() {
        yield return new WaitForSeconds(timeToDestroy);
        Destroy(this.gameObject);
    }
}
