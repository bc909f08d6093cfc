/// <summary>
/// Records a failed square move: neither a merge nor a move was possible, and it carries the reason
/// that CanSquareMoveTo left.
/// </summary>
public class FailedSquareMovement {
	public readonly GridCell OriginCell;
	public readonly GridCell DestinationCell;
	public readonly MoveNotPossibleReason Reason;

	public FailedSquareMovement (GridCell OriginCell, GridCell DestinationCell, MoveNotPossibleReason Reason) {
		this.OriginCell = OriginCell;
		this.DestinationCell = DestinationCell;
		this.Reason = Reason;
	}
}
