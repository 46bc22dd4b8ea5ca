using UnityEngine;
using UnityEngine.SceneManagement;

public class DoorSidesAnimation : MonoBehaviour
{
    public GameObject sprite;

    public string team;

    public Collider2D inside;
    public Collider2D outside;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The inside collider is checked first, so if both touch, the inside rule applies.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (inside.IsTouching(collider)) {
            if (collider.tag == team) {
                // A team member entering from inside shows the sprite, and entering from outside
                // hides it.
                sprite.SetActive(true);
            }
        } else if (outside.IsTouching(collider)) {
            if (collider.tag == team) {
                sprite.SetActive(false);
            }
        }
    }
}
