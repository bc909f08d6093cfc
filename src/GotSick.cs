/// <summary>
/// Records a square that caught sickness from the cell it ended the turn on.
/// </summary>
public class GotSick {
	public readonly Square square;
	public readonly GridCell cell;

	public GotSick (Square square, GridCell cell) {
		this.square = square;
		this.cell = cell;
	}
}
