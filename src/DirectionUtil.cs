/*
 * Turns directions into grid steps and parses one-letter direction input. ToPosition gives a unit
 * offset with y growing southward, CanMove adds that offset and checks the result stays inside the
 * map, and the string helpers trim and lowercase the input first.
 */
using System;
using UnityEngine;

public class DirectionUtil
{
	public static Position ToPosition (Direction d)
	{
		switch (d)
		{
		case Direction.North:
			// North lowers y, so row 0 is the top edge.
			return new Position(0, -1);
		case Direction.South:
			return new Position(0, 1);
		case Direction.West:
			return new Position(-1, 0);
		case Direction.East:
			return new Position(1, 0);
		default:
			// Values with no case, such as North|East (5), throw here.
			throw new UnityException("Invalid Direction");
		}
	}

	/**
	 * 移動できるかどうか
	 * @param p 現在地
	 * @param s マップサイズ
	 * @param d 移動する方向
	 * @return true:移動可能 false:移動不可
	 */
	public static bool CanMove (Position p, Size s, Direction d)
	{
		Position target = Position.Sum(p, ToPosition(d));

		// Example: width 5, x 4, moving East gives x 5, which is rejected because valid x runs
		// from 0 to 4.
		if (target.x < 0 || s.width <= target.x) {
			return false;
		}
		if (target.y < 0 || s.height <= target.y) {
			return false;
		}
		return true;
	}

	public static bool IsDirection (string param)
	{
		param = param.Trim().ToLower();
		if (param == "n" || param == "s" || param == "w" || param == "e") {
			return true;
		}
		// ToDirection has no case for b or f, so they become North there.
		if (param == "b" || param == "f") {
			return true;
		}
		return false;
	}
		
	public static Direction ToDirection (string param)
	{		
		param = param.Trim().ToLower();
		if (param == "s") {
			return Direction.South;
		}
		if (param == "w") {
			return Direction.West;
		}
		if (param == "e") {
			return Direction.East;
		}
		// n, b, f and any unrecognized text all end here.
		return Direction.North;
	}
}
