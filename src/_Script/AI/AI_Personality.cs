/// <summary>
/// Lists one personality, NORMAL, the default any field of this type holds.
/// </summary>
public enum AI_Personality {
	NORMAL
}
