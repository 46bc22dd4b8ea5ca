/*
 * Scales a team's health bar on x from health, clamped to 0..100; for example, health 40 gives a
 * scale of 0.4.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{
    public string team;
    public float health;
    public Transform bar;

    GameObject healthbar;

    void Start()
    {
        health = 100;
    }

    void Update()
    {
        if (health == 100)
        {
            // GetComponentInChildren checks the object itself first, so bar is the found object's
            // own transform.
            healthbar = GameObject.FindGameObjectWithTag(team + " Healthbar");
            bar = healthbar.GetComponentInChildren<Transform>();
        }

        if (health <= 0 && healthbar != null)
        {
            bar.localScale = new Vector3(0, 1f);
            health = 0f;
        }
        else if (health >= 100 && healthbar != null)
        {
            bar.localScale = new Vector3(1f, 1f);
            health = 100f;
        }
        else if(healthbar != null)
        {
            bar.localScale = new Vector3(health / 100, 1f);
        }
    }
}
