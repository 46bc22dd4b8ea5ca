/*
 * Opens a chest once when a team's player stands in its trigger and presses that player's interact
 * key, and spawns one prefab from item. Trigger enter and exit keep a touching flag for each of
 * the tags "Team 1" and "Team 2". Update finds the ChestRandomizer by the "Chest Main" tag if none
 * is assigned, reads the value at index chestNumber - 1, and instantiates item at that value minus
 * one. After that chestIsClosed stays false, so the chest never drops again.
 */
using UnityEngine;


public class Chest : MonoBehaviour
{
    
    public GameObject[] item = new GameObject[6];
    public Attack player1Hotkey;
    public Attack player2Hotkey;

    public Collider2D chestCollider;

    public Animator condition;
    public int chestNumber;
    public int itemNumber;
    
    public ChestRandomizer chestRandomizer;
    
    private bool player1IsTouching;
    private bool player2IsTouching;
    private bool chestIsClosed;

    // Start is called before the first frame update
    void Start()
    {
        chestIsClosed = true;
        
        player1IsTouching = false;
        player2IsTouching = false;

        condition.SetBool("Closing", true);
    }

    // Update is called once per frame
    void Update()
    {
        if (chestRandomizer == null) {
            GameObject chestRandomizerObject = GameObject.FindGameObjectWithTag("Chest Main");
            chestRandomizer = chestRandomizerObject.GetComponent<ChestRandomizer>();
        }

        if (player1IsTouching && Input.GetKeyDown(player1Hotkey.interact) && chestIsClosed) {
            condition.SetBool("Closing", false);
            
            chestIsClosed = false;
            
            // chestNumber counts from 1. Chest 3 reads randomNumbers[2]; if that holds 5, ItemDrop
            // spawns item[4].
            itemNumber = chestRandomizer.GetNumber(chestNumber - 1);

            ItemDrop();
        }

        if (player2IsTouching && Input.GetKeyDown(player2Hotkey.interact) && chestIsClosed) {
            condition.SetBool("Closing", false);
            
            chestIsClosed = false;

            itemNumber = chestRandomizer.GetNumber(chestNumber - 1);

            ItemDrop();

        }
    }

    void ItemDrop() {
            // The copy appears at the chest's position shifted -0.5 on z, with the chest's
            // rotation.
            Instantiate(
                item[itemNumber - 1], 
                transform.position + new Vector3(0 , 0 ,-0.5f),
                transform.rotation
            );
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "Team 1") {
            player1IsTouching = true;
            
        } else if (collider.tag == "Team 2") {
            player2IsTouching = true;
        }
    }

    void OnTriggerExit2D(Collider2D collider) {
        if (collider.tag == "Team 1") {
            player1IsTouching = false;
            
        } else if (collider.tag == "Team 2") {
            player2IsTouching = false;
        }
    }

}
