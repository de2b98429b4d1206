using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads and saves the player data, the game and tournament setups, the sprites and the purchased
/// character parts through SerializationManager.
/// </summary>
public static class FilesOperations
{
    public static Preferences ReadPlayerData()
    {
        return SerializationManager.ReadFile("PlayerData", new Preferences());
    }

    /// <summary>
    /// Raises the saved event, so the pending amounts get counted in.
    /// </summary>
    public static void SavePlayerData(Preferences p)
    {
        SavePlayerDataNoEvent(p);
        EventsKF.CallPlayerDataSaved();
    }

    public static void SavePlayerDataNoEvent(Preferences p)
    {
        SerializationManager.SaveFile("PlayerData", p);
    }

    /// <summary>
    /// Null when no setup was saved.
    /// </summary>
    public static GameSetup ReadGameSetup()
    {
        return SerializationManager.ReadFile<GameSetup>("GameSetup", null);
    }

    public static void SaveGameSetup(GameSetup gs)
    {
        SerializationManager.SaveFile("GameSetup", gs);
    }

    public static TournamentSetup ReadTournamentSetup()
    {
        return SerializationManager.ReadFile("TournamentSetup", new TournamentSetup());
    }

    public static void SaveTournamentSetup(TournamentSetup ts)
    {
        SerializationManager.SaveFile("TournamentSetup", ts);
    }

    /// <summary>
    /// Part name to character index; null when none was saved.
    /// </summary>
    public static Dictionary<string, int> ReadPlayerSprites()
    {
        return SerializationManager.ReadFile<Dictionary<string, int>>("PlayerSprites", null);
    }

    public static void SavePlayerSprites(Dictionary<string, int> playerParts)
    {
        SerializationManager.SaveFile("PlayerSprites", playerParts);
    }

    /// <summary>
    /// The tournament characters' sprite maps; empty when none were saved.
    /// </summary>
    public static List<Dictionary<string, int>> ReadCharactersSprites()
    {
        return SerializationManager.ReadFile("CharactersSprites", new List<Dictionary<string, int>>());
    }

    public static Dictionary<string, int> ReadCharacterSprites(int charIndex)
    {
        return ReadCharactersSprites()[charIndex];
    }

    public static void SaveCharactersSprites(List<Dictionary<string, int>> charsSprites)
    {
        SerializationManager.SaveFile("CharactersSprites", charsSprites);
    }

    public static Anima2D.SpriteMesh GetSpriteMeshByName(int charIndex, string partName)
    {
        foreach (Anima2D.SpriteMesh sm in ReadCharacter(charIndex).charSprites)
        {
            if (sm.name == partName)
            {
                return sm;
            }
        }

        return null;
    }

    /// <summary>
    /// The price in hardcoins; Full is the whole character's price.
    /// </summary>
    public static int ReadCharacterPartPrice(int charIndex, CharacterParts cp)
    {
        CharacterKF c = ReadCharacter(charIndex);

        switch (cp)
        {
            case CharacterParts.Head:
                return c.headPrice[1];
            case CharacterParts.Body:
                return c.bodyPrice[1];
            case CharacterParts.Arms:
                return c.armsPrice[1];
            case CharacterParts.Legs:
                return c.legsPrice[1];
            default:
                return c.charPrice[1];
        }
    }

    /// <summary>
    /// Owning the full character owns each of its parts.
    /// </summary>
    public static bool IsCharacterPartOwned(int charIndex, CharacterParts cp)
    {
        List<string> owned = ReadOwnedParts();
        return owned.Contains(charIndex + "_" + cp) || owned.Contains(charIndex + "_" + CharacterParts.Full);
    }

    public static void BuyCharacterPart(int charIndex, CharacterParts cp)
    {
        List<string> owned = ReadOwnedParts();
        owned.Add(charIndex + "_" + cp);
        SerializationManager.SaveFile("OwnedParts", owned);
    }

    public static bool ReadTicketsClockRunning()
    {
        return SerializationManager.ReadFileBool("TicketsClockRunning", false);
    }

    public static void SaveTicketsClockRunning(bool isRunning)
    {
        SerializationManager.SaveFile("TicketsClockRunning", isRunning);
    }

    private static List<string> ReadOwnedParts()
    {
        return SerializationManager.ReadFile("OwnedParts", new List<string>());
    }

    private static CharacterKF ReadCharacter(int charIndex)
    {
        return Resources.Load<CharacterKF>("Characters/CharacterKF_" + charIndex.ToString());
    }
}
