/// <summary>
/// Immutable record that pairs a ConditionLock with a GridCell.
/// </summary>
public class ConditionLockBroke
{
  public readonly ConditionLock conditionLock;
  public readonly GridCell gridCell;

  public ConditionLockBroke (ConditionLock conditionLock, GridCell gridCell)
  {
    this.conditionLock = conditionLock;
    this.gridCell = gridCell;
  }
}
