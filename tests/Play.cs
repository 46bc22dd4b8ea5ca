using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is global, as the engine's is: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's host: its scenes, frames, input and clicks. Chests stand at x = -5, -3, ...
/// 5 and y = 4; team 1 spawns at (-3, 0) with its altar's slots at y = -3, x = -4, -3 and -2.
/// </summary>
public abstract class Play
{
    private Host host;

    protected Play()
    {
        Time.timeScale = 1f;
    }

    protected List<string> Open(int scene)
    {
        host = new Host(scene);
        return host.Changes();
    }

    protected List<string> Run(params string[] lines) => lines.SelectMany(host.Run).ToList();

    protected static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    protected static void Put(string tag, float x, float y) => Tagged(tag).transform.position = new Vector3(x, y);

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>Player 1 opens the chest at x and picks up the item that comes out.</summary>
    protected Pickup Carry(float chestX)
    {
        Put("Team 1", chestX, 4);
        Run("", "e", "", "e");
        return Object.FindObjectsOfType<Pickup>().Single(p => p.followP1);
    }

    /// <summary>Puts the current phrase's items on the altar, as Drop records them.</summary>
    protected static void Fill(Fountain fountain)
    {
        GameRule rule = Find<GameRule>();
        string[][] phrases = { rule.phrase1, rule.phrase2, rule.phrase3, rule.phrase4, rule.phrase5 };
        phrases[rule.random - 1].CopyTo(fountain.fountainItems, 0);
    }
}
