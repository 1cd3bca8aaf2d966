/*
 * Drives the player in every physics step. Horizontal input sets velocity, with less control in
 * the air. An airborne dash uses up the cannon, swaps the sprite and suspends gravity for 0.3 s. A
 * reset object dropped from above gives the cannon back on contact. Ground jumps notify the object
 * stood on. Wall contact gives a capped slide and a jump away from the wall. Delayed Invoke calls
 * clear the dash, wall-jump and reset flags; conveyor and jump platforms write leftrightmod and
 * jumpHeight from outside.
 */
using UnityEngine;

public class bettermovement : MonoBehaviour
{
    /// <summary>
    /// Added to horizontal velocity whenever input steers; conveyors set it on contact and zero it
    /// on exit.
    /// </summary>
    public float leftrightmod;
    public GameObject resetcannon;
    public Sprite outofcannon;
    public Sprite incannonpic;

    /// <summary>
    /// Axis values from the previous step; only index 3 (Jump) is read back, to require a fresh
    /// press for wall jumps.
    /// </summary>
    private float[] preaxis = new float[4];
    /// <summary>
    /// Either 1 or -1; keeps the last non-zero input direction and signs dash and wall-jump
    /// velocities.
    /// </summary>
    private int facingright = 1;
    /// <summary>
    /// A dash is allowed only while true; dashing clears it and touching the reset object restores
    /// it.
    /// </summary>
    private bool incannon = true;

    private Rigidbody2D rb;
    private BoxCollider2D coll;
    private SpriteRenderer SR;


    [SerializeField] private LayerMask jumpableGround;
    [SerializeField] private LayerMask walljumpableGround;
    public float jumpHeight;
    public float speed;

    private bool isdashing;
    private bool dashagain;
    private bool iswalljumping;
    private bool isresettingcannon;

    // Start is called before the first frame update
    private void Start()
    {
        coll = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        SR = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        // Input is ignored during a dash or wall jump so the impulse is not overwritten.
        if (isdashing == false && iswalljumping == false)
        {
            float direction = Input.GetAxis("Horizontal");
            if (direction > 0f)
            {
                facingright = 1;
            }
            else if (direction < 0f)
            {
                facingright = -1;
            }
            if (IsGrounded() == false)
            {
                // Air control is 65 percent: direction 1, speed 10, leftrightmod 0 gives 6.5 in
                // the air against 10 on the ground.
                rb.velocity = new Vector2(direction * speed * 0.65f + leftrightmod, rb.velocity.y);
            }
            else
            {
                rb.velocity = new Vector2(direction * speed + leftrightmod, rb.velocity.y);

            }


        }

        // Needs an airborne player, the cannon loaded and dashagain set, which only landing sets.
        if (Input.GetAxis("Dash") == 1 && isdashing == false && dashagain == true && IsGrounded() == false && incannon == true)
        {
            isdashing = true;
            SR.sprite = outofcannon;
            incannon = false;
            // Zero gravity keeps the dash on a straight line until stopdashing restores a scale of
            // 2 after 0.3 s.
            rb.gravityScale = 0;
            // Jump held gives a diagonal (40 times facing, 35), near-zero horizontal input goes
            // straight up, otherwise purely sideways.
            if (Input.GetAxis("Jump") == 1)
            {
                rb.velocity = new Vector2(40 * facingright, 35);
            }
            else if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5)
            {
                rb.velocity = new Vector2(0, 35);
            }
            else
            {
                rb.velocity = new Vector2(40 * facingright, 0);
            }
            Invoke("stopdashing", 0.3f);
            preaxis[1] = Input.GetAxis("Horizontal");
        }
        // isresettingcannon stays set for 5 s, so at most one reset object is spawned per 5 s.
        if (isresettingcannon == false && Input.GetAxis("Reset cannon") == 1 && incannon == false)
        {
            isresettingcannon = true;
            Instantiate(this.resetcannon, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 11, this.gameObject.transform.position.z), Quaternion.identity);
            Invoke("resetcannontime", 5f);
        }
        if (IsGrounded() == true)
        {
            // Landing restores the dash and ends any dash state early.
            dashagain = true;
            isdashing = false;
            if (Input.GetAxis("Jump") == 1)
            {
                // Repeats the ground cast to find which object is stood on.
                GameObject whatappedon = Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .025f, jumpableGround).collider.gameObject;
                if (whatappedon.name != "col")
                {
                    whatappedon.SendMessage("update");
                }
                else
                {
                    jumpHeight = 15f;
                }
                
                rb.velocity = new Vector2(0, jumpHeight);
            }
        }

        if (incannon == false && IsTouchingSide() == true)
        {
            // Falling speed is capped at 5 while against a wall, giving a slide.
            rb.velocity = new Vector2(rb.velocity.x, Mathf.Clamp(rb.velocity.y, -5f, float.MaxValue));
            // NearGround's 0.5 cast blocks wall jumps close to the floor.
            if (Input.GetAxis("Jump") == 1 && NearGround() == false && preaxis[3] != 1)
            {
                iswalljumping = true;
                // Pushes away from the facing side: jumpHeight 15 facing right gives (-15, 10).
                rb.velocity = new Vector2(jumpHeight * -1 * facingright, jumpHeight / 1.5f);

                Invoke("walljumptimer", 0.2f);

            }
        }

        // Stored after all checks so the next step compares against this step's input.
        preaxis[0] = Input.GetAxis("Horizontal");
        preaxis[1] = Input.GetAxis("Dash");
        preaxis[2] = Input.GetAxis("Reset cannon");
        preaxis[3] = Input.GetAxis("Jump");
    }

    /// <summary>
    /// Casts the collider's own box 0.025 down against jumpableGround only.
    /// </summary>
    public bool IsGrounded()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .025f, jumpableGround);
    }

    private bool NearGround()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .5f, jumpableGround);
    }

    /// <summary>
    /// Same short cast as IsGrounded but against every layer.
    /// </summary>
    public bool Isontopofsomething()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .025f);
    }

    private bool IsTouchingSide()
    {
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right, .01f, walljumpableGround) ||
            Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.left, .01f, walljumpableGround);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "resetcannon(Clone)")
        {
            incannon = true;
            SR.sprite = incannonpic;
            Destroy(other.gameObject);
        }
    }

    private void stopdashing()
    {
        // Clearing dashagain prevents a second dash until the player lands again.
        rb.velocity = new Vector2(0, 0);
        isdashing = false;
        dashagain = false;
        rb.gravityScale = 2;
    }
    private void resetcannontime()
    {
        isresettingcannon = false;
    }
    private void walljumptimer()
    {
        iswalljumping = false;
    }

}
