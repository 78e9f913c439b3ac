 
/// <summary>
/// Kinds of map room; RoomModel falls back to WALL.
/// </summary>
public enum RoomType
{
	EVENT    =  0,
	ITEM     =  1,
	MONSTER  =  2,
	WALL     =  3,
}
