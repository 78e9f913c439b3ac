 
/// <summary>
/// Outcome of a battle; NONE is 0 and so the default value.
/// </summary>
public enum BattleResult
{
	NONE      = 0,
	WIN       = 1,
	LOSE      = 2,
	TURN_OUT  = 3
}
