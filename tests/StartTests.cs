/*
 * Start-up scenarios cover a normal start that loads the sentences into the main menu, and scenes
 * opened without sentences that are sent to the logo scene. They also cover a first launch that
 * plays the tutorial match, whose claimed rewards end the tutorial.
 */
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartLoadsTheSentencesAndOpensTheMenu()
    {
        StartAfterFirstLaunch(sc: 250);

        Assert.Equal("MainMenu", Scene);
        Assert.Equal("Street League", SentencesReader.instance.Translation(21, -1));
        Assert.Equal("250", Label("SCAmount"));
        Assert.True(Active("GameModes"));
    }

    [Fact]
    public void MenuOrMatchOpenedWithoutTheSentencesGoesToTheLogoScene()
    {
        // This saves the state of a finished first launch, so only the missing sentences cause the
        // redirect.
        SerializationManager.SaveFile("FirstTime", false);
        SerializationManager.SaveFile("TutorialStep", 2);
        FilesOperations.SaveGameSetup(new GameSetup());
        foreach (string scene in new[] { "KungFutbol", "MainMenu" })
        {
            EngineHost.Reset();
            SentencesReader.instance = null;
            Scenes.Register();
            EngineHost.LoadScene(scene);
            EngineHost.Frame(1f / 60f);
            Assert.Equal("KrakenLogo", Scene);
            Assert.NotNull(SentencesReader.instance);
            // Until the logo scene has read them, the scripts that ask for a sentence fail, as in the engine.
            EngineHost.errors.Clear();
        }

        Run("wait 0.2");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void FirstLaunchPlaysTheTutorialMatchAndItsRewardsEndTheTutorial()
    {
        Program.Start(saveFolder);
        Run("wait 0.1");

        Assert.Equal("KungFutbol", Scene);
        Assert.Equal(GameMode.Arcade, (GameMode)FilesOperations.ReadGameSetup().gameType);
        // The tutorial match sets force to 15 + 4 × 9 and speed to 5 + 9.
        Assert.Equal(15 + 4 * 9, Get<CharacterAction>("Player").forceBallFactor);
        Assert.Equal(5 + 9, Get<PlatformerCharacter2D>("Player").m_MaxSpeed);

        Run("wait 4.5");
        Assert.True(Active("TutorialDialogue"));
        Assert.Equal("Welcome!", Label("dialogueTitle"));
        // The open dialogue holds the time scale near zero until it is closed.
        Assert.True(Time.timeScale < 0.001f);
        Run("click btnCloseDialogue", "wait 1.5");
        Assert.Equal(1f, Time.timeScale);

        Run("wait 3.1", "send GoalZonePlayer2 OnTriggerEnter2D Ball", "wait 0.3");
        Assert.Equal("Goal!", Label("dialogueTitle"));
        // Closed while the pause still ramps down: play resumes.
        Run("click btnCloseDialogue", "wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        Run("click btnPause", "wait 2.5", "click btnExit", "wait 2");

        Assert.Equal("MainMenu", Scene);
        // The tutorial leaves 1,100 SC and 10 HC pending; claiming them on top of the starting 100
        // SC gives 1,200.
        Assert.Equal(1100, Data.addedSC);
        Assert.Equal(10, Data.addedHC);
        Assert.Equal("1,100", Label("coinsAmountLabel"));
        Run("click btnClaim", "wait 4");

        Assert.Equal("1,200", Label("SCAmount"));
        Assert.Equal("10", Label("HCAmount"));
        // FirstTime reads false only after the rewards are claimed.
        Assert.False(SerializationManager.ReadFileBool("FirstTime"));
        Assert.True(Active("GameModes"));
    }
}
