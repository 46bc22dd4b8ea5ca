/*
 * Checks the rules the jobs rest on: how altars are matched and scored, how phrases are drawn, the
 * order in which games are recorded, team 2's own altar, and what a death leaves behind.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void PhraseSlotsGoToTeam1FirstAndStayWithTheTeamThatMatchedThem()
    {
        // With both altars filled in one frame, only team 1 scores. Team 2 then matches across two
        // frames, with the last slot coming alone, and still scores.
        Open(1);
        Run("");
        GameRule rule = Find<GameRule>();
        Fill(rule.team1Fountain);
        Fill(rule.team2Fountain);
        Run("");
        Assert.Equal((1, 0), (rule.team1Score, rule.team2Score));

        Fill(rule.team2Fountain);
        string[] phrase = (string[])rule.team2Fountain.fountainItems.Clone();
        rule.team2Fountain.fountainItems[2] = "";
        Run("");
        rule.team2Fountain.fountainItems = new[] { "", "", phrase[2] };
        Run("");
        Assert.Equal((1, 1), (rule.team1Score, rule.team2Score));
    }

    [Fact]
    public void FivePhrasesAreDrawnWithoutRepeatsAndGamesGoInOrder()
    {
        // Five alternating rounds draw five different phrases and record the games in order.
        Open(1);
        Run("");
        GameRule rule = Find<GameRule>();
        var phrases = new HashSet<string> { rule.phraseActivated };
        for (int round = 0; round < 5; round++)
        {
            Fill(round % 2 == 0 ? rule.team1Fountain : rule.team2Fountain);
            Run("");
            phrases.Add(rule.phraseActivated);
        }
        Assert.Equal(5, phrases.Count);
        Assert.Equal(new[] { "Game 1", "Game 3", "Game 5" }, rule.team1Wins);
        Assert.Equal(new[] { "Game 2", "Game 4" }, rule.team2Wins);
    }

    [Fact]
    public void Team2FillsItsOwnAltar()
    {
        // Team 2's slots run from x = 2 to 4 at y = -3, so the item placed at x = 4 lands in the
        // third slot and the one at x = 2 in the first.
        Open(1);
        Pickup first = Carry(3, 2);
        Put("Team 2", 4, -3);
        Run("", "k");
        Pickup second = Carry(5, 2);
        Put("Team 2", 2, -3);
        Run("", "k");
        Assert.Equal(new[] { second.tag, "", first.tag }, Find<GameRule>().team2Fountain.fountainItems);
        Assert.InRange(first.transform.position.y, -3.5f, -2.5f);
    }

    [Fact]
    public void EmptyHandedDeathLeavesItemsWhereTheyLie()
    {
        Open(1);
        // Team 1 opens the chest at x = -3 but never takes the item, so its death leaves the item
        // where it lay.
        Put("Team 1", -3, 4);
        Run("", "e", "120:");
        Transform item = Find<Pickup>().transform;
        Vector3 lying = item.position;
        Tagged("Team 1 Main").GetComponent<Healthbar>().health = 0;
        Run("", "");
        Assert.Equal(lying.y, item.position.y, 1);
        Assert.Equal(lying.x, item.position.x, 3);
    }
}
