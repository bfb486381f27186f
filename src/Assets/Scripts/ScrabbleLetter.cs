/// <summary>
/// Holds one letter with its point value and special letter type.
/// </summary>
public class ScrabbleLetter
{

	public SpecialLetterType LetterType;
	public char Letter;
	public int Points;
	
}
