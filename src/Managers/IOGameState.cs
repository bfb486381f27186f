/// <summary>
/// The arena session's states (IOGameManager)
/// </summary>
public enum IOGameState
{
    /// <summary>
    /// After input ends, Program reads this state as meaning no session was played.
    /// </summary>
    MAIN_MENU,
    IN_GAME,
    TIME_UP,
    HUMAN_DEAD
}
