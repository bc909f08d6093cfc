/*
 * Records one split from an origin cell into a destination cell. It is marked as a square or a
 * lock division and holds the number that DivideSquare or DivideLock returned.
 */
using System;

public class Division : GameOcurrence {

	public enum TargetType {
		SquareDivision,
		LockDivision
	}

	public readonly GridCell OriginCell;
	public readonly GridCell DestinationCell;
	public readonly TargetType Target;
	public readonly int numberAfterDivision;

	public Division (GridCell divisionOriginCell, GridCell divisionTargetCell, TargetType type, int numberAfterDivision) : base(GameOcurrence.Type.Division) {
		this.OriginCell = divisionOriginCell;
		this.DestinationCell = divisionTargetCell;
		this.Target = type;
		this.numberAfterDivision = numberAfterDivision;
	}
}
