/*
 * Places the carried item onto one of three slots on either team's fountain when the player
 * presses interact inside that slot's trigger, swapping out any item already there. Start finds
 * both fountains, their Fountain scripts and the three slot objects by tag. Update refreshes the
 * carried item from the tag held in itemPicked. Each fountainItems array holds one item tag per
 * slot: index 0 for P1, 1 for C and 2 for P2. A drop clears the carrier's follow flag on the item,
 * writes its tag into the slot and moves it to the slot's position.
 */
using UnityEngine;

public class Drop : MonoBehaviour
{
    /// <summary>
    /// Holds the tag of the carried object; Update finds that object and its Pickup by this tag.
    /// </summary>
    public string itemPicked;

    private GameObject team1Fountain;
    private GameObject team1Proposition1;
    private GameObject team1Proposition2;
    private GameObject team1Connector;

    private Fountain team1FountainScript;

    private GameObject team2Fountain;
    private GameObject team2Proposition1;
    private GameObject team2Proposition2;
    private GameObject team2Connector;
    private Fountain team2FountainScript;

    private GameObject item;

    private GameObject replaceItem;

    private Pickup replace;

    private Pickup pickup;
    /// <summary>
    /// Only the interact key string is read from this Attack.
    /// </summary>
    private Attack playerHotkey;
    
    void Start()
    {
        team1Fountain = GameObject.FindGameObjectWithTag("Team 1 Fountain");
        team1FountainScript = team1Fountain.GetComponent<Fountain>();
        team1Proposition1 = GameObject.FindGameObjectWithTag("Team 1 P1");
        team1Proposition2 = GameObject.FindGameObjectWithTag("Team 1 P2");
        team1Connector = GameObject.FindGameObjectWithTag("Team 1 C");

        team2Fountain = GameObject.FindGameObjectWithTag("Team 2 Fountain");
        team2FountainScript = team2Fountain.GetComponent<Fountain>();
        team2Proposition1 = GameObject.FindGameObjectWithTag("Team 2 P1");
        team2Proposition2 = GameObject.FindGameObjectWithTag("Team 2 P2");
        team2Connector = GameObject.FindGameObjectWithTag("Team 2 C");

        playerHotkey = GetComponent<Attack>();

    }

    // Update is called once per frame
    void Update()
    {
        // The held item is looked up by tag every frame. pickup stays null until itemPicked is
        // set.
        if (itemPicked != "") {
            item = GameObject.FindGameObjectWithTag(itemPicked);
            pickup = item.GetComponent<Pickup>();
        }
    }

    void OnTriggerStay2D(Collider2D c)
    {
        // Nothing was ever carried, or the item was destroyed: there is nothing to place.
        if (pickup == null) {
            return;
        }
        // A collider has one tag, so at most one of the six slot blocks below runs per call.
        if (c.tag == "Team 1 P1") {
            // followP1 and followP2 record which player the item follows. Each block checks P1
            // first, and the else-if lets one press move the item at most once.
            if (pickup.followP1 && Input.GetKeyDown(playerHotkey.interact)) {
                // If the slot already records a tag, the object with that tag is made to follow P1
                // in place of the dropped item. If the slot is empty, itemPicked is cleared
                // instead.
                if (team1FountainScript.fountainItems[0] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team1FountainScript.fountainItems[0]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP1 = true;
                } else {
                    // Clearing itemPicked stops Update from reassigning item and pickup, so pickup
                    // keeps pointing at the dropped item, whose follow flag is false from here on.
                    itemPicked = "";
                }
                pickup.followP1 = false;
                // The slot now records the dropped item's tag, so a later drop here can find that
                // item and hand it back.
                team1FountainScript.fountainItems[0] = item.tag;
                
                // Only the position is copied from the slot object; the item's rotation is left as
                // it was.
                item.transform.position = team1Proposition1.transform.position;
            } else if (pickup.followP2 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team1FountainScript.fountainItems[0] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team1FountainScript.fountainItems[0]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP2 = true;
                } else {
                    itemPicked = "";
                }
                pickup.followP2 = false;
                team1FountainScript.fountainItems[0] = item.tag;

                item.transform.position = team1Proposition1.transform.position;
            }        
        }
        // Connector slot of team 1, stored at index 1 of fountainItems and placed at
        // team1Connector.
        if (c.tag == "Team 1 C") {
            if (pickup.followP1 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team1FountainScript.fountainItems[1] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team1FountainScript.fountainItems[1]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP1 = true;
                } else {
                    itemPicked = "";
                }
                pickup.followP1 = false; 
                team1FountainScript.fountainItems[1] = item.tag;

                item.transform.position = team1Connector.transform.position;
            } else if (pickup.followP2 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team1FountainScript.fountainItems[1] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team1FountainScript.fountainItems[1]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP2 = true;
                } else {
                    itemPicked = "";
                }
                pickup.followP2 = false;
                team1FountainScript.fountainItems[1] = item.tag;

                item.transform.position = team1Connector.transform.position;
            }        
        }
        // Second proposition slot of team 1, stored at index 2 and placed at team1Proposition2.
        if (c.tag == "Team 1 P2") {
            if (pickup.followP1 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team1FountainScript.fountainItems[2] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team1FountainScript.fountainItems[2]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP1 = true;
                } else {
                    itemPicked = "";
                }

                // Reached whether or not a swap happened; the dropped item always stops following
                // P1.
                pickup.followP1 = false;
                team1FountainScript.fountainItems[2] = item.tag;

                item.transform.position = team1Proposition2.transform.position;
            } else if (pickup.followP2 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team1FountainScript.fountainItems[2] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team1FountainScript.fountainItems[2]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP2= true;
                } else {
                    itemPicked = "";
                }
                pickup.followP2 = false;
                team1FountainScript.fountainItems[2] = item.tag;

                item.transform.position = team1Proposition2.transform.position;
            }        
        }

        //team2
        if (c.tag == "Team 2 P1") {
            // Team 2 slots repeat the team 1 logic with team2FountainScript and the team 2 slot
            // objects, keeping the same index order of P1 at 0, C at 1 and P2 at 2.
            if (pickup.followP1 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team2FountainScript.fountainItems[0] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team2FountainScript.fountainItems[0]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP1 = true;
                } else {
                    itemPicked = "";
                }

                pickup.followP1 = false;
                team2FountainScript.fountainItems[0] = item.tag;

                item.transform.position = team2Proposition1.transform.position;
            } else if (pickup.followP2 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team2FountainScript.fountainItems[0] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team2FountainScript.fountainItems[0]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP2 = true;
                } else {
                    itemPicked = "";
                }
                pickup.followP2 = false;
                team2FountainScript.fountainItems[0] = item.tag;

                item.transform.position = team2Proposition1.transform.position;
            }        
        }
        // Connector slot of team 2, index 1, placed at team2Connector.
        if (c.tag == "Team 2 C") {
            if (pickup.followP1 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team2FountainScript.fountainItems[1] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team2FountainScript.fountainItems[1]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP1 = true;
                } else {
                    itemPicked = "";
                }

                pickup.followP1 = false; 
                team2FountainScript.fountainItems[1] = item.tag;

                item.transform.position = team2Connector.transform.position;
            } else if (pickup.followP2 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team2FountainScript.fountainItems[1] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team2FountainScript.fountainItems[1]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP2 = true;
                } else {
                    itemPicked = "";
                }

                pickup.followP2 = false;
                team2FountainScript.fountainItems[1] = item.tag;

                item.transform.position = team2Connector.transform.position;
            }        
        }
        // Second proposition slot of team 2, index 2, placed at team2Proposition2.
        if (c.tag == "Team 2 P2") {
            if (pickup.followP1 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team2FountainScript.fountainItems[2] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team2FountainScript.fountainItems[2]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP1 = true;
                } else {
                    itemPicked = "";
                }

                pickup.followP1 = false;
                team2FountainScript.fountainItems[2] = item.tag;

                item.transform.position = team2Proposition2.transform.position;
            } else if (pickup.followP2 && Input.GetKeyDown(playerHotkey.interact)) {
                if (team2FountainScript.fountainItems[2] != "") {
                    replaceItem = GameObject.FindGameObjectWithTag(team2FountainScript.fountainItems[2]);
                    replace = replaceItem.GetComponent<Pickup>();

                    replace.followP2= true;
                } else {
                    itemPicked = "";
                }
                
                pickup.followP2 = false;
                // Overwrites the previous tag at index 2. That earlier item is now tracked only
                // through the follow flag set above.
                team2FountainScript.fountainItems[2] = item.tag;

                item.transform.position = team2Proposition2.transform.position;
            }        
        }
    }

    
}
