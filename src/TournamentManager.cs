/*
 * Runs the tournament bracket from saved state. A new tournament is marked started and its
 * characters are created, while a resumed one reloads characters and replays each decided round.
 * Each round either reuses stored winners or draws new ones, saves them, and raises the
 * winners-selected event that drives the bracket animation. The play button then loads the match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class TournamentManager : MonoBehaviour
{
    #region UI_BUTTONS
    [Header("UI Elements")]
    public Button btnPlay;
    #endregion
    TournamentSetup ts;
    List<Dictionary<string, int>> charsSprites;

    Dictionary<int, List<int>> tournSetup = new Dictionary<int, List<int>>();
    List<int> charsWinners = new List<int>();

    private void OnEnable()
    {
        btnPlay.onClick.AddListener(Play);
    }

    private void Start()
    {
        Init();
    }

    private void OnDisable()
    {
        btnPlay.onClick.RemoveListener(Play);
    }

    void Init()
    {
        ts = FilesOperations.ReadTournamentSetup(); // Reading tournament config file

        if ((!ts.isStarted)&&(!ts.isEnded))
        {
            ts.rivalIndex = 6;
            ts.isStarted = true;
            EventsKF.CallCreateChars();
            FilesOperations.SaveTournamentSetup(ts); // We save a tournament config file
        }
        else
        {
            // Characters are recreated when the saved sprite list does not hold all eight.
            if (FilesOperations.ReadCharactersSprites().Count != 8)
            {
                EventsKF.CallCreateChars();
            }
            if (!ts.isEnded)
            {
                EventsKF.CallReadChars();
                StartCoroutine(ReadRounds());
            }
        }
    }

    IEnumerator ReadRounds()
    {
        int round = 1;
        // One round runs per frame, so each winners event and its animation start on a separate
        // frame.
        while(round<= ts.round)
        {
            ReadSetup(round);
            round++;
            yield return new WaitForEndOfFrame();
        }
    }

    void ReadSetup(int tsRound)
    {
        int r = 0;
        int charsIdxCount = 0;

        charsSprites = new List<Dictionary<string, int>>();
        charsWinners = new List<int>();

        if (tsRound == 1)
        {
            charsIdxCount = 6;
        }
        else if (tsRound == 2)
        {
            charsIdxCount = 2;
        }

        EventsKF.CallReadChars();
        // A round already passed keeps its saved winners instead of a new draw.
        if (ts.round > tsRound)
        {
            charsWinners = new List<int>(ts.charsWinners);
        }
        else
        {
            for (int i = 0; i < charsIdxCount; i += 2)
            {
                r = Random.Range(0, 100);
                // With integer arguments Random.Range returns 0 to 99, so each side of a pair wins
                // half the time: r of 30 picks i + 1, r of 70 picks i.
                int winner = r > 49 ? i : i + 1;
                // In round 2, the drawn position 0 or 1 is mapped through the round-1 winners list
                // to a character index.
                if (tsRound == 2) winner = ts.charsWinners[winner];

                charsSprites.Add(FilesOperations.ReadCharacterSprites(winner));

                charsWinners.Add(winner);
            }
            // The rival becomes the last drawn winner.
            ts.rivalIndex = charsWinners[charsWinners.Count - 1];

            charsSprites.Add(FilesOperations.ReadCharacterSprites(7)); // El último

            charsWinners.Add(7);

            if (tsRound == 1) ts.charsWinners = new List<int>(charsWinners);

            FilesOperations.SaveTournamentSetup(ts);
        }
        
        EventsKF.CallTournamentWinnersSelected(charsWinners, tsRound);
    }

    void Play()
    {
        EventsKF.CallShowLoading();
        // A subLevel of 3 gives a limit of 7 goals.
        GameGlobals.goalsLimit = 5 + (ts.subLevel - 1);
        SceneManager.LoadScene("KungFutbol");
    }
}
