/// <summary>
/// The main game loop's states (GameManager)
/// </summary>
public enum GameState
{
    MAIN_MENU,
    IN_GAME,
    ASK_REVIVE,
    GAME_OVER,
    LEVEL_SUCCESS
}
