/*
 * Spins the object about z; one rotation per minute is 360° in 60 s, or 6° per second.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    public float rotationsPerMinute;

    private void Update()
    {
        transform.Rotate(0, 0, 6 * rotationsPerMinute * Time.deltaTime);
    }
}
