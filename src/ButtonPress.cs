/*
 * Opens a door for a timed period when the player presses the interact key while touching a red or
 * blue button. The press hides the button, sets the matching timer on the GameRule to 5 seconds
 * and raises a flag. Update then keeps the door and its collider off and lowers the timer each
 * frame. Once the timer reaches zero, Update restores the door, collider and button and clears the
 * flag. Because the timers live on GameRule, ButtonPress components that find the same GameRule
 * share these countdowns.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour
{
    public GameObject door1;
    public GameObject door2;

    public Collider2D door1Collider;
    public Collider2D door2Collider;

    private GameObject redButton;
    private GameObject blueButton;
    /// <summary>
    /// Only the interact key string is read from this Attack.
    /// </summary>
    private Attack hotkey;
    private float cooldown;
    private GameRule gm;

    private bool redTimerStart;
    private bool blueTimerStart;

    // Start is called before the first frame update
    void Start()
    {
        redButton = GameObject.FindGameObjectWithTag("Red Button");
        blueButton = GameObject.FindGameObjectWithTag("Blue Button");
        
        door1 = GameObject.FindGameObjectWithTag("Door 1");
        door2 = GameObject.FindGameObjectWithTag("Door 2");
        
        door1Collider = GameObject.FindGameObjectWithTag("Door 1 Collider").GetComponent<BoxCollider2D>();
        door2Collider = GameObject.FindGameObjectWithTag("Door 2 Collider").GetComponent<BoxCollider2D>();

        gm = FindObjectOfType<GameRule>();

        hotkey = GetComponent<Attack>();
        cooldown = 5;

        redTimerStart = false;
        blueTimerStart = false;

    }

    // Update is called once per frame
    void Update()
    {
        if (redTimerStart) {
            door1.SetActive(false);
            door1Collider.enabled = false;
            
            // The zero check runs before the decrement. On the frame the door is restored, the
            // timer drops once more and ends slightly below zero, which still passes the <= 0 test
            // for the next press.
            if (gm.redButtonTimerCount <= 0) {
                door1.SetActive(true);
                door1Collider.enabled = true;
                
                redButton.SetActive(true);
                redTimerStart = false;
            }

            gm.redButtonTimerCount -= Time.deltaTime;
        }

        if (blueTimerStart) {
            door2.SetActive(false);
            door2Collider.enabled = false;
            
            if (gm.blueButtonTimerCount <= 0) {
                door2.SetActive(true);
                door2Collider.enabled = true;

                blueButton.SetActive(true);
                blueTimerStart = false;
            }

            gm.blueButtonTimerCount -= Time.deltaTime;
        }
    }

    void OnTriggerStay2D(Collider2D c) {
        if (c.tag == "Red Button") {
            // A press is accepted only while the shared timer is at or below zero, so a press
            // during the 5-second window does nothing.
            if (Input.GetKeyDown(hotkey.interact) && gm.redButtonTimerCount <= 0) {
                gm.redButtonTimerCount = cooldown;
                
                redButton.SetActive(false);
                redTimerStart = true;
            }
        }

        if (c.tag == "Blue Button") {
            if (Input.GetKeyDown(hotkey.interact) && gm.blueButtonTimerCount <= 0) {
                gm.blueButtonTimerCount = cooldown;
                
                blueButton.SetActive(false);
                blueTimerStart = true;
            }
        }
    }
}
