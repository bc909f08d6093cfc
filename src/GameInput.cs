/// <summary>
/// Models a player input as one of five fixed shared instances, one per Type; the private
/// constructor keeps callers from creating any others.
/// </summary>
public class GameInput
{
    public enum Type
    {
        SwipeUp,
        SwipeDown,
        SwipeLeft,
        SwipeRight,
        ToggleSplit
    }

    public readonly Type type;

    private GameInput(Type type)
    {
        this.type = type;
    }

    public static readonly GameInput SwipeUp = new GameInput(Type.SwipeUp);
    public static readonly GameInput SwipeDown = new GameInput(Type.SwipeDown);
    public static readonly GameInput SwipeLeft = new GameInput(Type.SwipeLeft);
    public static readonly GameInput SwipeRight = new GameInput(Type.SwipeRight);
    public static readonly GameInput ToggleSplit = new GameInput(Type.ToggleSplit);

    public bool IsMovement()
    {
        // Only ToggleSplit returns false; any Type added later counts as non-movement until it is
        // listed here.
        return type == Type.SwipeDown || type == Type.SwipeLeft || type == Type.SwipeUp || type == Type.SwipeRight;
    }
}
