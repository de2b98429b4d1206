/*
 * Serializable match setup read through FilesOperations. Trophies default to +3 for a win and -2
 * for a loss.
 */
using UnityEngine;

[System.Serializable]
public class GameSetup {

	public int gameType;
	public int gameBet;
	public int gameCategory;
	public int gameSubLevel; //0: Aspirante, 1:Estrella, 2:X-Factor  - Mesas
	public int gameSCReward;
    public int gameTrRequired;
	public int trophiesOnWin = 3;
	public int trophiesOnLose = -2;
}
