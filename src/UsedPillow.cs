/// <summary>
/// Pairs a SleepingPillow with a GridCell; both readonly fields are set only by the constructor.
/// </summary>
public class UsedPillow {
    public readonly SleepingPillow pillow;
    public readonly GridCell cell;

    public UsedPillow( SleepingPillow pillow, GridCell cell ) {
        this.pillow = pillow;
        this.cell = cell;
    }
}
