using UnityEngine;

/// <summary>
/// The team's respawn. When its Healthbar's health reaches 0 the team's player is removed, and after
/// respawnTime seconds a new one is made from playerPrefab at spawnPoint with full health.
/// </summary>
public class Spawn : MonoBehaviour
{
    /// <summary>
    /// True from the frame the player dies until the new one is made. Pickup drops the carried item
    /// in the frame it turns true, and finds the new player by its tag once it is false again.
    /// </summary>
    public bool timerActivated;

    public GameObject playerPrefab;
    public Transform spawnPoint;
    public float respawnTime;

    private Healthbar healthbar;
    private float timer;

    void Start()
    {
        healthbar = GetComponent<Healthbar>();
        timerActivated = false;
    }

    void Update()
    {
        if (!timerActivated && healthbar.health <= 0) {
            timerActivated = true;
            timer = respawnTime;

            // The player is tagged with the team's name, e.g. "Team 1". Destroy takes effect at the
            // end of the frame, so the items still see the player in this frame.
            Destroy(GameObject.FindGameObjectWithTag(healthbar.team));
        } else if (timerActivated) {
            timer -= Time.deltaTime;

            if (timer <= 0) {
                Instantiate(playerPrefab, spawnPoint.position, spawnPoint.rotation);
                healthbar.health = 100;
                timerActivated = false;
            }
        }
    }
}
