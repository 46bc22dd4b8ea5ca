/*
 * Each frame, when any Pickup exists, scans all of them and stores the one nearest this object's
 * CircleCollider2D in closestItem, then draws a debug line to it.
 */
using UnityEngine;


public class DistanceComparer : MonoBehaviour
{   
    public Pickup closestItem;
    private CircleCollider2D circleCol;
    
    // Start is called before the first frame update
    void Start()
    {
        circleCol = GetComponent<CircleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        circleCol = GetComponent<CircleCollider2D>();
        if (FindObjectsOfType<Pickup> ().Length != 0) {
            FindClosestItem();
        }
    }

    public void FindClosestItem () {
        float distanceToClosestItem = Mathf.Infinity;
        
        foreach (Pickup currentItem in FindObjectsOfType<Pickup>()) {
            // Squared distance keeps the same ordering without a square root: items at 3 and 4
            // units compare as 9 and 16.
            float dist = (currentItem.transform.position - circleCol.transform.position).sqrMagnitude;
            if (dist < distanceToClosestItem) {
                distanceToClosestItem = dist;
                closestItem = currentItem;
            }
        }
        Debug.DrawLine(circleCol.transform.position, closestItem.transform.position);
    }
}
