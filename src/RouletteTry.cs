/*
 * Defines roulette tries as editor assets and serves them to the game. RouletteTriesManager loads
 * every RouletteTry under Resources/RouletteTries on first access and then reuses that list. Each
 * tryConfig entry is a Vector3 whose x is used as the reward, y as the probability threshold and z
 * as the force.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[CreateAssetMenu(fileName = "RouletteTry_", menuName = "Custom Scriptables/Roulette Try", order = 4)]
public class RouletteTry : ScriptableObject
{
    public int tryIndex;
    [Header("| Lista de premios (SC) | Probabilidad | Fuerza |")]
    public List<Vector3> tryConfig = new List<Vector3>();

    [Header("Fuerza por defecto")]
    public float defaultForce = 1.1f;
}

public static class RouletteTriesManager
{
	private static List<RouletteTry> rouletteTriesR;

	public static List<RouletteTry> rouletteTries
	{
		get
		{
			if (rouletteTriesR == null) 
			{
				rouletteTriesR = Resources.LoadAll<RouletteTry>("RouletteTries/").ToList();
			}

			return rouletteTriesR;
		}
		set
		{
			
		}
	}

	public static RouletteTry GetTryByIndex(int tryIndex)
	{
		// An out-of-range index falls back to the first try; for example, index 5 with three tries
		// loaded returns try 0. With no tries loaded, the lookup still throws.
		if (tryIndex < 0 || tryIndex >= rouletteTries.Count)
		{
			tryIndex = 0;	
		}

		return rouletteTries[tryIndex];
	}

	public static int GetRewardByIndexes(int tryIndex, int rewardIndex)
	{
		// Indexes by list position, not by the tryIndex field, and floors x, so a reward of 12.9
		// becomes 12.
		return Mathf.FloorToInt(rouletteTries[tryIndex].tryConfig [rewardIndex].x);
	}

    /// <summary>
    /// Regresa un Vector3 con Reward, Prob y Force
    /// </summary>
    /// <returns></returns>
    public static Vector3 NextTryConfig()
    {
        float rndV = 0f;
        float vThres = 100f;
        float tempMin = 0f;
        float tempAverage = 0f;
        int avgTryProb = 0;
        Vector3 tempConfig = Vector3.zero;

        // Averaging five uniform draws clusters the result near 50 instead of spreading it evenly.
        for (int i = 0; i < 5; i++)
        {
            rndV = Random.Range(0, 100f);
            tempAverage += rndV;
        }
        avgTryProb = Mathf.FloorToInt(tempAverage / 5f);

        // Only the first try is searched. The winner is the entry whose floored y sits below the
        // average by the smallest gap, and the earlier entry stays on a tie. For example, an
        // average of 47 with y values 10, 40 and 60 picks the y 40 entry (gap 7). If no y is below
        // the average, the zero vector is kept.
        for (int i = 0; i < rouletteTries[0].tryConfig.Count; i++)
        {
            if (avgTryProb > Mathf.FloorToInt(rouletteTries[0].tryConfig[i].y))
            {
                tempMin = avgTryProb - Mathf.FloorToInt(rouletteTries[0].tryConfig[i].y);
                if (tempMin < vThres)
                {
                    vThres = tempMin;
                    tempConfig = rouletteTries[0].tryConfig[i];
                }
            }
        }

        // A force that floors to 0, such as 0.5, is replaced by defaultForce, so a zero-vector
        // result still gets a force.
        if (Mathf.FloorToInt(tempConfig.z) == 0)
        {
            tempConfig.z = rouletteTries[0].defaultForce;
        }

        Debug.Log("AvgTryProb: " + avgTryProb + " Selected: " + tempConfig);

        return tempConfig;
    }
}
