/*
 * Turns a ball entering this trigger into a goal event. A zone tagged GoalPlayer1 is goal 1
 * credited to side 2, and any other tag is goal 2 credited to side 1. The zone's first child
 * effect object is then switched on.
 */
using UnityEngine;
using Hellmade.Sound;

public class GoalZones : MonoBehaviour
{
    private BoxCollider2D goalCollider;

    private int goal;
    private int whoScores;

    private GameObject fxObject;

    private void Awake()
    {
        goalCollider = GetComponent<BoxCollider2D>();

        goal = tag == "GoalPlayer1" ? 1 : 2;

        whoScores = goal == 1 ? 2 : 1;

        fxObject = transform.GetChild(0).gameObject;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Ball")
        {
            EventsKF.CallGoalEvent(whoScores, goal);
            fxObject.SetActive(true);           
        }
    }
}
