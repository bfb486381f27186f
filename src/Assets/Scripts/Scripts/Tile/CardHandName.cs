/// <summary>
/// Names the hand combinations; four letters is the only one.
/// </summary>
public enum CardHandName
{
    FOUR_LETTERS
}
