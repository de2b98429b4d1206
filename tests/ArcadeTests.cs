/*
 * xUnit scenarios drive the arcade flow through scripted Run commands and check the saved
 * Preferences (Data), labels and reported scores. A test pays the entry in soft coins or by ad,
 * plays a five-goal match, then uses the rewards screen that folds pending amounts into the
 * balances. Each test seeds its balances through StartAfterFirstLaunch, so the asserted numbers
 * follow from those seeds.
 */
using System.Linq;
using Xunit;

public class ArcadeTests : GameTest
{
    [Fact]
    public void ArcadeWinPaysThePrizeAndTrophiesAndTheRewardsScreenClaimsThem()
    {
        StartAfterFirstLaunch(sc: 1500);
        GameGlobals.goalsLimit = 7; // as a tournament at table 3 leaves it
        // A second mode tapped during the fade: one category list shows, the last one's.
        Run("click btnTournMode", "wait 0.1", "click btnArcadeMode", "wait 2");
        Assert.False(Active("CategoriesTournament"));
        Run("click btnArcade_1_3");

        Assert.True(Active("GameEntryPanel"));
        Assert.Equal("Park League", Label("gameEntryTitle"));
        Assert.Equal("+2,000", Label("gamePrize"));
        Assert.Equal("Play for 1,000 SC", Label("btnPurchaseEntryInfo"));
        // Entry costs 1,000 SC up front, so the 1,500 seeded leaves the 500 checked once the match
        // scene loads.
        Run("click btnPurchaseEntry", "wait 3");

        Assert.Equal("KungFutbol", Scene);
        Assert.Equal("5 Goals", Label("targetLabel"));
        Assert.Equal(500, Data.playerSC);
        // Five goals end the match even though goalsLimit is 7, as the "5 Goals" on targetLabel
        // shows.
        Goals("GoalZonePlayer2", 5);

        Assert.Equal("MainMenu", Scene);
        Assert.Equal(new[] { "KeepGoing" }, GameServicesManager.instance.achievements);
        Assert.Equal(5, GameServicesManager.instance.scores["Goaler"]);
        Assert.Equal("2,000", Label("coinsAmountLabel"));
        Run("click btnClaim", "wait 4");

        // The 500 left after entry plus the 2,000 prize claimed gives 2,500.
        Assert.Equal(2500, Data.playerSC);
        Assert.Equal(3, Data.playerTrophies);
        Assert.True(Active("GameModes"));
    }

    [Fact]
    public void AdEntryTakesNoBetAndALossTakesTrophies()
    {
        StartAfterFirstLaunch(sc: 50, trophies: 10);
        Run("click btnArcadeMode", "wait 1", "click btnArcade_0_1");
        // With only 50 SC the paid entry button is disabled, which leaves the ad entry.
        Assert.False(Get<UnityEngine.UI.Button>("btnPurchaseEntry").interactable);
        Run("click btnFreeEntry", "wait 3");

        Assert.Equal("KungFutbol", Scene);
        // An ad entry takes no bet, so balance plus pending stays at the seeded 50.
        Assert.Equal(50, Data.playerSC + Data.addedSC);
        Goals("GoalZonePlayer1", 5);

        Assert.Equal(-2, Data.addedTrophies);
        Assert.Equal(0, Data.addedSC);
        Assert.Empty(GameServicesManager.instance.achievements);
        Assert.Equal("You lost", Label("lastMatchResult"));
        Run("wait 4");
        Assert.Equal(8, Data.playerTrophies);
        // The rewards screen closes once: a screen opened afterwards stays shown.
        Run("click btnShop", "wait 6");
        Assert.True(Active("Shop"));
    }

    [Fact]
    public void PlayerWhoOutgrewTheCategoryWinsCoinsButNoTrophies()
    {
        StartAfterFirstLaunch(sc: 100, trophies: 100);
        Enter("Arcade", 0, 1);
        Goals("GoalZonePlayer2", 5);

        Assert.Equal(200, Data.addedSC);
        Assert.Equal(0, Data.addedTrophies);
    }
}
