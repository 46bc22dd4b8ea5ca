/*
 * Lets each team's player carry an item. Pressing that player's interact key while touching the
 * item, when it is that player's closest item, makes it follow the player and drops any item the
 * player already held. The player's Drop.itemPicked holds the tag of the carried item; all Pickup
 * instances read and write it to find and release the previous item. While a team's Spawn timer
 * runs, the item that team's player carried is released with a bounce, once per pickup through
 * tick1 and tick2. Player references are looked up again after the player object is gone, but only
 * once the timer has stopped.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public GameObject player1;
    public GameObject player2;

    public Attack player1Hotkey;
    public Attack player2Hotkey;

    Drop player1Drop;
    Drop player2Drop;

    GameObject team1;
    GameObject team2;

    GameObject p1drop;
    Pickup p1dropPickup;
    BoxCollider2D p1dropBoxCollider;

    GameObject p2drop;
    Pickup p2dropPickup;
    BoxCollider2D p2dropBoxCollider;

    Spawn team1Spawn;
    Spawn team2Spawn;

    BoxCollider2D boxCollider;
    Rigidbody2D rb;

    DistanceComparer player1Comparer;
    DistanceComparer player2Comparer;

    Hover hover;

    string player1ItemPicked;
    string player2ItemPicked;

    /// <summary>
    /// itemPicked as it was at the start of the frame, before FollowPlayer rewrites it; the drop
    /// checks compare it with this item's tag.
    /// </summary>
    string player1PrevItem;
    string player2PrevItem;

    /// <summary>
    /// While true, FollowPlayer snaps the item to that player every frame the player exists.
    /// </summary>
    public bool followP1;
    public bool followP2;

    /// <summary>
    /// Set true by each FollowPlayer call and cleared when the drop runs, so one timer period drops
    /// the item only once.
    /// </summary>
    bool tick1;
    bool tick2;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        boxCollider = GetComponent<BoxCollider2D>();

        team1 = GameObject.FindGameObjectWithTag("Team 1 Main");
        team2 = GameObject.FindGameObjectWithTag("Team 2 Main");

        team1Spawn = team1.GetComponent<Spawn>();
        team2Spawn = team2.GetComponent<Spawn>();

        hover = GetComponent<Hover>();

        followP1 = false;
        followP2 = false;

        tick1 = true;
        tick2 = true;

        player1 = GameObject.FindGameObjectWithTag("Team 1");
        if (player1 != null)
        {
            player1Hotkey = player1.GetComponent<Attack>();
            player1Drop = player1.GetComponent<Drop>();
            player1Comparer = player1.GetComponent<DistanceComparer>();
            player1ItemPicked = player1Drop.itemPicked;
        }

        player2 = GameObject.FindGameObjectWithTag("Team 2");
        if (player2 != null)
        {
            player2Hotkey = player2.GetComponent<Attack>();
            player2Drop = player2.GetComponent<Drop>();
            player2Comparer = player2.GetComponent<DistanceComparer>();
            player2ItemPicked = player2Drop.itemPicked;
        }
    }

    void Update()
    {
        if (player1 != null)
        {
            player1PrevItem = player1Drop.itemPicked;
        }
        if (player2 != null)
        {
            player2PrevItem = player2Drop.itemPicked;
        }

        // A carrier destroyed before its team's timer is seen is not followed, so the drop
        // below still runs.
        if (followP1 && player1 != null)
        {
            FollowPlayer("Player 1");
        }
        if (followP2 && player2 != null)
        {
            FollowPlayer("Player 2");
        }

        // A destroyed player object compares equal to null, and its references are refreshed only
        // after the team's timer has stopped.
        if (player1 == null && !team1Spawn.timerActivated)
        {
            GetPlayerComponent("Player 1");
        }
        if (player2 == null && !team2Spawn.timerActivated)
        {
            GetPlayerComponent("Player 2");
        }

        // Runs only for the item that team's player was carrying. The item is released at once,
        // bounces if it is at rest, and gets its collider and hover back so it can be picked up
        // again.
        if (team1Spawn.timerActivated && tick1 == true && player1PrevItem == this.tag)
        {
            followP1 = false;
            player1Drop.itemPicked = "";

            // The bounce happens only when the item is at rest, so an item that is already moving
            // keeps its velocity.
            if (Mathf.Approximately(rb.velocity.x, 0) && Mathf.Approximately(rb.velocity.y, 0))
            {
                Bounce();
            }

            hover.lowerHeightLimit = 1f;
            hover.upperHeightLimit = 10f;

            boxCollider.enabled = true;
            hover.enabled = true;
            tick1 = false;
        }
        if (team2Spawn.timerActivated && tick2 == true && player2PrevItem == this.tag)
        {
            followP2 = false;
            player2Drop.itemPicked = "";

            if (Mathf.Approximately(rb.velocity.x, 0) && Mathf.Approximately(rb.velocity.y, 0))
            {
                Bounce();
            }

            hover.lowerHeightLimit = 1f;
            hover.upperHeightLimit = 10f;

            boxCollider.enabled = true;
            hover.enabled = true;
            tick2 = false;
        }
    }

    void OnTriggerStay2D(Collider2D c)
    {
        // All four conditions must hold in the same frame: a team 1 collider inside the trigger,
        // the interact key pressed this frame, this item being the closest one, and the item not
        // already following.
        if (c.tag == "Team 1" && Input.GetKeyDown(player1Hotkey.interact)
            && player1Comparer.closestItem.tag == this.tag && followP1 == false)
        {
            if (player1Drop.itemPicked != "")
            {
                // FindGameObjectWithTag returns one object with the held tag. That item is set 1.7
                // lower with its collider and hover back on, as after a drop.
                p1drop = GameObject.FindGameObjectWithTag(player1Drop.itemPicked);
                p1dropPickup = p1drop.GetComponent<Pickup>();
                p1dropBoxCollider = p1drop.GetComponent<BoxCollider2D>();

                p1dropPickup.followP1 = false;
                p1dropBoxCollider.enabled = true;

                p1drop.transform.position -= new Vector3(0, 1.7f, 0);
                p1drop.GetComponent<Hover>().enabled = true;
            }

            // The next Update's FollowPlayer writes this item's tag into itemPicked.
            followP1 = true;
        }

        if (c.tag == "Team 2" && Input.GetKeyDown(player2Hotkey.interact)
            && player2Comparer.closestItem.tag == this.tag && followP2 == false)
        {
            if (player2Drop.itemPicked != "")
            {
                p2drop = GameObject.FindGameObjectWithTag(player2Drop.itemPicked);
                p2dropPickup = p2drop.GetComponent<Pickup>();
                p2dropBoxCollider = p2drop.GetComponent<BoxCollider2D>();

                p2dropPickup.followP2 = false;

                p2drop.transform.position -= new Vector3(0, 1.7f, 0);
                p2dropBoxCollider.enabled = true;
                p2drop.GetComponent<Hover>().enabled = true;
            }

            followP2 = true;
        }
    }

    /// <summary>
    /// Repeats the lookups from Start for a player object that now exists, reading itemPicked from
    /// the new player's Drop.
    /// </summary>
    void GetPlayerComponent(string s)
    {
        if(s == "Player 1")
        {
            player1 = GameObject.FindGameObjectWithTag("Team 1");
            if (player1 != null)
            {
                player1Hotkey = player1.GetComponent<Attack>();
                player1Drop = player1.GetComponent<Drop>();
                player1Comparer = player1.GetComponent<DistanceComparer>();
                player1ItemPicked = player1Drop.itemPicked;
            }
        }
        if (s == "Player 2")
        {
            player2 = GameObject.FindGameObjectWithTag("Team 2");
            if (player2 != null)
            {
                player2Hotkey = player2.GetComponent<Attack>();
                player2Drop = player2.GetComponent<Drop>();
                player2Comparer = player2.GetComponent<DistanceComparer>();
                player2ItemPicked = player2Drop.itemPicked;
            }
        }
    }

    void FollowPlayer(string s)
    {
        if(s == "Player 1")
        {
            // Each frame the item is placed 1.2 above the player and 6 lower on z, with its
            // collider and hover kept off until it is dropped.
            boxCollider.enabled = false;
            player1Drop.itemPicked = this.tag;

            hover.enabled = false;
            hover.lowerHeightLimit = 1f;
            hover.upperHeightLimit = 10f;
            transform.position = player1.transform.position + new Vector3(0, 1.2f, -6f);

            // Re-arms the drop check for the next time the team's timer runs.
            tick1 = true;
        }
        else if (s == "Player 2")
        {
            boxCollider.enabled = false;
            player2Drop.itemPicked = this.tag;

            hover.enabled = false;
            hover.lowerHeightLimit = 1f;
            hover.upperHeightLimit = 10f;
            transform.position = player2.transform.position + new Vector3(0, 1.2f, -6f);

            tick2 = true;
        }
    }

    /// <summary>
    /// Drops the item 1.7 lower and kicks it diagonally. Each axis is ±1, as in ItemForce, and the
    /// impulse is 100·fixedDeltaTime per axis, for example 2 at 0.02 s.
    /// </summary>
    void Bounce()
    {
        transform.position -= new Vector3(0, 1.7f, 0);

        float directionX = Random.Range(-1, 1);
        if (directionX == 0)
        {
            directionX += 1;
        }
        float directionY = Random.Range(-1, 1);
        if (directionY == 0)
        {
            directionY += 1;
        }

        Vector2 forceVector = new Vector2(directionX * 1, directionY * 1);
        rb.AddForce(forceVector * Time.fixedDeltaTime * 100f, ForceMode2D.Impulse);
    }
}
