using UnityEngine;

/// <summary>
/// Floats an item gently up and down while enabled. Its height climbs from lowerHeightLimit to
/// upperHeightLimit hundredths of a unit and back, at speed hundredths a second.
/// </summary>
public class Hover : MonoBehaviour
{
    public float lowerHeightLimit = 1f;
    public float upperHeightLimit = 10f;
    public float speed = 20f;

    private float height = 1f;
    private int direction = 1;

    void Update()
    {
        // Only the change in height moves the item, so a push from its Rigidbody2D adds to the float.
        float step = direction * speed * Time.deltaTime;
        height += step;
        transform.position += new Vector3(0, step / 100, 0);

        if (height >= upperHeightLimit) {
            direction = -1;
        } else if (height <= lowerHeightLimit) {
            direction = 1;
        }
    }
}
