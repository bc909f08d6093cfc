/// <summary>
/// Base for game events tagged by Type; only subclasses can construct one.
/// </summary>
public class GameOcurrence
{
    public enum Type
    {
        Movement,
        Merge,
        Division
    }


    public readonly Type type;

    protected GameOcurrence(Type type)
    {
        this.type = type;
    }
}
