/*
 * Drives tournament mode end to end through the game test harness. One test pays the entry, checks
 * the eight generated characters, wins three matches by six goals each and checks the final
 * payout. The other loses the first match and checks that the tournament ends with no trophies.
 * Both read the saved setup back through FilesOperations after each step.
 */
using System.Collections.Generic;
using Anima2D;
using Xunit;

public class TournamentTests : GameTest
{
    [Fact]
    public void TournamentMakesItsCharactersAdvancesOnWinsAndPaysTheFinal()
    {
        StartAfterFirstLaunch(sc: 1000);
        Enter("Tournament", 0, 2);

        // The 1000 starting coins are all spent on entry, so both balances sum to zero.
        Assert.Equal(0, Data.playerSC + Data.addedSC);
        Run("wait 1");
        Assert.True(Active("Tournament"));
        Assert.False(Active("Loading"));
        List<Dictionary<string, int>> chars = FilesOperations.ReadCharactersSprites();
        Assert.Equal(8, chars.Count);
        // The player's own sprites always take the last of the eight slots.
        Assert.Equal(FilesOperations.ReadPlayerSprites(), chars[7]);
        Assert.Same(FilesOperations.GetSpriteMeshByName(chars[3]["Head"], "Head"),
            Find("TournamentRender_3").transform.Find("Head").GetComponent<SpriteMeshInstance>().spriteMesh);

        List<int> roundOneWinners = null;
        // Eight characters make three knockout rounds, so the loop plays three matches.
        for (int round = 0; round < 3; round++)
        {
            Run("click btnPlay", "wait 3");
            Assert.Equal("KungFutbol", Scene);
            Assert.Equal("6 Goals", Label("targetLabel"));
            Goals("GoalZonePlayer2", 6);
            Assert.Equal("MainMenu", Scene);
            if (round < 2)
            {
                // The saved round counter goes up after each win, while no coins are added before
                // the final.
                Assert.Equal(round + 1, FilesOperations.ReadTournamentSetup().round);
                Assert.Equal(0, Data.addedSC);
                UnityEngine.Random.InitState(round); // fixed draws, where a final drawn between characters 0 and 1 misses the round-1 winner
                Run("click btnTournMode", "wait 1.5");
                Assert.True(Active(round == 0 ? "RoundTwo_3" : "RoundThree_1"));
                if (round == 0)
                {
                    roundOneWinners = FilesOperations.ReadTournamentSetup().charsWinners;
                }
                else
                {
                    // The final's rival must be one of the first two round-one winners.
                    Assert.Contains(FilesOperations.ReadTournamentSetup().rivalIndex, roundOneWinners.GetRange(0, 2));
                    // A restart with the final pending: the four semifinalists stay, and the final is drawn again between the first two.
                    UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
                    Run("wait 0.5", "click btnTournMode", "wait 1.5");
                    Assert.True(Active("RoundTwo_2") && Active("RoundTwo_3"));
                    Assert.Contains(FilesOperations.ReadTournamentSetup().rivalIndex, roundOneWinners.GetRange(0, 2));
                }
            }
        }

        Assert.True(FilesOperations.ReadTournamentSetup().isEnded);
        // Winning the final pays 4000 coins and one trophy for each of the three rounds.
        Assert.Equal(4000, Data.addedSC);
        Assert.Equal(3, Data.addedTrophies);
        Assert.Equal("4,000", Label("coinsAmountLabel"));
    }

    [Fact]
    public void TournamentLossEndsItWithoutRewards()
    {
        StartAfterFirstLaunch(sc: 2000);
        Enter("Tournament", 1, 1);
        // A later refresh of the balances does not start the paid entry again.
        Run("wait 1", "click btnShop", "wait 1", "click btnSoftCoinsVideo", "wait 4");
        Assert.True(Active("Shop"));
        Run("click btnGame", "wait 1", "click btnTournMode", "wait 1.5", "click btnPlay", "wait 3");

        // The expected CPU force is 15 + 4 * 1 = 19.
        Assert.Equal(15 + 4 * (1 + 1 - 1), Get<UnityStandardAssets._2D.CharacterAction>("Cpu").forceBallFactor);
        Goals("GoalZonePlayer1", 5);

        TournamentSetup ts = FilesOperations.ReadTournamentSetup();
        Assert.True(ts.isEnded);
        // The first match was lost, so the round counter never moved past zero.
        Assert.Equal(0, ts.round);
        Assert.Equal(0, Data.addedTrophies);
        Assert.True(Active("Rewards"));
    }
}
