/*
 * Runs a two-team round game in which each round draws one of five English sentences, and a team
 * scores by filling its fountain's three slots with the matching items before the other team does.
 * Update checks the slots against the active phrase every frame. A full match raises that team's
 * score, clears the items, respawns the chests, draws the next phrase and records a game label for
 * the team. At three points the final question opens and players pause; a correct answer typed
 * through EnterAnswer ends the game with the win panel and the list of games won. Escape pauses or
 * resumes through the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameRule : MonoBehaviour
{
    /// <summary>
    /// Expected item name for each fountain slot of the active phrase: entry 0 decides the p1
    /// flags, entry 1 the c flags and entry 2 the p2 flags.
    /// </summary>
    public string[] phrase1 = new string[3];
    public string[] phrase2 = new string[3];
    public string[] phrase3 = new string[3];
    public string[] phrase4 = new string[3];
    public string[] phrase5 = new string[3];

    public Fountain team1Fountain;
    public Fountain team2Fountain;
    
    /// <summary>
    /// Phrase numbers drawn so far; nothing pops it, so each of the five phrases is drawn at most
    /// once per scene load.
    /// </summary>
    public Stack<int> stack = new Stack<int>();
    /// <summary>
    /// Labels Game 1 to Game 5, queued in Start; GiveGame moves the front label to the scoring
    /// team's queue.
    /// </summary>
    public Queue<string> history = new Queue<string>();
    public Queue<string> team1Wins = new Queue<string>();
    public Queue<string> team2Wins = new Queue<string>();

    public string phraseActivated;
    public int random;
    public Text team1ScoreUI;
    public Text team2ScoreUI;
    public Text phraseTextUI;

    public int team1Score;
    public int team2Score;

    public GameObject chestPrefab;

    public float redButtonTimerCount;
    public float blueButtonTimerCount;

    public GameObject pProposition;
    public GameObject qProposition;

    string phraseText;
    /// <summary>
    /// Slot ownership flags for team 1, mirrored by the t2 flags. Setting one team's flag for a
    /// slot clears the other team's, so a slot is held by at most one team.
    /// </summary>
    bool t1p1;
    bool t1p2;
    bool t1c;

    bool t2p1;
    bool t2p2;
    bool t2c;

    bool startRound;

    string winHistory;

    public bool gameIsPaused;
    public bool gameIsStopped;

    public Text winGameText;
    public Text historyText;
    public GameObject winGame;
    public GameObject winGameButton;
    public GameObject team1WinLight;
    public GameObject team2WinLight;
    public GameObject menu;
    public GameObject lastQuesetionButton;
    public GameObject lastQuestions;
    public InputField finalAnswer;
    public Text placeholder;

    /// <summary>
    /// True until a team first reaches 3, so the final question opens only once.
    /// </summary>
    bool finalTick;
    bool finalQuestion;

    /// <summary>
    /// Set by EnterAnswer; Update then runs the win method for that team.
    /// </summary>
    bool player1IsCorrect;
    bool player2IsCorrect;

    private void Start()
    {
        t1p1 = false;
        t1p2 = false;
        t1c = false;

        t2p1 = false;
        t2p2 = false;
        t2c = false;

        startRound = true;

        gameIsPaused = false;
        gameIsStopped = false;

        finalTick = true;

        // Time.timeScale is global and survives scene loads, so a game restarted after StopGame or
        // PauseGame would stay frozen without this.
        Time.timeScale = 1f;

        player1IsCorrect = false;
        player2IsCorrect = false;
        finalQuestion = false;

        history.Enqueue("Game 1");
        history.Enqueue("Game 2");
        history.Enqueue("Game 3");
        history.Enqueue("Game 4");
        history.Enqueue("Game 5");
    }

    private void Update()
    {
        // else-if keeps one Escape press from pausing and resuming in the same frame. Escape
        // opens and closes the menu; a stopped game has none.
        if(Input.GetKeyDown(KeyCode.Escape) && !menu.activeSelf && !gameIsStopped)
        {
            PauseGame();
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && menu.activeSelf)
        {
            ResumeGame();
        }

        // The first phrase is drawn on the first frame only; later phrases are drawn when a team
        // scores.
        if (startRound)
        {
            GetRandomNumber();
            startRound = false;
        }

        // A slot flag stays set after its item leaves the fountain, until the other team matches
        // that slot or the team scores. Team 1 is tested first, so when both fountains hold the
        // right item in a slot, team 1 takes the slot.
        switch (phraseActivated)
        {
            case "Phrase 1":
                if (team1Fountain.fountainItems[0] == phrase1[0])
                {
                    t1p1 = true;
                    t2p1 = false;
                }
                else if(team2Fountain.fountainItems[0] == phrase1[0])
                {
                    t2p1 = true;
                    t1p1 = false;
                }

                if (team1Fountain.fountainItems[1] == phrase1[1])
                {
                    t1c = true;
                    t2c = false;
                }
                else if (team2Fountain.fountainItems[1] == phrase1[1])
                {
                    t2c = true;
                    t1c = false;
                }

                if (team1Fountain.fountainItems[2] == phrase1[2])
                {
                    t1p2 = true;
                    t2p2 = false;
                }
                else if (team2Fountain.fountainItems[2] == phrase1[2])
                {
                    t2p2 = true;
                    t1p2 = false;
                }
                break;


            case "Phrase 2":
                if (team1Fountain.fountainItems[0] == phrase2[0])
                {
                    t1p1 = true;
                    t2p1 = false;
                }
                else if (team2Fountain.fountainItems[0] == phrase2[0])
                {
                    t2p1 = true;
                    t1p1 = false;
                }

                if (team1Fountain.fountainItems[1] == phrase2[1])
                {
                    t1c = true;
                    t2c = false;
                }
                else if (team2Fountain.fountainItems[1] == phrase2[1])
                {
                    t2c = true;
                    t1c = false;
                }

                if (team1Fountain.fountainItems[2] == phrase2[2])
                {
                    t1p2 = true;
                    t2p2 = false;
                }
                else if (team2Fountain.fountainItems[2] == phrase2[2])
                {
                    t2p2 = true;
                    t1p2 = false;
                }
                break;


            case "Phrase 3":
                if (team1Fountain.fountainItems[0] == phrase3[0])
                {
                    t1p1 = true;
                    t2p1 = false;
                }
                else if (team2Fountain.fountainItems[0] == phrase3[0])
                {
                    t2p1 = true;
                    t1p1 = false;
                }

                if (team1Fountain.fountainItems[1] == phrase3[1])
                {
                    t1c = true;
                    t2c = false;
                }
                else if (team2Fountain.fountainItems[1] == phrase3[1])
                {
                    t2c = true;
                    t1c = false;
                }

                if (team1Fountain.fountainItems[2] == phrase3[2])
                {
                    t1p2 = true;
                    t2p2 = false;
                }
                else if (team2Fountain.fountainItems[2] == phrase3[2])
                {
                    t2p2 = true;
                    t1p2 = false;
                }
                break;


            case "Phrase 4":
                if (team1Fountain.fountainItems[0] == phrase4[0])
                {
                    t1p1 = true;
                    t2p1 = false;
                }
                else if (team2Fountain.fountainItems[0] == phrase4[0])
                {
                    t2p1 = true;
                    t1p1 = false;
                }

                if (team1Fountain.fountainItems[1] == phrase4[1])
                {
                    t1c = true;
                    t2c = false;
                }
                else if (team2Fountain.fountainItems[1] == phrase4[1])
                {
                    t2c = true;
                    t1c = false;
                }

                if (team1Fountain.fountainItems[2] == phrase4[2])
                {
                    t1p2 = true;
                    t2p2 = false;
                }
                else if (team2Fountain.fountainItems[2] == phrase4[2])
                {
                    t2p2 = true;
                    t1p2 = false;
                }
                break;


            case "Phrase 5":
                if (team1Fountain.fountainItems[0] == phrase5[0])
                {
                    t1p1 = true;
                    t2p1 = false;
                }
                else if (team2Fountain.fountainItems[0] == phrase5[0])
                {
                    t2p1 = true;
                    t1p1 = false;
                }

                if (team1Fountain.fountainItems[1] == phrase5[1])
                {
                    t1c = true;
                    t2c = false;
                }
                else if (team2Fountain.fountainItems[1] == phrase5[1])
                {
                    t2c = true;
                    t1c = false;
                }

                if (team1Fountain.fountainItems[2] == phrase5[2])
                {
                    t1p2 = true;
                    t2p2 = false;
                }
                else if (team2Fountain.fountainItems[2] == phrase5[2])
                {
                    t2p2 = true;
                    t1p2 = false;
                }
                break;
        }

        // Because each slot is held by at most one team, both teams cannot complete a match in the
        // same frame.
        if (t1p1 == true && t1c == true && t1p2 == true)
        {
            team1Score++;
            
            DestroyAllItems();
            ResetChest();
            // Once all five phrases are used this returns early, so phraseActivated and the shown
            // sentence stay on the last phrase.
            GetRandomNumber();

            // The front label goes to the scorer whichever team it is: the first point scored in a
            // match always records Game 1.
            GiveGame("Team 1");

            t1p1 = false;
            t1c = false;
            t1p2 = false;
        }

        if (t2p1 == true && t2c == true && t2p2 == true)
        {
            team2Score++;

            DestroyAllItems();
            ResetChest();
            GetRandomNumber();

            GiveGame("Team 2");

            t2p1 = false;
            t2c = false;
            t2p2 = false;
        }

        // gameIsPaused makes Movement2D stop applying force while the question is open; clearing
        // finalTick keeps this branch from running again.
        if(team1Score == 3 && finalTick)
        {
            gameIsPaused = true;
            finalQuestion = true;
            finalTick = false;
        }
        else if(team2Score == 3 && finalTick)
        {
            gameIsPaused = true;
            finalQuestion = true;
            finalTick = false;
        }

        // Checked every frame, so after a correct answer the win method runs again each frame;
        // StopGame freezes time but Update still runs.
        if(player1IsCorrect)
        {
            Player1Wins();
        }
        if(player2IsCorrect)
        {
            Player2Wins();
        }

        // The question panel follows finalQuestion every frame, so it disappears as soon as
        // EnterAnswer clears the flag.
        if (finalQuestion)
        {
            lastQuesetionButton.SetActive(true);
            lastQuestions.SetActive(true);
        }
        else
        {
            lastQuesetionButton.SetActive(false);
            lastQuestions.SetActive(false);
        }
        
        // A red count above zero shows Q and a blue count above zero shows P; each hides again
        // when its count reaches zero or below.
        if (redButtonTimerCount > 0)
        {
            qProposition.SetActive(true);
        }
        else
        {
            qProposition.SetActive(false);
        }

        if (blueButtonTimerCount > 0)
        {
            pProposition.SetActive(true);
        }
        else
        {
            pProposition.SetActive(false);
        }

        // Scores are written into the UI every frame.
        team1ScoreUI.text = team1Score.ToString();
        team2ScoreUI.text = team2Score.ToString();
    }

    /// <summary>
    /// FindGameObjectWithTag returns one object per tag, so this removes one instance of each of
    /// the six item tags, carried ones included. Emptying the altar slots stops the next frame from
    /// matching the old items.
    /// </summary>
    public void DestroyAllItems()
    {
        GameObject p = GameObject.FindGameObjectWithTag("P");
        GameObject q = GameObject.FindGameObjectWithTag("Q");
        GameObject Implication = GameObject.FindGameObjectWithTag("Implication");
        GameObject Biconditional = GameObject.FindGameObjectWithTag("Biconditional");
        GameObject And = GameObject.FindGameObjectWithTag("And");
        GameObject Or = GameObject.FindGameObjectWithTag("Or");
        Destroy(p);
        Destroy(q);
        Destroy(Implication);
        Destroy(Biconditional);
        Destroy(And);
        Destroy(Or);

        // A carried item goes too: it stops following, and its carrier is left empty-handed.
        foreach (Pickup item in FindObjectsOfType<Pickup>())
        {
            item.followP1 = false;
            item.followP2 = false;
        }
        foreach (Drop drop in FindObjectsOfType<Drop>())
        {
            drop.itemPicked = "";
        }

        // Reset Team 1 array
        team1Fountain.fountainItems[0] = "";
        team1Fountain.fountainItems[1] = "";
        team1Fountain.fountainItems[2] = "";
        // Reset Team 2 array
        team2Fountain.fountainItems[0] = "";
        team2Fountain.fountainItems[1] = "";
        team2Fountain.fountainItems[2] = "";
    }

    public void GetRandomNumber()
    {
        // All five phrases have been drawn, so the current phrase is kept.
        if (stack.Count >= 5)
        {
            return;
        }

        do
        {
            // The float overload of Range can return its maximum, so a 6 is mapped to 5; otherwise
            // the cast gives 1 to 5. With 3 and 1 already drawn, the loop retries until it gets 2,
            // 4 or 5.
            random = (int)Random.Range(1f, 6f);

            if (random == 6)
            {
                random = 5;
            }
        } while (stack.Contains(random));

        stack.Push(random);

        // Peek returns the number just pushed; it selects the phrase key that Update matches on
        // and the sentence shown.
        switch (stack.Peek())
        {
            case 1:
                phraseActivated = "Phrase 1";
                phraseText = "The fox is resting if it is thinking.";
                phraseTextUI.text = phraseText;
                break;

            case 2:
                phraseActivated = "Phrase 2";
                phraseText = "The fox is thinking if and only if it is resting.";
                phraseTextUI.text = phraseText;
                break;


            case 3:
                phraseActivated = "Phrase 3";
                phraseText = "The fox is resting and thinking.";
                phraseTextUI.text = phraseText;
                break;

            case 4:
                phraseActivated = "Phrase 4";
                phraseText = "The fox is thinking or resting.";
                phraseTextUI.text = phraseText;
                break;

            case 5:
                phraseActivated = "Phrase 5";
                phraseText = "If the fox is resting then it is thinking.";
                phraseTextUI.text = phraseText;
                break;

        }
    }

    public void ResetChest()
    {
        GameObject[] chest = GameObject.FindGameObjectsWithTag("Chest");

        Vector3[] chestPosition = new Vector3[chest.Length];
        Quaternion[] chestRotation = new Quaternion[chest.Length];

        for(int i=0; i<chest.Length; i++)
        {
            // Destroy takes effect only at the end of the frame, so the old chest is retagged
            // first; otherwise the second search would still return the chests being destroyed.
            chest[i].tag = "Untagged";
            chestPosition[i] = chest[i].transform.position;
            chestRotation[i] = chest[i].transform.rotation;
            Destroy(chest[i]);
            Instantiate(chestPrefab, chestPosition[i], chestRotation[i]);
        }

        GameObject[] chestArray = GameObject.FindGameObjectsWithTag("Chest");

        // Numbers the chests 1 to n in the order FindGameObjectsWithTag returns them, which need
        // not match their old order.
        for (int i = 0; i < chest.Length; i++)
        {
            chestArray[i].GetComponent<Chest>().chestNumber = i + 1;
        }
    }

    public void GiveGame(string s)
    {
        // For example, a score by Team 2 and then one by Team 1 give Game 1 to Team 2 and Game 2
        // to Team 1. A string other than the two team names still removes the label.
        string game = history.Peek();

        if(s == "Team 1")
        {
            team1Wins.Enqueue(game);
        }
        else if(s == "Team 2")
        {
            team2Wins.Enqueue(game);
        }

        history.Dequeue();
    }

    public void EnterAnswer()
    {
        if (finalQuestion)
        {
            // The input is lowercased and compared exactly with the two accepted sentences, so an
            // extra space or a final period fails.
            if (finalAnswer.text.ToLower() == "the fox is thinking if and only if it is resting" || finalAnswer.text.ToLower() == "the fox is thinking if and only if the fox is resting")
            {
                finalQuestion = false;
                lastQuesetionButton.SetActive(false);
                lastQuestions.SetActive(false);

                // Only a team with 3 points is marked; the winner is decided by the score, not by
                // who typed the answer.
                if (team1Score == 3)
                {
                    player1IsCorrect = true;
                }
                if (team2Score == 3)
                {
                    player2IsCorrect = true;
                }

                finalQuestion = false;
                lastQuesetionButton.SetActive(false);
                lastQuestions.SetActive(false);
            }
            else
            {
                // Clearing the text lets the placeholder show the wrong-answer message.
                finalAnswer.text = "";
                placeholder.text = "WRONG ANSWER!!";
            }
        }
        
    }

    public void Player1Wins()
    {
        winGame.SetActive(true);
        winGameButton.SetActive(true);

        // Joins the team's labels in the order they were won; for example, Game 1 and Game 3 give
        // 'Game 1 - Game 3 - '. The queue is empty afterwards, so repeat calls from Update add
        // nothing.
        while (team1Wins.Count > 0)
        {
            winHistory = winHistory + team1Wins.Peek() + " - ";
            team1Wins.Dequeue();
        }
        winGameText.text = "team 1 has won the game!!!";
        team1WinLight.SetActive(true);
        historyText.text = "They won the following:\n" + winHistory;
        phraseTextUI.text = "";

        StopGame();
    }

    /// <summary>
    /// Same steps as Player1Wins, using team 2's queue and light.
    /// </summary>
    public void Player2Wins()
    {
        winGame.SetActive(true);
        winGameButton.SetActive(true);

        while (team2Wins.Count > 0)
        {
            winHistory = winHistory + team2Wins.Peek() + " - ";
            team2Wins.Dequeue();
        }
        winGameText.text = "team 2 has won the game!!!";
        team2WinLight.SetActive(true);
        historyText.text = "They won the following:\n" + winHistory;
        phraseTextUI.text = "";

        StopGame();
    }

    /// <summary>
    /// Freezes time and sets gameIsPaused so players stop moving while the menu is open.
    /// </summary>
    public void PauseGame()
    {
        gameIsPaused = true;
        menu.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Players stay paused while the final question is shown.
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1f;
        gameIsPaused = finalQuestion;
        menu.SetActive(false);
    }

    /// <summary>
    /// gameIsStopped keeps Escape from opening the menu, and Time.timeScale stays 0 until a scene
    /// load runs Start again.
    /// </summary>
    public void StopGame()
    {
        Time.timeScale = 0f;
        gameIsPaused = true;
        gameIsStopped = true;
    }

    /// <summary>
    /// Build indices 0 and 1 are the ones ButtonFunctions loads for Back and Play.
    /// </summary>
    public void HomeGame()
    {
        SceneManager.LoadScene(0);
    }

    public void ResetGame()
    {
        SceneManager.LoadScene(1);
    }
}
