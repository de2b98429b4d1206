/*
 * Roulette scenarios check that a spin spends a ticket and that the stopper's trigger picks the
 * prize claimed on the rewards screen. With no ticket, a clock of about an hour starts, and its
 * end grants a ticket on the next start. Tickets can also come from an ad or from hard coins.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RouletteTests : GameTest
{
    [Fact]
    public void SpinSpendsATicketAndTheStopperPicksThePrizeThatTheRewardsScreenClaims()
    {
        StartAfterFirstLaunch(sc: 100, tickets: 2);
        Run("click btnRoulette", "wait 1");
        // The wheel's prize texts are read from its TextMesh children; Prize_0 goes from 100 to
        // 200 after the win.
        Assert.Equal("100", Get<TextMesh>("Prize_0").text);
        Assert.Equal("Try again", Get<TextMesh>("Prize_1").text);

        Run("click btnSpin");
        Assert.Equal(-1, Data.addedTickets);
        Assert.False(Get<UnityEngine.UI.Button>("btnSpin").interactable);
        // Trigger messages are sent by hand to move the stopper: exactly one light is lit and the
        // tick sound plays.
        Run("wait 0.3", "send RouletteSounds OnTriggerEnter Tope_1");
        Assert.Single(Enumerable.Range(0, 8).Where(i => Active("OnLight_" + i)));
        Assert.True(Get<AudioSource>("RouletteSounds").isPlaying);
        Run("send PrizeLeft OnTriggerEnter Tope_4", "wait 3");

        Assert.True(Active("RouletteRewards"));
        Assert.Equal("500", Label("coinsAmountLabel"));
        Assert.Equal("200", Get<TextMesh>("Prize_0").text);
        Run("click btnClaim", "wait 3");

        // The balance is 100 + 500 prize = 600, and tickets are 2 − 1 spent = 1.
        Assert.Equal(600, Data.playerSC);
        Assert.Equal(1, Data.playerTickets);
        Assert.True(Active("Roulette"));
        Assert.True(Get<UnityEngine.UI.Button>("btnSpin").interactable);
    }

    [Fact]
    public void WithNoTicketTheClockStartsAndItsEndGivesOneTicket()
    {
        StartAfterFirstLaunch(hc: 0, tickets: 0);
        Run("click btnRoulette", "wait 1.5");

        Assert.True(Active("TicketsOptions"));
        Assert.True(Active("RoulettePurchasesLocker"));
        Assert.True(FilesOperations.ReadTicketsClockRunning());
        Assert.True(NotificationsManager.scheduled.ContainsKey("RouletteTicket"));
        Assert.StartsWith("59:", Label("nextFreeTicketInfo"));

        // Setting the clock end one second in the past makes the next start find the wait over.
        SerializationManager.SaveFile("TicketsClockEnd", DateTime.UtcNow.AddSeconds(-1).Ticks);
        EngineHost.Reset();
        SentencesReader.instance = null;
        Program.Start(saveFolder);
        Run("wait 0.5");

        Assert.Equal(1, Data.addedTickets + Data.playerTickets);
        Assert.False(FilesOperations.ReadTicketsClockRunning());
        Assert.False(NotificationsManager.scheduled.ContainsKey("RouletteTicket"));
    }

    [Fact]
    public void TicketsComeForAnAdOrForHardCoins()
    {
        StartAfterFirstLaunch(hc: 60, tickets: 0);
        Run("click btnRoulette", "wait 1.5", "click btnFreeTicket", "wait 3");
        Assert.Equal(1, Data.playerTickets);

        Run("click btnPurchaseTickets", "wait 3");
        // Three tickets cost 25 HC: 60 − 25 = 35 HC and 1 + 3 = 4 tickets.
        Assert.Equal(35, Data.playerHC);
        Assert.Equal(4, Data.playerTickets);

        Preferences p = Data;
        p.playerTickets = 0;
        FilesOperations.SavePlayerDataNoEvent(p);
        // Two quick Buy clicks yield one purchase: 25 HC (35 → 10) and 3 tickets.
        Run("click btnRoulette", "wait 1.5", "click btnBuy", "click btnBuy", "wait 3");
        Assert.Equal(10, Data.playerHC);
        Assert.Equal(3, Data.playerTickets);
    }
}
