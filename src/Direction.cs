 
/// <summary>
/// Four compass directions, each given a distinct single-bit value: 1, 2, 4 or 8.
/// </summary>
public enum Direction
{
	North = 1, South = 2, East = 4, West = 8
}
