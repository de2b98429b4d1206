/*
 * Remembers the name of the last collider that entered this trigger during a spin. When the spin
 * ends, it hands that name to RouletteManager as the left or right stopper, chosen by isLeft.
 */
using UnityEngine;

public class RoulettePrizes : MonoBehaviour
{
    public bool isLeft;

    RouletteManager rouletteManager;
    string lastStopper = string.Empty;

    private void Awake()
    {
        rouletteManager = FindObjectOfType<RouletteManager>();
    }

    private void OnEnable()
    {
        EventsKF.OnRouletteStarts += BeginOfTry;
        EventsKF.OnRouletteEnds += EndOfTry;
    }

    private void OnDisable()
    {
        EventsKF.OnRouletteStarts -= BeginOfTry;
        EventsKF.OnRouletteEnds -= EndOfTry;
    }

    private void OnTriggerEnter(Collider col)
    {
        lastStopper = col.gameObject.name;
    }

    #region TRY_ACTIONS

    void BeginOfTry()
    {
        // Clearing it means a spin that crosses no stopper reports an empty name.
        lastStopper = string.Empty;
    }

    void EndOfTry()
    {
        if (isLeft)
            rouletteManager.lastStopperNameLeft = lastStopper;
        else
            rouletteManager.lastStopperNameRight = lastStopper;
    }

    #endregion
}
