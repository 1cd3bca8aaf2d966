/*
 * Makes a platform fall once the player lands on it or jumps off it. update speeds it up and
 * pushes the player down with it. It calls itself again every 0.02 s for as long as the player
 * stands on its box. When it reaches the tilemap it becomes a trigger and falls through.
 */
using UnityEngine;

public class fallingplat : MonoBehaviour
{
    public GameObject player;
    public GameObject tilemap;

    private Rigidbody2D rb;
    private BoxCollider2D box;

    private Rigidbody2D playerrb;
    private BoxCollider2D playerbox;

    public bool started;
    public float maxspeed;

    public bettermovement bm;

    // Start is called before the first frame update
    void Start()
    {
        playerrb = player.GetComponent<Rigidbody2D>();
        playerbox = player.GetComponent<BoxCollider2D>();
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        box = this.gameObject.GetComponent<BoxCollider2D>();
        bm = player.GetComponent<bettermovement>();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.gameObject == player)
        {
            update();
        }
        else if(other.collider.gameObject == tilemap)
        {
            box.isTrigger = true;
        }
    }

    public void update()
    {
        // Drops any pending call so collisions and jump messages never stack repeating chains.
        CancelInvoke("update");
        started = true;

        if (rb.velocity.y < maxspeed)
        {
            // Each call lowers vertical velocity by nearly 1: from 0 with deltaTime 0.02 it
            // becomes -0.99.
            rb.velocity = new Vector2(0, -1 + rb.velocity.y + Time.deltaTime / 2);
        }
        updateplayerpos();
        // Casts from the player's box against this object's layer only, so the chain goes on only
        // while this box is underfoot.
        if (Physics2D.BoxCast(playerbox.bounds.center, playerbox.bounds.size, 0f, Vector2.down, .025f, 1 << gameObject.layer).collider == box)
        {
            Invoke("update", 0.02f);
        }
    }

    private void updateplayerpos()
    {
        // Holding jump skips the push so a jump is not cancelled; the cast checks every layer.
        if (Physics2D.BoxCast(playerbox.bounds.center, playerbox.bounds.size, 0f, Vector2.down, .025f) && Input.GetAxis("Jump") != 1)
        {

            playerrb.velocity = new Vector2(playerrb.velocity.x, -1 + rb.velocity.y + Time.deltaTime / 2);
        }
    }
}
