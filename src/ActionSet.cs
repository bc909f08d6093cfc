/*
 * Groups the movement, merge and division actions as three read-only arrays, stored as given
 * without copying or checks.
 */
using System;
using Array = System.Array;

public class ActionSet
{
	public readonly SquareMovementAction[] Movements;
	public readonly SquareMergeAction[] Merges;
	public readonly Division[] Divisions;

	public ActionSet(SquareMovementAction[] movements, SquareMergeAction[] merges, Division[] divisions)
	{
		Movements = movements;
		Merges = merges;
		Divisions = divisions;
	}
}
