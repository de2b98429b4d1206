/*
 * Serializable player save data loaded and saved through FilesOperations. playerSC starts at 100,
 * playerTickets at 1, the three forces at 10 and the level counters at 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class Preferences
{
    public bool autoMove;

    public int playerSC = 100;
    /// <summary>
    /// BetaTest writes its Inspector amounts into the added fields and leaves the player totals as
    /// they were read.
    /// </summary>
    public int addedSC;

    public int playerHC;
    public int addedHC;

    public int playerTrophies;
    public int addedTrophies;

    public int playerTickets = 1;
    public int addedTickets;

    public float powerForce = 10f;
    public float speedForce = 10f;
    public float jumpForce = 10f;

    // variables de niveles
    public int currentForceLevel = 1; 
    public int currentSpeedLevel = 1; 
    public int currenJumpLevel = 1; 
}
