using UnityEngine;

public class resetcannon : MonoBehaviour
{
    private Transform trans;
    private BoxCollider2D box;

    // Start is called before the first frame update
    void Start()
    {
        box = this.GetComponent<BoxCollider2D>();
        trans = this.GetComponent<Transform>();
    }

    private void FixedUpdate()
    {
        // Moves by transform at 5 units per second, regardless of physics.
        trans.Translate(Vector3.down * Time.fixedDeltaTime * 5);
    }
}
