using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TournamentSetup
{
    public int category;	// 0: Pequeñas Ligas, 1:Ligas Medianas,2:Ligas Mayores
    public int subLevel;	// 0: Aspirante, 1:Estrella, 2:X-Factor

    public int bet;
    public int round;
    public int scReward;
    public int trophiesOnWin;
    public int trophiesOnLose;

    /// <summary>
    /// Winner character indexes. The rival index, start flag and end flag tell whether a tournament
    /// is in progress.
    /// </summary>
    public List<int> charsWinners = new List<int>();

    // Variables para verificar si comenzó el torneo
    public int rivalIndex;

    public bool isStarted;
    public bool isEnded;
}
