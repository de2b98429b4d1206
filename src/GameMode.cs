/// <summary>
/// Each mode's name is also the Resources folder of its categories; Arcade is 0.
/// </summary>
public enum GameMode
{
    Arcade = 0,
    Tournament = 1,
    None
}
