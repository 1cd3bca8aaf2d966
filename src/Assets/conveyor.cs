/*
 * While the player touches this object, adds leftorright to the player's horizontal velocity
 * through leftrightmod; leaving the object sets it back to zero.
 */
using UnityEngine;

public class conveyor : MonoBehaviour
{
    public int leftorright;
    private bettermovement bms;

    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        bms = player.GetComponent<bettermovement>();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.gameObject == player)
        {
            bms.leftrightmod = leftorright;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.collider.gameObject == player)
        {
            bms.leftrightmod = 0;
        }
    }

}
