/*
 * Starts a linked moving platform when the player enters this trigger. Pending calls are cancelled
 * first so the new leg schedule is the only one.
 */
using UnityEngine;

public class startmovement : MonoBehaviour
{
    public GameObject player;
    public GameObject thingtomove;
    private moveingplatform mp;
    // Start is called before the first frame update
    void Start()
    {
        mp = thingtomove.GetComponent<moveingplatform>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == player)
        {
            mp.started = true;
            mp.CancelInvoke();
            mp.resetturnaround();
        }
    }
}
