/// <summary>
/// Names the ways to play the tiles; replacing letters is the only mode.
/// </summary>
public enum GameplayMode
{
    REPLACE_LETTERS
}
