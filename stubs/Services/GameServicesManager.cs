// Plain stand-in for the sign-in, achievements and leaderboards service: it keeps and logs what it was
// told and sends nothing anywhere.
using System.Collections.Generic;
using UnityEngine;

public class GameServicesManager
{
    public static GameServicesManager instance = new GameServicesManager();

    public readonly List<string> achievements = new List<string>();
    public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

    public void ReportAchievement(string name)
    {
        achievements.Add(name);
        Debug.Log("GameServices: achievement " + name);
    }

    public void SubmitScore(string board, long score)
    {
        scores[board] = score;
        Debug.Log("GameServices: score " + score + " on " + board);
    }
}
