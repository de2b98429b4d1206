using UnityEngine;

/// <summary>
/// Rolls once on each enable and turns on at most one weather object.
/// </summary>
public class WeatherFXManager : MonoBehaviour
{

    /*
     * Manejador de efectos sobre la cancha. Según la probabilidad, activa al azar uno de los objetos de efectos.
     */
    public int fxProbability;

    public GameObject[] weatherObjects;

    int rndThreshold;
    void OnEnable()
    {
        // Reseeds Unity's global Random, which also affects every other caller.
        Random.InitState((int)System.DateTime.Now.Ticks);
        // Draws 0 to 99, so fxProbability works as a percentage. 0 never shows an effect and 100
        // always does.
        rndThreshold = Random.Range(0, 100);

        foreach (GameObject weatherObject in weatherObjects)
            weatherObject.SetActive(false);

        if (rndThreshold < fxProbability)
        {
            int gameObjectToShow = Random.Range(0, weatherObjects.Length);
            weatherObjects[gameObjectToShow].SetActive(true);
        }
    }
}
