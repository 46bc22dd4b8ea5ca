/*
 * Start fills randomNumbers with distinct values from 1 to 6 in random order, so chests that read
 * different indices get different numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestRandomizer : MonoBehaviour
{
    public int[] randomNumbers = new int [6];
    public List<int> randomList = new List<int>();


    /// <summary>
    /// Each draw is retried until it finds a value not yet in randomList. Later draws retry more
    /// often: the sixth succeeds with a chance of one in six per try.
    /// </summary>
    private int NewNumber() {

        int randomValue = 0;

        do {
            // Random.Range with ints leaves max out, so this draws 1 to 6.
            randomValue = Random.Range(1, 7);
        } while (randomList.Contains(randomValue));
        
        randomList.Add(randomValue);
        
        return randomValue;

    }
    
    void Start()
    {
        for (int i = 0; i < randomNumbers.Length; i++) {
            randomNumbers[i] = NewNumber();
        }
        
    }

    public int GetNumber(int i) {
        return randomNumbers[i];
    }
}
