/// <summary>
/// Pairs a Square with a GridCell, both fixed by the constructor.
/// </summary>
public class Wakeup {
    public readonly Square square;
    public readonly GridCell cell;

    public Wakeup( Square square, GridCell cell ) {
        this.square = square;
        this.cell = cell;
    }
}
