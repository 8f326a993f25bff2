/*
 * Destroys its own GameObject eTime seconds after Start. Used for short-lived objects such as
 * effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class existTime : MonoBehaviour {

    public float eTime = 2.0f;

    // Use this for initialization
    void Start () {
        StartCoroutine("waitDestroy");
	}
    IEnumerator waitDestroy()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the object in place.
        yield return new WaitForSeconds(eTime);
        Destroy(gameObject);
    }
	
}
