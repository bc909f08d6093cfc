/// <summary>
/// Immutable rule that pairs a comparison kind (equals, greater than or less than) with an integer
/// operand.
/// </summary>
public class Condition
{
  public enum Type
  {
    Equals,
    GreaterThan,
    LessThan
  }

  public readonly int value;
  public readonly Type type;

  public Condition (Type type, int value)
  {
    this.type = type;
    this.value = value;
  }
}
