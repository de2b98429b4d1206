/// <summary>
/// Character part choices: four single parts, and Full as a fifth value.
/// </summary>
public enum CharacterParts
{
    Head,
    Body,
    Arms,
    Legs,
    Full
}
