/// <summary>
/// Values kept across scene loads for the current session.
/// </summary>
public static class GameGlobals
{
    public static GameMode gm = GameMode.None;

    public static int goalsLimit = 5;

    public static bool matchEnded;

    public static bool firstTime;
}
