/// <summary>
/// Names of the UI panels handled by the UIController
/// </summary>
public enum UIPanelName
{
    TITLE_SCREEN,
    GAMEPLAY,
    ASK_REVIVE,
    GAME_OVER,
    LEVEL_SUCCESS,
    LOTTERY,
    YOU_WIN,
    OFFER_CASH,
    IO_SESSION_END,
    /// <summary>
    /// In the arena this panel is a UIPanelKilledBy, built outside Arena.Panel.
    /// </summary>
    IO_DEAD
}
