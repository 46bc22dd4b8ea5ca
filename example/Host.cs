/*
 * Drives the engine one input line at a time and reports, as text, what each frame changed. Run
 * turns a line into held keys, axis values, a button click or typed answer text, calls
 * Engine.Frame once per repeat, and collects Changes after every frame. Changes compares the scene
 * with two snapshots kept between calls: which objects were active, and the last string shown for
 * each Text and each Fountain. When Engine.loads moves, a scene has loaded and both snapshots are
 * rebuilt.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feeds lines of input to the stand-in's frames and tells what changed on screen after each.
/// </summary>
public class Host
{
    /// <summary>
    /// Last known activeSelf for each scene object; entries for destroyed objects stay until
    /// Changes removes them.
    /// </summary>
    private readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
    private readonly Dictionary<Component, string> seen = new Dictionary<Component, string>();
    private int loads;

    public Host(int scene = 0)
    {
        Scenes.Register();
        Engine.quit = false;
        Engine.LoadScene(scene);
    }

    /// <summary>
    /// "N:" in front repeats the line for N frames. A line holds the keys held and Axis=value
    /// pairs, or "click NAME" for a UI button, or "type TEXT" for the answer field.
    /// </summary>
    public List<string> Run(string line)
    {
        var output = new List<string>();
        // For "3:w a" the groups are "3" and "w a", so keys w and a are held for three frames; a
        // line with no prefix runs once.
        Match repeat = Regex.Match(line, @"^\s*(\d+):(.*)$");
        int frames = repeat.Success ? int.Parse(repeat.Groups[1].Value) : 1;
        line = (repeat.Success ? repeat.Groups[2].Value : line).Trim();
        // Stops early once a frame sets Engine.quit, so the rest of a repeat is skipped.
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            var keys = new List<string>();
            var axes = new Dictionary<string, float>();
            if (line.StartsWith("click "))
            {
                Engine.Click(line.Substring(6).Trim());
            }
            else if (line.StartsWith("type "))
            {
                // FindObjectOfType searches only objects that are active in the hierarchy, so
                // typing does nothing while the answer's panel is hidden.
                InputField field = Object.FindObjectOfType<InputField>();
                if (field != null)
                {
                    field.text = line.Substring(5);
                }
            }
            else
            {
                foreach (string word in line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
                {
                    // "Horizontal=-0.5" sets the axis Horizontal to -0.5; a word with no '=' or
                    // with two of them is held as a key instead.
                    string[] axis = word.Split('=');
                    if (axis.Length == 2)
                    {
                        axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        keys.Add(word);
                    }
                }
            }
            Engine.Frame(keys, axes);
            output.AddRange(Changes());
        }
        return output;
    }

    /// <summary>
    /// A scene loaded, objects shown or hidden (made or destroyed too), UI texts and altars that
    /// changed, and quit.
    /// </summary>
    public List<string> Changes()
    {
        var output = new List<string>();
        // Objects present right after a load are recorded silently, so only changes after the load
        // are reported.
        if (Engine.loads != loads)
        {
            loads = Engine.loads;
            output.Add("scene " + Engine.scene);
            shown.Clear();
            seen.Clear();
            foreach (GameObject gameObject in Engine.SceneObjects)
            {
                shown[gameObject] = gameObject.activeSelf;
            }
        }
        // Destroyed objects compare equal to null, so these are the ones removed since the last
        // call; each is reported hidden only if it was last active.
        foreach (GameObject gameObject in shown.Keys.Where(g => g == null).ToList())
        {
            if (shown.Remove(gameObject, out bool was) && was)
            {
                output.Add(gameObject.name + " hidden");
            }
        }
        foreach (GameObject gameObject in Engine.SceneObjects)
        {
            bool now = gameObject.activeSelf;
            // An object not seen before, such as a fresh Instantiate copy, is reported only if it
            // is active.
            if (shown.TryGetValue(gameObject, out bool was) ? was != now : now)
            {
                output.Add(gameObject.name + (now ? " shown" : " hidden"));
            }
            shown[gameObject] = now;
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Show(text, text.text, output);
        }
        foreach (Fountain fountain in Object.FindObjectsOfType<Fountain>())
        {
            Show(fountain, string.Join(" ", fountain.fountainItems.Select(i => i == "" ? "_" : i)), output);
        }
        if (Engine.quit)
        {
            output.Add("quit");
        }
        return output;
    }

    private void Show(Component component, string value, List<string> output)
    {
        // A component seen for the first time counts as "", so an empty label stays silent while a
        // label reading "0" is reported.
        if (seen.GetValueOrDefault(component, "") != value)
        {
            output.Add(component.gameObject.name + ": " + value);
        }
        seen[component] = value;
    }
}
