/*
 * Holds the try counter and turns wheel results into prizes. Roulette asks it for the luck of the
 * next try. After a spin it reads the left stopper name recorded by RoulettePrizes, raises the
 * show-prize event and advances to the next try.
 */
using UnityEngine;

public class RouletteManager : MonoBehaviour
{
    [SerializeField]
    int internalTryCounter;
    int testPrize;

    public string lastStopperNameLeft = string.Empty;
    public string lastStopperNameRight = string.Empty;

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

    void SetRoulettePrizes()
    {
        EventsKF.CallRouletteSetPrizes(internalTryCounter);
    }

    void BeginOfTry()
    {
        Random.InitState((int)System.DateTime.Now.Ticks);
    }

    void EndOfTry()
    {
  
    }
    #region CALCULATING_AND_GIVING_PRIZES

    public float CalculateLuck()
    {
        float luck = 0;
        Vector3 setupTry = Vector3.zero;

        setupTry = RouletteTriesManager.NextTryConfig();
        luck = setupTry.z;
        // The x component is the prize this try is set up to give, and z is the spin strength.
        testPrize = Mathf.FloorToInt(setupTry.x);
        Debug.Log("Va a salir: " + testPrize.ToString("N0"));

        return luck;
    }

    public void CalculatePrize()
    {
        int i;
        // No stopper entered, or a name not ending in a digit, gives no prize.
        if (lastStopperNameLeft.Length == 0 || !int.TryParse(lastStopperNameLeft.Substring(lastStopperNameLeft.Length - 1, 1), out i))
            i = -1;

        if (i > -1)
        {
            // A left stopper name ending in "3" shows slot 3 of the current try.
            EventsKF.CallRouletteShowPrize(internalTryCounter, i);
        }
        Invoke("ResetRoulette", 0.1f);
    }

    void ResetRoulette()
    {
        internalTryCounter++;

        // With 5 tries the counter goes 4, 5, then wraps to 0.
        internalTryCounter = internalTryCounter >= RouletteTriesManager.rouletteTries.Count ? 0 : internalTryCounter;

        EventsKF.CallRouletteSetPrizes(internalTryCounter);
    }

    #endregion
}
