using UnityEngine;

/// <summary>
/// A team door that stays open only while a member of its own team overlaps it.
/// </summary>
public class Door : MonoBehaviour
{
    public GameObject doorSprite;
    public string team;
    public Collider2D door;

    // Start is called before the first frame update
    void Start()
    {
        door = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Tags from the other team are ignored, so the door stays solid for them.
        if (collider.tag == team) {
            doorSprite.SetActive(false);
            door.enabled = false;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == team) {
            doorSprite.SetActive(true);
            door.enabled = true;
        }
    }
}
