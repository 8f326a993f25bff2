/*
 * Keeps a trigger 70 units along +z from the player each physics step and destroys every object
 * that enters it.
 */
using UnityEngine;

public class destroyObj : MonoBehaviour {

    private Transform player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }
    void FixedUpdate()
    {
        // x and y are pinned to 0, so only objects on the track's line are reached.
        transform.position = new Vector3(0, 0, player.position.z + 70);
    }
    void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
