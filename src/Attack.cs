/*
 * Shows a weapon for a timed window when attackKey is pressed, and applies damage and knockback
 * when a collider tagged as the enemy team's weapon touches this object. A press sets the weapon's
 * rotation to zero and counts cooldown seconds down; Update spins the weapon during that time and
 * hides it when the count ends. Damage lowers the health of the Healthbar found in Start by the
 * tag team + " Main".
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    public float cooldown;
    public float speed;
    public float knockback;

    public float damage;
    public string attackKey;
    public string team;

    public string interact;

    private float cooldownCtr;
    private bool attacking;
    private string enemyTeam;

    public Healthbar healthbar;

    public GameObject weapon;
    public Rigidbody2D rb;
    public SpriteRenderer sprite;
    public SpriteRenderer weaponSprite;

    private int flip = 1;

    void Start() {
        GameObject HPBarObject = GameObject.FindGameObjectWithTag(team + " Main");
        healthbar = HPBarObject.GetComponent<Healthbar>();
    }

    void Awake()
    {
         weapon.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(attackKey) && !attacking) {
            attacking = true;
            cooldownCtr = cooldown;
            weapon.SetActive(true);
            weapon.transform.eulerAngles = new Vector3(0 , 0 ,0);
        }

        if (attacking) {
            if (cooldownCtr > 0) {
                cooldownCtr -= Time.deltaTime;
            } else {
                attacking = false;
                weapon.SetActive(false);
            }
        }

        // An unflipped body sprite gives flip -1. With speed 2 the weapon then turns by -200
        // degrees per second, and by +200 when the sprite is flipped.
        if (!sprite.flipX) {
            flip = -1;
            weaponSprite.flipX = false;
        } else {
            flip = 1;
            weaponSprite.flipX = true;
        }

        weapon.transform.Rotate(0, 0, 100 * Time.deltaTime * flip * speed);

        // Only "Team 1" and "Team 2" set enemyTeam; any other team leaves it unset, so no tag
        // matches in OnTriggerEnter2D.
        if (team == "Team 1") {
            enemyTeam = "Team 2 Weapon";
        } else if (team == "Team 2") {
            enemyTeam = "Team 1 Weapon";
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == enemyTeam) {
            healthbar.health -= damage;

            // The offset points from the weapon to this body, and normalizing it makes the impulse
            // exactly knockback in size at any distance.
            Vector2 knockBackDirection = rb.transform.position - c.transform.position;
            knockBackDirection = knockBackDirection.normalized * knockback;
            rb.AddForce(knockBackDirection, ForceMode2D.Impulse);
        }
    }
}
