/*
 * Moves the player sideways from the Horizontal axis, jumps on the up arrow or W, and feeds the
 * animator's Speed, Jumping, Idle and Falling values. Ground contact comes from trigger callbacks.
 * Staying on a "Ground" trigger with boxCollider enables jumping, while leaving any trigger marks
 * the player as falling. Rotation is forced back to zero each frame.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    // INITIAL MOVEMENT SPEED
    public float jumpHeight;
    public float movementSpeed;

    public Animator animator;
    
    private SpriteRenderer sprite;
    private Rigidbody2D rigidBody;

    private bool canJump;
    private bool falling;

    private float movement;

    public BoxCollider2D boxCollider;
    public BoxCollider2D rightCollider;
    public BoxCollider2D leftCollider;

    // Start is called before the first frame update

    void Start()
    {
        // Get main RigidBody2D by using GetComponent<RigidBody2D>.
        rigidBody = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            if (canJump && !falling) {
                // Scaled by fixedDeltaTime * 100, not frame time. With a fixed step of 0.02 and
                // jumpHeight 5, the upward speed is 5 * 0.02 * 100 = 10.
                rigidBody.velocity = new Vector2(rigidBody.velocity.x, jumpHeight * Time.fixedDeltaTime * 100);
                canJump = false;
                animator.SetBool("Jumping", true);
            }
        }

        // At this point movement still holds last frame's axis value, because it is read further
        // down; animation speed and facing lag one frame.
        animator.SetFloat("Speed", Mathf.Abs(movement));

        if (movement < 0) {
            // Is going to left
            sprite.flipX = true;
        } else if (movement > 0) {
            // Is going RIGHT
            sprite.flipX = false;
        }

        if (transform.eulerAngles != new Vector3(0 , 0 ,0))
        {
            transform.eulerAngles = new Vector3(0 , 0 ,0); ;
        }

        // Any vertical speed below the threshold, including falling, clears Jumping.
        if (rigidBody.velocity.y < 0.000001) {
            animator.SetBool("Jumping", false);
        }
        
        if (rigidBody.velocity.x == 0) {
            animator.SetBool("Idle", true);
        }

        // GetAxis gives a smoothed value from -1 to 1. With movementSpeed 3 and a 0.02 fixed step,
        // full right gives 3 * 0.02 * 100 = 6, and the vertical velocity is kept.
        movement = Input.GetAxis("Horizontal");
        rigidBody.velocity = new Vector2(movement * movementSpeed * Time.fixedDeltaTime * 100, rigidBody.velocity.y);
    }

    void OnTriggerStay2D(Collider2D collider) {
        if (collider.tag == "Ground") {
            if (boxCollider.IsTouching(collider)) {
                canJump = true;
                animator.SetBool("Jumping", false);
                falling = false;
                animator.SetBool("Falling", false);
            }
            // A side collider touching ground replaces vertical speed with a downward push of
            // jumpHeight * fixedDeltaTime * 75, three quarters of the jump speed, so a side
            // contact ends any rise.
            if (rightCollider.IsTouching(collider) || leftCollider.IsTouching(collider)) {
                rigidBody.velocity = new Vector2 (rigidBody.velocity.x, -jumpHeight * Time.fixedDeltaTime * 75);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider) {
        // Any trigger exit, not only ground, sets falling. That blocks jumping until boxCollider
        // stays on Ground again.
        animator.SetBool("Falling", true);
        falling = true;
    }

}
