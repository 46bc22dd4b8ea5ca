/*
 * Plays each job of the example end to end through the host. A test opens a scene and feeds frames
 * of keys, axes, clicks and typed text with Run. It then checks the output lines, which report
 * scenes loaded, objects shown or hidden and texts set, and it reads component fields. Positions
 * follow the layout described on Play, so putting a player at a chest's x and y = 4 opens that
 * chest. A key counts only on the frame it goes down, which is why repeated presses are split by
 * blank frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of shared/jobs.md, in its order.</summary>
public class JobTests : Play
{
    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEnds()
    {
        Open(0);
        // LoadScene only records the index and the host builds the scene at the end of the frame,
        // so each click runs in the scene the click before it loaded.
        Assert.Contains("scene 3", Run("click HelpButton"));
        Assert.Contains("scene 0", Run("click BackButton"));
        Assert.Contains("scene 2", Run("click ContolsButton"));
        Run("click BackButton");
        Assert.Contains("scene 1", Run("click PlayButton"));

        // Quit is checked in a fresh scene 0 and must be the only line its frame puts out.
        Open(0);
        Assert.Equal(new[] { "quit" }, Run("click QuitButton"));
    }

    [Fact]
    public void HelpArrowsStepThroughFivePages()
    {
        // Five Next clicks from page 1 go past page 5. The right arrow hides at the last page, and
        // the text is still page 5 after the extra click.
        Open(3);
        var output = Run("click NextPage", "click NextPage", "click NextPage", "click NextPage", "click NextPage");
        Assert.Equal("Left Arrow shown", output[0]);
        Assert.Contains("Right Arrow hidden", output);
        Assert.Equal("Help Text: ( page 5 ) \nfirst to get 3 points win. goodluck!", output.Last(l => l.StartsWith("Help Text")));

        // One step back from page 5 shows the right arrow again and gives exactly these two lines.
        output = Run("click PreviousPage");
        Assert.Equal(new[] { "Right Arrow shown", "Help Text: ( page 4 ) \nthe variables p and o will also be seen at the treasure chests. if one player has a treasure his opponent can kill him to get the trasure." }, output);

        // Four more steps reach page 1 and hide the left arrow; that page's heading is written
        // with a capital P, unlike page 5's.
        output = Run("click PreviousPage", "click PreviousPage", "click PreviousPage", "click PreviousPage");
        Assert.Contains("Left Arrow hidden", output);
        Assert.StartsWith("Help Text: ( Page 1 )", output.Last(l => l.StartsWith("Help Text")));
    }

    [Fact]
    public void ControllerAxesPushThePlayerUnlessPaused()
    {
        // Team 2 is steered by Horizontal2 and Vertical2; ten frames of left take it below x = 3
        // and flip its sprite. Speed is expected to be 1 with one axis at full and 2 with both.
        Open(1);
        GameObject player = Tagged("Team 2");
        Run("10: Horizontal2=-1");
        Assert.True(player.transform.position.x < 3);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1f, player.GetComponent<Animator>().GetFloat("Speed"));
        Run("Vertical2=1");
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0);
        Run("Horizontal2=1 Vertical2=-1");
        Assert.Equal(2f, player.GetComponent<Animator>().GetFloat("Speed"));

        // Moving right clears the flip before escape pauses. While paused, ten frames of left
        // input leave position, horizontal velocity and flip as they were.
        Run("Horizontal2=1", "escape");
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Vector3 stopped = player.transform.position;
        Vector2 velocity = player.GetComponent<Rigidbody2D>().velocity;
        Run("10: Horizontal2=-1");
        Assert.Equal(stopped, player.transform.position);
        Assert.Equal(velocity.x, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void PlatformPlayerRunsAndJumpsOnlyFromTheGround()
    {
        // Builds a player by hand in the menu scene. The ground box spans x -5 to 5 and y -1.5 to
        // -0.5, and three small trigger boxes sit below, right and left of the player's centre.
        Open(0);
        var ground = new GameObject("Ground") { tag = "Ground" };
        ground.transform.position = new Vector3(0, -1);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
        var player = new GameObject("Player");
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        Movement movement = player.AddComponent<Movement>();
        movement.animator = player.AddComponent<Animator>();
        movement.jumpHeight = 5;
        movement.movementSpeed = 3;
        movement.boxCollider = Trigger(player, 0, -0.5f);
        movement.rightCollider = Trigger(player, 0.6f, 0);
        movement.leftCollider = Trigger(player, -0.6f, 0);

        // A press of w in the very first frame gives no jump. The Horizontal frame releases w, so
        // the later w is a new key-down, since GetKeyDown needs the key up in the frame before.
        // The expected velocities are twice the fields set above: -6 for speed 3 and 10 for jump
        // height 5.
        Run("w");
        Assert.Equal(0f, body.velocity.y);
        Run("Horizontal=-1");
        Assert.Equal(-6f, body.velocity.x, 3);
        Run("w");
        Assert.Equal(10f, body.velocity.y, 3);
        Assert.True(movement.animator.GetBool("Jumping"));
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);

        // After ten frames of rising the Falling flag is set; with the velocity cleared, a press
        // of up then gives no jump.
        Run("10:");
        Assert.True(movement.animator.GetBool("Falling"));
        body.velocity = new Vector2(0, 0);
        Run("up");
        Assert.Equal(0f, body.velocity.y);

        // At y = -0.6 the foot box is centred at -1.1, and |dy| = 0.1 is below the half heights'
        // sum 0.1 + 0.5, so it overlaps the ground box. The two blank frames then end with a
        // vertical velocity of -7.5.
        player.transform.position = new Vector3(0, -0.6f);
        Run("", "");
        Assert.Equal(-7.5f, body.velocity.y, 3);
    }

    /// <summary>
    /// Adds a 0.2 by 0.2 trigger box at the given offset; Overlaps adds each collider's offset to
    /// its position before comparing half sizes.
    /// </summary>
    private static BoxCollider2D Trigger(GameObject gameObject, float x, float y)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.2f, 0.2f);
        box.offset = new Vector2(x, y);
        box.isTrigger = true;
        return box;
    }

    [Fact]
    public void AttackSwingsTheWeaponAndHurtsAndKnocksBackTheEnemy()
    {
        // Team 2 stands one unit right of team 1's spawn at (-3, 0), and the blank frame before
        // space makes the press a key-down. Over twenty frames the hit takes 25 of the target's
        // 100 and pushes it right, away from the attacker. The weapon's hide is the only output
        // line, and the attacker keeps full health.
        Open(1);
        Put("Team 2", -2, 0);
        var output = Run("", "space");
        Assert.Contains("Team 1 Weapon shown", output);
        Assert.Equal(100f, Tagged("Team 1 Main").GetComponent<Healthbar>().health);

        output = Run("20:");
        Assert.Equal(75f, Tagged("Team 2 Main").GetComponent<Healthbar>().health);
        Assert.True(Tagged("Team 2").transform.position.x > -2);
        Assert.Equal("Team 1 Weapon hidden", output.Single());
    }

    [Fact]
    public void HealthBarFollowsHealthWithinZeroToHundred()
    {
        // The bar's x scale is health over 100, and health is clamped to 0..100. 40 gives 0.4, 150
        // is cut to 100 with scale 1, and -10 is raised to 0 with scale 0.
        Open(1);
        Run("");
        Healthbar healthbar = Tagged("Team 2 Main").GetComponent<Healthbar>();
        Transform bar = Tagged("Team 2 Healthbar").transform;
        healthbar.health = 40;
        Run("");
        Assert.Equal(0.4f, bar.localScale.x, 4);
        healthbar.health = 150;
        Run("");
        Assert.Equal((1f, 100f), (bar.localScale.x, healthbar.health));
        healthbar.health = -10;
        Run("");
        Assert.Equal((0f, 0f), (bar.localScale.x, healthbar.health));
    }

    [Fact]
    public void DeadPlayerDropsItsItemAndRespawnsToPickItUpAgain()
    {
        Open(1);
        // Carry leaves team 1 at (-3, 4) with the item 1.2 above it. On death the item falls to
        // 1.7 below that, 4 + 1.2 - 1.7 = 3.5, hovers again with its box collider on, and the
        // spawn timer starts.
        Pickup item = Carry(-3);
        Run("100:");
        Tagged("Team 1 Main").GetComponent<Healthbar>().health = 0;
        var output = Run("");
        Assert.Contains("Player 1 hidden", output);
        Assert.False(item.followP1);
        Assert.True(item.GetComponent<Hover>().enabled && item.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(4 + 1.2f - 1.7f, item.transform.position.y, 1);
        Assert.True(Tagged("Team 1 Main").GetComponent<Spawn>().timerActivated);

        // The respawn comes more than 145 and at most 155 frames after the death frame, at the
        // spawn point with a full bar.
        output = Run("145:");
        Assert.DoesNotContain("Player 1 shown", output);
        output = Run("10:");
        Assert.Contains("Player 1 shown", output);
        Assert.Equal(new Vector3(-3, 0), Tagged("Team 1").transform.position);
        Assert.Equal(1f, Tagged("Team 1 Healthbar").transform.localScale.x);

        // Standing on the dropped item, a fresh press of e picks it up again.
        Put("Team 1", item.transform.position.x, item.transform.position.y);
        Run("", "e", "");
        Assert.True(item.followP1);
    }

    [Fact]
    public void ChestsOpenOnceForTheirOwnDistinctItems()
    {
        // The six chests hold a shuffle of 1..6. Chests stand at x = -5, -3, ..., 5, so x = 3 is
        // the fifth one, and opening it shows only items[numbers[4] - 1].
        Open(1);
        Run("");
        int[] numbers = Find<ChestRandomizer>().randomNumbers;
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, numbers.OrderBy(n => n));

        Put("Team 2", 3, 4);
        string[] items = { "P", "Q", "And", "Or", "Implication", "Biconditional" };
        Assert.Equal(new[] { items[numbers[4] - 1] + " shown" }, Run("", "k"));
        Transform item = Find<Pickup>().transform;
        // After thirty frames the item lies 0.1 to 1 unit from the chest's x, and over 100 frames
        // it bobs within a band of 0.05 to 0.2.
        Run("30:");
        Assert.InRange(Mathf.Abs(item.position.x - 3), 0.1f, 1f);
        float low = item.position.y, high = low;
        for (int i = 0; i < 100; i++)
        {
            Run("");
            low = System.Math.Min(low, item.position.y);
            high = System.Math.Max(high, item.position.y);
        }
        Assert.InRange(high - low, 0.05f, 0.2f);

        // Further presses at the opened chest bring no second item.
        Run("", "k", "", "k");
        Assert.Single(Object.FindObjectsOfType<Pickup>());
    }

    [Fact]
    public void InteractPicksTheNearestItemAndSwapsTheCarriedOne()
    {
        Open(1);
        Pickup first = Carry(-3);
        // A carried item sits 1.2 above the player with a z offset of -6.
        Assert.Equal(Tagged("Team 1").transform.position + new Vector3(0, 1.2f, -6f), first.transform.position);

        // Opening the chests at x = 1 and x = -1 while carrying leaves both items out. They are
        // then put 0.5 and about 0.61 (sqrt(0.6² + 0.1²)) from the player at (-1, 4). Pressing e
        // takes only the nearer one, and the carried item drops 1.7 below its carried height and
        // hovers, while the taken one stops hovering.
        Put("Team 1", 1, 4);
        Run("", "e");
        Put("Team 1", -1, 4);
        Run("", "e", "20:");
        Pickup[] others = Object.FindObjectsOfType<Pickup>().Where(p => p != first).ToArray();
        others[0].transform.position = new Vector3(-0.5f, 4);
        others[1].transform.position = new Vector3(-1.6f, 4.1f);
        Vector3 carried = first.transform.position;
        Run("", "e");

        Assert.True(others[0].followP1);
        Assert.False(others[1].followP1 || first.followP1);
        Assert.Equal(carried.y - 1.7f, first.transform.position.y, 1);
        Assert.True(first.GetComponent<Hover>().enabled && !others[0].GetComponent<Hover>().enabled);
    }

    [Fact]
    public void AltarSlotTakesTheCarriedItemAndHandsBackWhatWasThere()
    {
        Open(1);
        // Console.Error is captured around an empty-handed press at the middle slot (-3, -3),
        // which must write nothing to it.
        System.IO.TextWriter stderr = System.Console.Error;
        var errors = new System.IO.StringWriter();
        System.Console.SetError(errors);
        Put("Team 1", -3, -3);
        Run("", "e");
        System.Console.SetError(stderr);
        Assert.Equal("", errors.ToString());

        // Placing a carried item fills the middle slot, shown as "_ tag _". It also moves the item
        // onto that slot's marker and empties the player's hand.
        Pickup first = Carry(-3);
        Put("Team 1", -3, -3);
        Assert.Contains($"Team 1 Fountain: _ {first.tag} _", Run("", "e"));
        Assert.Equal(Tagged("Team 1 C").transform.position, first.transform.position);
        Assert.Equal("", Tagged("Team 1").GetComponent<Drop>().itemPicked);

        // A second item brought to the filled slot swaps with it: the slot takes the new tag, and
        // the old item follows team 1 again.
        Pickup second = Carry(-1);
        Put("Team 1", -3, -3);
        Run("", "e", "");
        Assert.Equal(new[] { "", second.tag, "" }, Find<GameRule>().team1Fountain.fountainItems);
        Assert.True(first.followP1);
        Assert.Equal(first.tag, Tagged("Team 1").GetComponent<Drop>().itemPicked);
    }

    [Fact]
    public void MatchingAltarScoresAndStartsTheNextRound()
    {
        // Fill writes the current phrase straight into team 2's altar. One frame then scores it,
        // empties the altar, draws a new phrase, hides and shows all six chests, numbered 1 to 6
        // in order, and records Game 1 for team 2. The item carried before then compares equal to
        // null, and the chest at x = -1 gives a new one.
        Open(1);
        string phrase = Run("").Single(l => l.StartsWith("Phrase: "));
        GameRule rule = Find<GameRule>();
        Pickup carried = Carry(-3);
        Fill(rule.team2Fountain);
        var output = Run("");

        Assert.Contains("Team 2 Score: 1", output);
        Assert.Equal(new[] { "", "", "" }, rule.team2Fountain.fountainItems);
        Assert.NotEqual(phrase, output.Single(l => l.StartsWith("Phrase: ")));
        Assert.Equal(6, output.Count(l => l == "Chest hidden"));
        Assert.Equal(6, output.Count(l => l == "Chest shown"));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, GameObject.FindGameObjectsWithTag("Chest").Select(c => c.GetComponent<Chest>().chestNumber));
        Assert.Equal(new[] { "Game 1" }, rule.team2Wins);
        Assert.True(carried == null);
        Assert.True(Carry(-1).followP1);
    }

    [Fact]
    public void FinalQuestionAtThreePointsDecidesTheWin()
    {
        // Three filled rounds bring team 1 to 3 points and show the final question. While it is
        // shown, pausing and resuming leave team 1 in place under ten frames of right input.
        Open(1);
        Run("");
        GameRule rule = Find<GameRule>();
        List<string> output = null;
        for (int round = 0; round < 3; round++)
        {
            Fill(rule.team1Fountain);
            output = Run("");
        }
        Assert.Contains("Final Question shown", output);
        Vector3 standing = Tagged("Team 1").transform.position;
        Assert.Contains("Pause Menu shown", Run("escape", ""));
        Assert.Contains("Pause Menu hidden", Run("escape", "10: Horizontal1=1"));
        Assert.Equal(standing, Tagged("Team 1").transform.position);

        // An answer that starts in lowercase, says "it" and ends with a period is refused, and the
        // field is cleared. The exact sentence wins, lists games 1 to 3 and leaves timeScale at 0,
        // which Play's constructor sets back to 1 for the next test.
        output = Run("type the fox is thinking if and only if it is resting.", "click EnterAnswer");
        Assert.Contains("Placeholder: WRONG ANSWER!!", output);
        Assert.Equal("", rule.finalAnswer.text);

        output = Run("type The fox is thinking if and only if the fox is resting", "click EnterAnswer");
        Assert.Contains("Win Panel shown", output);
        Assert.Contains("Win Text: team 1 has won the game!!!", output);
        Assert.Contains("History: They won the following:\nGame 1 - Game 2 - Game 3 - ", output);
        Assert.Contains("Team 1 Win Light shown", output);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EscapePausesAndResumesAndTheMenuLeavesOrResets()
    {
        // Escape held for two frames shows the menu once, since GetKeyDown fires only on the frame
        // the key goes down. Pause sets timeScale to 0 and resume sets it to 1, and Reset from the
        // paused menu loads scene 1 with timeScale 1.
        Open(1);
        var output = Run("", "2: escape");
        Assert.Equal(new[] { "Pause Menu shown" }, output.Where(l => l.StartsWith("Pause")));
        Assert.Equal(0f, Time.timeScale);

        Assert.Contains("Pause Menu hidden", Run("", "escape"));
        Assert.Equal(1f, Time.timeScale);

        Run("", "escape");
        Assert.Contains("scene 1", Run("click ResetGame", ""));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("scene 0", Run("click HomeGame"));
    }

    [Fact]
    public void ColoredButtonsOpenTheirDoorsForFiveSeconds()
    {
        // Team 1 at (-1, -5) and team 2 at (1, -5) press in the same frame, so both buttons and
        // both doors hide and p and q show. All of it returns after more than 245 frames and
        // within 255.
        Open(1);
        Put("Team 1", -1, -5);
        Put("Team 2", 1, -5);
        var output = Run("", "e k");
        string[] changed = { "Blue Button hidden", "Door 1 hidden", "Door 2 hidden", "Red Button hidden", "p shown", "q shown" };
        Assert.Equal(changed.Order(), output.Where(l => l.EndsWith("shown") || l.EndsWith("hidden")).Order());
        Assert.False(Tagged("Door 2 Collider").GetComponent<BoxCollider2D>().enabled);

        Assert.DoesNotContain("Door 1 shown", Run("245:"));
        output = Run("10:");
        Assert.Contains("Door 1 shown", output);
        Assert.Contains("Red Button shown", output);
        Assert.Contains("q hidden", output);
        Assert.True(Tagged("Door 1 Collider").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Tagged("Door 2 Collider").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void TeamDoorOpensForItsOwnTeamOnly()
    {
        // The first frame's lines are drained so later outputs hold only changes. Team 2 at (-8,
        // 0) leaves team 1's door alone, while team 1 at (-8, 0.5) hides the sprite and leaving
        // shows it again.
        Open(1);
        Run("");
        Put("Team 2", -8, 0);
        Assert.Empty(Run("", ""));
        Put("Team 1", -8, 0.5f);
        Assert.Equal(new[] { "Team 1 Door Sprite hidden" }, Run(""));
        Put("Team 1", -3, 0);
        Assert.Equal(new[] { "Team 1 Door Sprite shown" }, Run(""));

        // Team 1 at (-9, 3) hides the top. After team 1 leaves with team 2 standing at (-7, 3),
        // team 1 stepping to (-7, 3) puts out the top's show line.
        Put("Team 1", -9, 3);
        Assert.Equal(new[] { "Team 1 Door Top hidden" }, Run(""));
        Put("Team 2", -7, 3);
        Put("Team 1", -3, 0);
        Run("");
        Put("Team 1", -7, 3);
        Assert.Equal(new[] { "Team 1 Door Top shown" }, Run(""));
    }

    [Fact]
    public void RotationTurnsSixDegreesASecondPerRotationPerMinute()
    {
        // 10 rotations a minute is 3600 degrees a minute, or 60 a second, so the expected 60
        // degrees means the 50 frames add up to one second.
        Open(0);
        var fan = new GameObject("Fan");
        fan.AddComponent<Rotation>().rotationsPerMinute = 10;
        Run("50:");
        Assert.Equal(60f, fan.transform.eulerAngles.z, 2);
    }
}
