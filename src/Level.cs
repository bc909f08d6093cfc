/// <summary>
/// Bundles one level's grid, solution and metadata; HasSolution only checks whether a solution was
/// given.
/// </summary>
public class Level
{
    public readonly Grid grid;
    public readonly LevelSolution solution;
    public readonly LevelMetadata metadata;

    public Level(Grid grid, LevelSolution solution, LevelMetadata metadata)
    {
        this.grid = grid;
        this.solution = solution;
        this.metadata = metadata;
    }

    public bool HasSolution()
    {
        return solution != null;
    }
}
