/*
 * These save-layer checks start on an empty save folder. They cover the defaults answered for keys
 * never written, the player-data saved event and its no-event variant, and character part prices
 * and ownership.
 */
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void ReadsOfKeysNeverSavedAnswerTheirDefaults()
    {
        // With no FirstTime saved, the one-argument read answers true, while an explicit default
        // wins.
        Assert.True(SerializationManager.ReadFileBool("FirstTime"));
        Assert.False(SerializationManager.ReadFileBool("FirstTime", false));
        Assert.Equal(-1, SerializationManager.ReadFileInt("TutorialStep", -1));
        Assert.Null(FilesOperations.ReadGameSetup());
        Assert.Null(FilesOperations.ReadPlayerSprites());
        Assert.Empty(FilesOperations.ReadCharactersSprites());
        Assert.False(FilesOperations.ReadTournamentSetup().isStarted);
        // A fresh player starts with 100 SC.
        Assert.Equal(100, FilesOperations.ReadPlayerData().playerSC);

        SerializationManager.SaveFile("FirstTime", false);
        SerializationManager.SaveFile("musicVolume", -12.5f);
        Assert.False(SerializationManager.ReadFileBool("FirstTime"));
        Assert.Equal(-12.5f, (float)SerializationManager.ReadFileObject("musicVolume", 0.0f));
    }

    [Fact]
    public void SavingPlayerDataRaisesTheSavedEventUnlessAskedNotTo()
    {
        int raised = 0;
        // The delegate counts OnPlayerDataSaved raises, and it is removed before asserting so
        // later tests are unaffected.
        EventsKF.NoParameters count = delegate { raised++; };
        EventsKF.OnPlayerDataSaved += count;
        Preferences p = new Preferences();
        p.addedSC = 7;
        FilesOperations.SavePlayerDataNoEvent(p);
        Assert.Equal(0, raised);
        FilesOperations.SavePlayerData(p);
        EventsKF.OnPlayerDataSaved -= count;

        Assert.Equal(1, raised);
        Assert.Equal(7, FilesOperations.ReadPlayerData().addedSC);
    }

    [Fact]
    public void PartPricesAreInHardCoinsAndTheFullCharacterOwnsEachPart()
    {
        Assert.Equal(20, FilesOperations.ReadCharacterPartPrice(2, CharacterParts.Head));
        Assert.Equal(40, FilesOperations.ReadCharacterPartPrice(2, CharacterParts.Body));
        // Character 2's prices are 20 HC for the head, 40 for the body and 100 for the full
        // character.
        Assert.Equal(100, FilesOperations.ReadCharacterPartPrice(2, CharacterParts.Full));

        FilesOperations.BuyCharacterPart(1, CharacterParts.Arms);
        Assert.True(FilesOperations.IsCharacterPartOwned(1, CharacterParts.Arms));
        Assert.False(FilesOperations.IsCharacterPartOwned(1, CharacterParts.Legs));
        // Ownership is per character and part: arms of character 1 leave legs of 1 and arms of 2
        // unowned.
        Assert.False(FilesOperations.IsCharacterPartOwned(2, CharacterParts.Arms));

        // Buying Full makes every part owned, checked here through Legs.
        FilesOperations.BuyCharacterPart(3, CharacterParts.Full);
        Assert.True(FilesOperations.IsCharacterPartOwned(3, CharacterParts.Legs));
        Assert.Equal("LegR", FilesOperations.GetSpriteMeshByName(3, "LegR").name);
    }
}
