/// <summary>
/// Holds a Condition together with a mutable cleared flag; the copy constructor shares the same
/// Condition object but copies the flag into its own field.
/// </summary>
public class ConditionLock
{
  public readonly Condition condition;
  public bool cleared;

  public ConditionLock (ConditionLock otherLock)
  {
    this.condition = otherLock.condition;
    this.cleared = otherLock.cleared;
  }

  public ConditionLock (Condition condition)
  {
    this.condition = condition;
  }
}
