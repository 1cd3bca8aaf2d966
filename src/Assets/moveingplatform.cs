/*
 * Moves a platform back and forth along one axis. resetturnaround and turnaround each set velocity
 * and schedule the other after whenturnaround / speed seconds, so 6 at speed 2 gives 3 s legs. The
 * chain starts at load when passivemove is set, otherwise on first player contact. It halts once
 * started is false.
 */
using UnityEngine;

public class moveingplatform : MonoBehaviour
{
    public GameObject player;
    public string direction;
    public float whenturnaround;
    public float speed;
    public bool started;
    public bool passivemove;
    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        if (passivemove == true)
        {
            started = true;
            update();
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.gameObject == player && started == false && passivemove == false)
        {
            started = true;
            update();
        }
    }

    public void resetturnaround()
    {
        if (started == true)
        {
            // Any direction other than "up", "down" or "right" moves left.
            if (direction == "up")
            {
                rb.velocity = Vector2.up * speed;
            }
            else if (direction == "down")
            {
                rb.velocity = Vector2.down * speed;
            }
            else if (direction == "right")
            {
                rb.velocity = Vector2.right * speed;
            }
            else
            {
                rb.velocity = Vector2.left * speed;
            }

            // Dividing by speed makes whenturnaround a distance travelled per leg.
            Invoke("turnaround", whenturnaround / speed);
        }
    }

    private void turnaround()
    {
        // Lets outside code stop the cycle by clearing started; pending calls then do nothing.
        if (started == true)
        {
            if (direction == "up")
            {
                rb.velocity = Vector2.down * speed;
            }
            else if (direction == "down")
            {
                rb.velocity = Vector2.up * speed;
            }
            else if (direction == "right")
            {
                rb.velocity = Vector2.left * speed;
            }
            else
            {
                rb.velocity = Vector2.right * speed;
            }
            Invoke("resetturnaround", whenturnaround / speed);
        }
    }

    private void update()
    {
        // Cancels every pending Invoke on this component before a new cycle is scheduled.
        CancelInvoke();
        resetturnaround();
        Invoke("turnaround", whenturnaround / speed);
    }
}
