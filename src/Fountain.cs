/*
 * Holds three item tags, one per fountain slot, which Drop reads and overwrites.
 */
using UnityEngine;

public class Fountain : MonoBehaviour
{
    public string team;

    public string[] fountainItems = new string[3];
}
