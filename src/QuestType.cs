 
/// <summary>
/// Quest categories; NORMAL is 0 and so the default value.
/// </summary>
public enum QuestType
{
	NORMAL  = 0,
	SPECIAL = 1,
	WEEKLY  = 2,
	DATE    = 3
}
