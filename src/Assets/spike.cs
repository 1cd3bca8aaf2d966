/*
 * When something named "col" enters its trigger, stops this object's moving platform and zeroes
 * its velocity. It then snaps back to its starting position.
 */
using UnityEngine;

public class spike : MonoBehaviour
{
    private Vector3 startpos;
    private moveingplatform mp;

    private void Start()
    {
        mp = this.gameObject.GetComponent<moveingplatform>();
        // Captured once at start; every reset returns here.
        startpos = this.gameObject.transform.position;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "col")
        {
            mp.started = false;
            mp.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            this.gameObject.transform.position = startpos;
        }
    }
}
