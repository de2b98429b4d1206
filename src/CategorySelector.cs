using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One category of the current game mode with its tables (1 to 3). Choosing a table saves the game
/// setup, and for a tournament a new tournament setup or for an arcade match its limit of 5 goals,
/// then opens the entry panel.
/// </summary>
public class CategorySelector : MonoBehaviour
{
    public int category;
    public Button[] btnTables;

    private void OnEnable()
    {
        for (int i = 0; i < btnTables.Length; i++)
        {
            int table = i + 1;
            btnTables[i].onClick.AddListener(delegate { TableSelected(table); });
        }
    }

    private void OnDisable()
    {
        foreach (Button btn in btnTables)
        {
            btn.onClick.RemoveAllListeners();
        }
    }

    private void TableSelected(int table)
    {
        Categoria c = Resources.Load<Categoria>("Categories/" + GameGlobals.gm.ToString() + "/Categoria_" + category.ToString());

        // The bet doubles with each table for a bet factor of 2: 100, 200, 400.
        GameSetup gs = new GameSetup();
        gs.gameType = (int)GameGlobals.gm;
        gs.gameCategory = category;
        gs.gameSubLevel = table;
        gs.gameBet = c.catBaseLevelBet * (int)System.Math.Pow(c.catBetFactor, table - 1);
        gs.gameSCReward = gs.gameBet * c.catRewardFactor;
        gs.gameTrRequired = c.catTrophies;
        FilesOperations.SaveGameSetup(gs);

        if (GameGlobals.gm == GameMode.Tournament)
        {
            TournamentSetup ts = new TournamentSetup();
            ts.category = category;
            ts.subLevel = table;
            ts.bet = gs.gameBet;
            ts.scReward = gs.gameSCReward;
            ts.trophiesOnWin = gs.trophiesOnWin;
            ts.trophiesOnLose = gs.trophiesOnLose;
            FilesOperations.SaveTournamentSetup(ts);
        }
        else
        {
            GameGlobals.goalsLimit = 5;
        }

        EventsKF.CallGameSetupSelected();
    }
}
