/*
 * Counts a bowl once per pass: the first "Player"-tagged trigger entry increments
 * GamePlayScript.count, then disables this collider so later entries are ignored.
 */
using UnityEngine;

public class BowlMainScript : MonoBehaviour
{
    private Collider col;
    private int totalRings;

    // Use this for initialization
    void Start()
    {
        totalRings = transform.childCount;
        col = GetComponent<Collider>();


    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag.Equals("Player"))
        {
            GamePlayScript.count++;
            col.enabled = false;
        }
    }
}
