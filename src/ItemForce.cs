/*
 * Launches the item once, on Start, with a diagonal impulse whose sign on each axis is random.
 */
using UnityEngine;

public class ItemForce : MonoBehaviour
{
    public float force;
    public Vector2 forceVector;
    Rigidbody2D rb;
    float directionX;
    float directionY;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        // The int overload of Range excludes its maximum and returns -1 or 0, and 0 becomes 1, so
        // each axis is ±1.
        directionX = Random.Range(-1, 1);
        if (directionX == 0)
        {
            directionX += 1;
        }
        directionY = Random.Range(-1, 1);
        if (directionY == 0)
        {
            directionY += 1;
        }

        forceVector = new Vector2(directionX * force, directionY * force);
        // The impulse scales with the physics step, fixedDeltaTime. For example, force 2 at
        // 0.02 s gives (±4, ±4).
        rb.AddForce(forceVector * Time.fixedDeltaTime * 100f, ForceMode2D.Impulse);
    }
}
