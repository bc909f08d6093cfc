/// <summary>
/// Records a square that fell asleep on a cell during post-turn effects.
/// </summary>
public class FellAsleep {

	public readonly Square square;
	public readonly GridCell cell;

	public FellAsleep (Square square, GridCell cell) {
		this.square = square;
		this.cell = cell;
	}
}
