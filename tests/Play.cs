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

    /// <summary>The player opens the chest at x and picks up the item that comes out.</summary>
    protected Pickup Carry(float chestX, int player = 1)
    {
        Put("Team " + player, chestX, 4);
        string interact = player == 1 ? "e" : "k";
        Run("", interact, "", interact);
        return Object.FindObjectsOfType<Pickup>().Single(p => player == 1 ? p.followP1 : p.followP2);
    }

    /// <summary>Puts the current phrase's items on the altar, as Drop records them.</summary>
    protected static void Fill(Fountain fountain)
    {
        GameRule rule = Find<GameRule>();
        string[][] phrases = { rule.phrase1, rule.phrase2, rule.phrase3, rule.phrase4, rule.phrase5 };
        phrases[rule.random - 1].CopyTo(fountain.fountainItems, 0);
    }
}
