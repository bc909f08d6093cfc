/*
 * Stores a width-by-height board of GridCells in a flat array laid out row by row from the
 * bottom-left corner, plus a list of path blockers that cells refer to by index. Callers look
 * cells up by coordinates or position, test an action with one of the Can... checks, then call the
 * matching action. MoveSquare, MergeSquares, DivideSquare and DivideLock do no checks of their
 * own. Lock and objective conditions all go through one comparison helper. Sickness, sleep and
 * pillow effects are separate steps the caller applies after a square lands in a cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///Represents a square grid of GridCells. Path blockers are referenced by their index.

[System.Serializable]
public class Grid
{
	/// <summary>
	/// Cell (x, y) is stored at x + y * width, so on a 10-wide grid (3, 2) sits at index 23.
	/// </summary>
	private GridCell[] cells;
	/// <summary>
	/// The default of 10 is overwritten by both constructors, the only places these readonly fields
	/// can be set.
	/// </summary>
	public readonly int width=10;
	public readonly int height=10;

    /// <summary>
    /// GridCell blocker index fields point into this list, with -1 meaning none; one entry may be
    /// referenced by two neighbouring cells.
    /// </summary>
    List<PathBlocker> pathBlockers = new List<PathBlocker>();

    /// <summary>
    /// Builds new cell and blocker objects through their copy constructors and keeps the blocker
    /// order, so the indexes held in the copied cells still match the new list.
    /// </summary>
    public Grid(Grid grid)
    {
        this.width = grid.width;
        this.height = grid.height;

        this.cells = new GridCell[grid.cells.Length];
        for (int i = 0; i < this.cells.Length; i++)
            this.cells[i] = new GridCell(grid.cells[i]);

        this.pathBlockers = new List<PathBlocker>(grid.pathBlockers.Count);
        for (int i = 0; i < grid.pathBlockers.Count; i++)
            this.pathBlockers.Add(new PathBlocker(grid.pathBlockers[i]));
    }

    /// <summary>
    /// Starts with empty, solid cells and no path blockers.
    /// </summary>
    public Grid(int width, int height)
    {
        this.width = width;
        this.height = height;
        this.cells = new GridCell[width * height];
        this.initializeCells();
    }

    /// <summary>
    /// Yields the bottom row left to right, then each row above; on a 2x2 grid the order is (0,0),
    /// (1,0), (0,1), (1,1).
    /// </summary>
    public IEnumerator CellBLTREnumerator()
    {
        int cellIndex = 0;
        while (cellIndex < this.width * this.height)
        {
            yield return this.cells[cellIndex];
            cellIndex++;
        }
    }

	/// <summary>
	/// Walks the same array backwards, from the top-right cell to the bottom-left one.
	/// </summary>
	public IEnumerator CellTRBLEnumerator()
	{
		int cellIndex = this.width * this.height - 1;
		while (cellIndex >= 0)
		{
			yield return this.cells[cellIndex];
			cellIndex--;
		}
	}
		
	/// <summary>
	/// No bounds check: on a 10-wide grid x = 10, y = 0 returns cell (0, 1), and an index past the
	/// array throws IndexOutOfRangeException.
	/// </summary>
	public GridCell CellAt(int x, int y)
	{
		return this.cells [this.cellsArrayIndex(x, y)];
	}

	public GridCell CellAt (GridCellPosition pos)
	{
		return this.CellAt (pos.x, pos.y);
	}

	// May return null
	public GridCellPosition GetAdjacentUpPosition (GridCellPosition pos)
	{
		// y grows upward, so the top row has no up neighbour; the stored position object of the
		// neighbour is returned.
		if (pos.y == this.height - 1)
			return null;

		return this.CellAt (pos.x, pos.y + 1).position;
	}

	// May return null
	public GridCellPosition GetAdjacentDownPosition (GridCellPosition pos)
	{
		if (pos.y == 0)
			return null;

		return this.CellAt (pos.x, pos.y - 1).position;
	}

	// May return null
	public GridCellPosition GetAdjacentLeftPosition (GridCellPosition pos)
	{
		if (pos.x == 0)
			return null;

		return this.CellAt (pos.x - 1, pos.y).position;
	}

	// May return null
	public GridCellPosition GetAdjacentRightPosition (GridCellPosition pos)
	{
		if (pos.x == this.width - 1)
			return null;

		return this.CellAt (pos.x + 1, pos.y).position;
	}

	// May return null
	public GridCell GetAdjacentUpCell (GridCell cell)
	{
		GridCellPosition position = this.GetAdjacentUpPosition (cell.position);
		if (position == null)
			return null;

		return this.CellAt (position);
	}

	// May return null
	public GridCell GetAdjacentRightCell (GridCell cell)
	{
		GridCellPosition position = this.GetAdjacentRightPosition (cell.position);
		if (position == null)
			return null;

		return this.CellAt (position);
	}

	// May return null
	public GridCell GetAdjacentLeftCell (GridCell cell)
	{
		GridCellPosition position = this.GetAdjacentLeftPosition (cell.position);
		if (position == null)
			return null;

		return this.CellAt (position);
	}

	// May return null
	public GridCell GetAdjacentDownCell (GridCell cell)
	{
		GridCellPosition position = this.GetAdjacentDownPosition (cell.position);
		if (position == null)
			return null;

		return this.CellAt (position);
	}

	/// <summary>
	/// An existing square is left in place, yet true is still returned; a new square starts awake
	/// and alive.
	/// </summary>
	public bool PlaceSquare (GridCellPosition pos, int number)
	{
		GridCell cell = this.CellAt (pos);
		if (cell.square == null)
            cell.square = new Square(number, false, false);
		return true;
	}

	/// <summary>
	/// As with PlaceSquare, an existing lock is kept and true is returned either way.
	/// </summary>
	public bool PlaceConditionLock (GridCellPosition pos, Condition condition)
	{
		GridCell cell = this.CellAt (pos);
		if (cell.conditionLock == null)
			cell.conditionLock = new ConditionLock (condition);
		return true;
	}

	/// <summary>
	/// Replaces the lock rather than editing it, keeping its condition type; a cell without a lock
	/// throws a NullReferenceException.
	/// </summary>
	public ConditionLock ChangeConditionLockValue (
		GridCell cell, int newConditionValue)
	{
		cell.conditionLock = new ConditionLock(
			new Condition (cell.conditionLock.condition.type, newConditionValue));
		return cell.conditionLock;
	}

	/// <summary>
	/// Same limit as CanSquaresMerge: 4 + 5 = 9 passes, 5 + 5 = 10 fails.
	/// </summary>
	public bool CanCombineSquares (Square square1, Square square2)
	{
		return (square1.number + square2.number < 10);
	}

	public bool CanSquareBreakLock (Square square, ConditionLock conditionLock)
	{
		return this.doesNumberMeetCondition (square.number, conditionLock.condition);
	}

	public bool CanSquareClearObjective (Square square, Objective objective)
	{
        return this.doesNumberMeetCondition(square.number, objective.condition);
	}

    /// <summary>
    /// With GreaterThan 4, the number 5 passes and 4 fails; an unrecognised condition type never
    /// passes.
    /// </summary>
    private bool doesNumberMeetCondition(int number, Condition condition)
    {
        switch (condition.type)
        {
            case Condition.Type.Equals:
                return number == condition.value;
            case Condition.Type.GreaterThan:
                return number > condition.value;
            case Condition.Type.LessThan:
                return number < condition.value;
            default:
                return false;
        }
    }

	public bool CanSquareBeDivided (Square square)
	{
		return (square.number % 2 == 0 && !square.sleeping && !square.dead);
	}

	/// <summary>
	/// Looks only at whether the condition value is even, not at the lock type or its cleared flag.
	/// </summary>
	public bool CanLockBeDivided (ConditionLock conditionLock)
	{
		return conditionLock.condition.value % 2 == 0;
	}

	/// <summary>
	/// The destination must be solid, free of squares and free of an uncleared lock, with no closed
	/// blocker in between.
	/// </summary>
	public bool CanLockBeDividedToCell (ConditionLock conditionLock,
	                                    GridCell originCell, GridCell destinationCell)
	{
		if (destinationCell.isHole == true)
			return false;

		if (destinationCell.square != null)
			return false;

        if (destinationCell.conditionLock != null && !destinationCell.conditionLock.cleared)
			return false;

		if (!this.IsPathBetweenCellsOpen (originCell, destinationCell))
			return false;
		return true;
	}

	/// <summary>
	/// Checks run in a fixed order and reason names the first that fails, so a sleeping square
	/// aimed at a hole reports Sleeping; reason is untouched on success. A lock the number
	/// satisfies does not stop the move, and clearing it is left to the caller.
	/// </summary>
	public bool CanSquareMoveTo (Square square, GridCell originCell,
	                             GridCell destinationCell, ref MoveNotPossibleReason reason)
	{
		if (square.sleeping) {
			reason = MoveNotPossibleReason.Sleeping;
			return false;
		}

		if (square.dead) {
			reason = MoveNotPossibleReason.Dead;
			return false;
		}
		if (destinationCell.isHole == true) {
			reason = MoveNotPossibleReason.IsHole;
			return false;
		}

		if (destinationCell.square != null) {
			reason = MoveNotPossibleReason.AnotherSquare;
			return false;
		}

		if (!this.IsPathBetweenCellsOpen (originCell, destinationCell)) {
			reason = MoveNotPossibleReason.PathBlocked;
			return false;
		}

		ConditionLock conditionLock = destinationCell.conditionLock;
        if (conditionLock != null && !conditionLock.cleared && !doesNumberMeetCondition(square.number, conditionLock.condition))
		{
			reason = MoveNotPossibleReason.UnlockableConditionLock;
			return false;
		}

		return true;
	}

	/// <summary>
	/// The destination square may be asleep, but the origin square may not; locks on the
	/// destination cell are not checked.
	/// </summary>
	public bool CanSquaresMerge (Square originSquare, GridCell originCell,
	                             GridCell destinationCell)
	{
		Square destinationSquare = destinationCell.square;
		if (destinationSquare == null)
			return false;
		if (destinationSquare.dead)
			return false;
		if (originSquare.dead)
			return false;
		if (originSquare.sleeping)
			return false;
		int newNumber = originSquare.number + destinationSquare.number;
		if (newNumber > 9)
			return false;
		if (!this.IsPathBetweenCellsOpen (originCell, destinationCell))
			return false;

		return true;
	}

	/// <summary>
	/// The lock test uses the number before halving, so a 6 is refused by an Equals 3 lock even
	/// though each half would be 3.
	/// </summary>
	public bool CanSquareDivide (Square square, GridCell originCell,
	                             GridCell destinationCell)
	{
        if (square.sleeping || square.dead)
            return false;

		if (destinationCell.isHole == true)
			return false;

		if (!this.CanSquareBeDivided (square))
			return false;

		if (destinationCell.square != null)
			return false;

		if (!this.IsPathBetweenCellsOpen (originCell, destinationCell))
			return false;

		ConditionLock conditionLock = destinationCell.conditionLock;
		//IF THIS IS NOT ALLOWED ITS POSSIBLE TO GET TO AN UNSOLVABLE STATE
        if (conditionLock != null && !conditionLock.cleared && !doesNumberMeetCondition(square.number, conditionLock.condition))
			return false;

		return true;
	}

	public bool IsSquareSleeping (Square square)
	{
		return square.sleeping;
	}

	public void WakeUpSquare (Square square)
	{
		square.sleeping = false;
	}

	public bool IsSquareSick (Square square)
	{
		return square.sick;
	}

	void CureSquareSickness (Square square)
	{
		square.sick = false;
	}

	/// <summary>
	/// The zero check runs even for a healthy square, so a square already at 0 is marked dead too;
	/// a sick 1 drops to 0, dies and loses its sickness.
	/// </summary>
	public bool ApplySicknessEffectToSquare (Square square)
	{
		if (this.IsSquareSick (square))
			square.number--;

		if (square.number == 0) {
			square.dead = true;
			square.sick = false;
		}

		return square.dead;
	}

	/// <summary>
	/// Returns true only when the square becomes sick on this call.
	/// </summary>
	public bool ApplySquareSicknessFromStandingInCell (Square square, GridCell cell)
	{
		if (!square.dead && !square.sick && cell.sickPool != null) {
			square.sick = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sick squares are kept awake; ApplySleepToSquareStandingInCell does no checks, so this test
	/// comes first.
	/// </summary>
	public bool ShouldApplySleepToSquareStandingInCell (Square square, GridCell cell)
	{
		if (!square.sleeping && !square.sick && cell.sleepingPillow != null) {
			return true;
		}

		return false;
	}

	public void ApplySleepToSquareStandingInCell (Square square, GridCell cell)
	{
		square.sleeping = true;
	}

	/// <summary>
	/// A pillow counts as used once a square is on its cell; UsePillowStandingInCell then removes
	/// it from that cell.
	/// </summary>
	public bool ShouldUsePillowStandingInCell (SleepingPillow pillow, GridCell cell)
	{
		return pillow != null && cell.square != null;
	}

	public void UsePillowStandingInCell (SleepingPillow pillow, GridCell cell)
	{
		cell.sleepingPillow = null;
	}

	public void ClearObjective (Objective objective)
	{
		objective.cleared = true;
	}

	public bool ExistsLockedLockInCell (GridCell cell)
	{
        return cell.conditionLock != null && !cell.conditionLock.cleared;
	}

	public void UnlockLockInCell (GridCell cell)
	{
        // Requires a lock in the cell.
        cell.conditionLock.cleared = true;
	}

	public void ClosePathBlocker (PathBlocker blocker)
	{
		blocker.Open = false;
	}

	/// <summary>
	/// A pair of cells with no blocker between them counts as open.
	/// </summary>
	public bool IsPathBetweenCellsOpen (GridCell originCell, GridCell destinationCell)
	{
		PathBlocker pathBlocker = getPathBlockerBetweenCells (originCell, destinationCell);
		if (pathBlocker != null && pathBlocker.Open == false)
			return false;
		else
			return true;
	}

	/// <summary>
	/// Moves only the square reference; locks, objectives and other cell contents stay where they
	/// are.
	/// </summary>
	public void MoveSquare (GridCell originCell, GridCell destinationCell)
	{
		destinationCell.square = originCell.square;
		originCell.square = null;
	}

	/// <summary>
	/// square1 leaves cell1 and square2 in cell2 keeps the sum. A sick 3 merged into a healthy 4
	/// gives a healthy 7; only when both were sick does the result stay sick. cell2 itself is not
	/// changed.
	/// </summary>
	public int MergeSquares (Square square1, Square square2, GridCell cell1, GridCell cell2)
	{
		//Write it to the non-null square
		square2.number += square1.number;
		//we must free the origin cell since it will not contain a square
		cell1.square = null;
		//Sickness is cured unless both squares were sick.
		bool cureSickness = !this.IsSquareSick (square1) || !this.IsSquareSick (square2);
		if (cureSickness) {
			this.CureSquareSickness (square2);
			this.CureSquareSickness (square1);
		}
		//The merged square wakes up
        if (this.IsSquareSleeping(square2))            
            this.WakeUpSquare (square2);
        return square2.number;
	}

	/// <summary>
	/// Integer halving: 8 leaves 4 in the origin and puts a new 4, built from the halved square, in
	/// the destination.
	/// </summary>
	public int DivideSquare (Square square, GridCell originCell, GridCell destinationCell)
	{
		int newNumber = square.number / 2;
		square.number = newNumber;
		destinationCell.square = new Square (square);
		return newNumber;
	}

	/// <summary>
	/// A lock with value 6 becomes two locks of value 3 with the same type, and the origin cell
	/// gets a new lock object.
	/// </summary>
	public int DivideLock (ConditionLock conditionLock, GridCell originCell,
	                       GridCell destinationCell)
	{
		int newConditionValue = conditionLock.condition.value / 2;
		originCell.conditionLock = new ConditionLock (
			new Condition (conditionLock.condition.type, newConditionValue));
		destinationCell.conditionLock = new ConditionLock (originCell.conditionLock);
		return originCell.conditionLock.condition.value;
	}

    /// <summary>
    /// Returns null when the cell has no blocker on that side.
    /// </summary>
    public PathBlocker getPathBlockerRelatedToCell(GridCell cell, PathBlocker.DirectionType direction)
	{
		int index = -1;
        switch (direction)
		{
            case PathBlocker.DirectionType.Down:
				index = cell.downPathBlockerIndex;
				break;
            case PathBlocker.DirectionType.Right:
				index = cell.rightPathBlockerIndex;
				break;
            case PathBlocker.DirectionType.Left:
				index = cell.leftPathBlockerIndex;
				break;
            case PathBlocker.DirectionType.Up:
				index = cell.upPathBlockerIndex;
				break;
		}

        if (index == -1)
            return null;

        return this.pathBlockers[index];
	}

	//Returns a path blocker related to the two cells. CellA being the origin cell and CellB being the destination
	//The blocker may be stored on either cell, so both sides are checked
	public PathBlocker getPathBlockerBetweenCells (GridCell cellA, GridCell cellB)
	{

		// The origin cell's own index on the facing side is preferred, then the destination's
		// opposite side; the same cell, or no blocker, gives null.
		PathBlocker pathBlocker = null;
		//CellA → Right and CellB → left
		if (cellA.position.x < cellB.position.x) {
			//Easier to do it like this rather than adding more variables to ease the interface
            if (cellA.rightPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellA.rightPathBlockerIndex];
            else if (cellB.leftPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellB.leftPathBlockerIndex];
		}
		//CellA ← left and CellB → right
		if (cellA.position.x > cellB.position.x) {
			//Easier to do it like this rather than adding more variables to ease the interface
            if (cellA.leftPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellA.leftPathBlockerIndex];
            else if (cellB.rightPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellB.rightPathBlockerIndex];
		}
		//CellA ↑ up and CellB ↓ down
		if (cellA.position.y < cellB.position.y) {
            if (cellA.upPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellA.upPathBlockerIndex];
            else if (cellB.downPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellB.downPathBlockerIndex];
		}
		//CellA ↓ down and CellB ↑ up
		if (cellA.position.y > cellB.position.y) {
            if (cellA.downPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellA.downPathBlockerIndex];
            else if (cellB.upPathBlockerIndex != -1)
                pathBlocker = this.pathBlockers[cellB.upPathBlockerIndex];
		}

		return pathBlocker;
	}

    /// <summary>
    /// A blocker already in the list keeps its index, so two neighbouring cells can share one
    /// entry; the cell slot comes from the blocker's own Direction and overwrites any earlier index
    /// there.
    /// </summary>
    public void AddPathBlocker(PathBlocker pathBlocker, GridCell cell)
	{
		int index = this.pathBlockers.FindIndex (obj => obj == pathBlocker);
		if (index < 0)
		{
			this.pathBlockers.Add (pathBlocker);
			index = this.pathBlockers.Count - 1;
		}
		switch (pathBlocker.Direction)
		{
		case PathBlocker.DirectionType.Down:
			cell.downPathBlockerIndex = index;
			break;
		case PathBlocker.DirectionType.Right:
			cell.rightPathBlockerIndex = index;
			break;
		case PathBlocker.DirectionType.Left:
			cell.leftPathBlockerIndex = index;
			break;
		case PathBlocker.DirectionType.Up:
			cell.upPathBlockerIndex = index;
			break;
		}
	}

	private void initializeCells ()
	{
		//Creates all the cells of the grid System
        for (int x = 0; x < this.width; ++x)
        {
            for (int y = 0; y < this.height; ++y)
			{
				// Loop order does not matter because the array index is computed from x and y.
				this.cells [this.cellsArrayIndex (x, y)] =
					new GridCell (isHole: false, position: new GridCellPosition (x, y));
			}
		}
	}

	/// <summary>
	/// Row-major with rows stacked upward: on a 10-wide grid (2, 1) maps to 12.
	/// </summary>
	private int cellsArrayIndex (int x, int y)
	{
		return x + y * this.width;
	}
}
