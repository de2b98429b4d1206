/// <summary>
/// SystemMessage shows the frame with only an exit button; the others show the frame with buttons.
/// </summary>
public enum LocalMessages
{
    SystemMessage,
    OnlyExit,
    WithButtons
}
