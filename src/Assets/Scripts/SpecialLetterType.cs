/// <summary>
/// Has a single named value, NONE, which is also its default.
/// </summary>
public enum SpecialLetterType
{
	NONE
}
