using UnityEngine;

public class Movement2D : MonoBehaviour
{
    public float speed = 5f;
    public int controller;

    public Rigidbody2D rb;
    public SpriteRenderer sprite;
    public Animator animator;

    Vector2 movement;
    GameRule gm;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();

        gm = FindObjectOfType<GameRule>();
    }

    void Update()
    {
        // The controller number picks the input axes; for example, 1 reads "Horizontal1" and
        // "Vertical1".
        movement = new Vector2(Input.GetAxisRaw("Horizontal" + controller), Input.GetAxisRaw("Vertical" + controller));

        if (!gm.gameIsPaused)
        {
            // Scaled by the frame's deltaTime, so the push per physics step does not depend on
            // how many frames run in it.
            rb.AddForce(movement * speed * Time.deltaTime * 100f);
        }

        // Speed is the sum of the absolute values of the two smoothed axes.
        animator.SetFloat("Speed", Mathf.Abs(Input.GetAxis("Horizontal" + controller)) + Mathf.Abs(Input.GetAxis("Vertical" + controller)));

        if (!gm.gameIsPaused)
        {
            if (movement.x > 0)
            {
                sprite.flipX = false;
            }
            else if (movement.x < 0)
            {
                sprite.flipX = true;
            }
        }
    }
}
