/*
 * Holds what one board cell contains and the indexes of its path blockers in the owning Grid's
 * list.
 */
using System;

///Represents a cell in a grid. Contains information about what's in the cell
/// and indexes of connected path blockers.

[Serializable]
public class GridCell
{
    public GridCellPosition position;
    public bool isHole;
    public Square square;
    public Objective objective;
    public ConditionLock conditionLock;

    public SickPool sickPool;
    public SleepingPillow sleepingPillow;

    /// <summary>
    /// -1 means no blocker on that side; other values are only meaningful against the owning grid's
    /// blocker list.
    /// </summary>
    public int leftPathBlockerIndex = -1;
    public int rightPathBlockerIndex = -1;
    public int upPathBlockerIndex = -1;
    public int downPathBlockerIndex = -1;

    /// <summary>
    /// Square, objective and lock are rebuilt through their copy constructors, while position, sick
    /// pool and pillow are shared with the source cell.
    /// </summary>
    public GridCell(GridCell otherCell)
    {
        this.position = otherCell.position;
        this.isHole = otherCell.isHole;

        if (otherCell.square != null)
            this.square = new Square(otherCell.square);
        if (otherCell.objective != null)
            this.objective = new Objective(otherCell.objective);

        this.leftPathBlockerIndex = otherCell.leftPathBlockerIndex;
        this.rightPathBlockerIndex = otherCell.rightPathBlockerIndex;
        this.upPathBlockerIndex = otherCell.upPathBlockerIndex;
        this.downPathBlockerIndex = otherCell.downPathBlockerIndex;

        if (otherCell.conditionLock != null)
            this.conditionLock = new ConditionLock(otherCell.conditionLock);

        this.sickPool = otherCell.sickPool;
        this.sleepingPillow = otherCell.sleepingPillow;
    }

    public GridCell (bool isHole, GridCellPosition position)
    {
		this.isHole = isHole;
		this.position = position;
	}
}
