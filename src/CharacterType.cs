 
/// <summary>
/// Character categories: five colors, then creature kinds, numbered 0 to 10.
/// </summary>
public enum CharacterType
{
	WHITE    = 0, BLACK    = 1, RED      = 2, BLUE     = 3, GREEN    = 4,
	BEAST    = 5, ELEMENTAL= 6, FLYING   = 7, HUMANOID = 8, MONSTER  = 9,
	UNDEAD   = 10
}
