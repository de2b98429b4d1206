using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine state and EventsKF are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game from the example with a save folder of its own; a script's exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.Reset();
        SentencesReader.instance = null;
        TutorialManager.instance = null;
        GameGlobals.gm = GameMode.None;
        GameGlobals.goalsLimit = 5;
        GameGlobals.matchEnded = false;
        GameGlobals.firstTime = false;
        GameServicesManager.instance = new GameServicesManager();
        InAppPurchaseManager.instance = new InAppPurchaseManager();
        NotificationsManager.scheduled.Clear();
        Application.persistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        string errors = string.Join("\n", EngineHost.errors);
        EngineHost.Reset();
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
        Assert.True(errors.Length == 0, errors);
    }

    /// <summary>Starts the program as after the first launch, with the given balances.</summary>
    protected void StartAfterFirstLaunch(int sc = 100, int hc = 0, int trophies = 0, int tickets = 1)
    {
        SerializationManager.SaveFile("FirstTime", false);
        SerializationManager.SaveFile("TutorialStep", 2);
        Preferences p = new Preferences();
        p.playerSC = sc;
        p.playerHC = hc;
        p.playerTrophies = trophies;
        p.playerTickets = tickets;
        FilesOperations.SavePlayerDataNoEvent(p);
        Program.Start(saveFolder);
        Run("wait 0.5");
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    protected static GameObject Find(string name)
    {
        return Program.Find(name);
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static string Label(string name)
    {
        return Get<UnityEngine.UI.Text>(name).text;
    }

    protected static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    protected static Preferences Data
    {
        get { return FilesOperations.ReadPlayerData(); }
    }

    /// <summary>Opens an arcade or tournament match from the menu: mode, category and table, then entry.</summary>
    protected static void Enter(string mode, int category, int table, string entry = "btnPurchaseEntry")
    {
        Run("click btn" + (mode == "Arcade" ? "ArcadeMode" : "TournMode"), "wait 1",
            "click btn" + mode + "_" + category + "_" + table, "click " + entry, "wait 3");
    }

    /// <summary>Kick-off, then goals in the given goal zone, each followed by the restart.</summary>
    protected static void Goals(string zone, int count)
    {
        Run("wait 3.1");
        for (int i = 0; i < count; i++) Run("send " + zone + " OnTriggerEnter2D Ball", "wait 3.2");
    }

    protected static bool Active(string name)
    {
        return EngineHost.objects.Any(g => g.name == name && g.activeInHierarchy);
    }
}
