/*
 * Turns one swipe into the outcome of a turn on the grid. Cells are visited in an order chosen by
 * swipe direction. On each cell a square merges, moves or divides, or a lock divides, through Grid
 * methods that change the grid at once, and every outcome goes into lists shared by ref. If any
 * move was made, a second pass in the same order applies sickness, sleep, pillows and path-blocker
 * closing to squares where they now stand. All the lists are then packed into an
 * InputProcessingResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameInputProcessor : MonoBehaviour {

	public GameInputProcessor () {
	}

	/// <summary>
	/// splitMode picks division instead of merge or move for the whole turn.
	/// </summary>
	public InputProcessingResult ProcessInputAndReturnResult (GameInput action, bool splitMode, Grid grid) {
		List<GameOcurrence> madeActions = new List<GameOcurrence>();
		List<FailedSquareMovement> failedMovements = new List<FailedSquareMovement>();
		List<ConditionLockBroke> brokenLocks = new List<ConditionLockBroke>();
		List<ObjectiveCleared> clearedObjectives = new List<ObjectiveCleared>();
		List<PathBlocker> pathBlockersToClose = new List<PathBlocker>();
		List<PathBlockerClosed> closedPathBlockers = new List<PathBlockerClosed>();
		List<SquareDied> deaths =  new List<SquareDied>();
		List<SicknessHit> sicknessHits = new List<SicknessHit>();
		List<Wakeup> wakeups = new List<Wakeup>();
		List<SicknessCured> curedSicknesses = new List<SicknessCured>();
		List<GotSick> sicknessesCaught = new List<GotSick>();
		List<FellAsleep> sleeps = new List<FellAsleep>();
		List<UsedPillow> usedPillows = new List<UsedPillow>();

		// Each call may change the grid, so later cells see the moves already made this turn, and
		// the visit order affects the outcome.
		IEnumerator cells = CellEnumerator(action, grid);
		while(cells.MoveNext()) {
			processAction((GridCell)cells.Current, action, splitMode, grid, ref madeActions, ref failedMovements, ref brokenLocks, ref clearedObjectives, ref wakeups, ref curedSicknesses, ref pathBlockersToClose);
		}
		
		// Post effect only for actual movements
		if(madeActions.Count > 0) {
			// A fresh enumerator is needed because the first one is used up; this pass reads the
			// squares at their new positions.
			cells = CellEnumerator(action, grid);
			while(cells.MoveNext()) {
				processPostTurnEffects((GridCell)cells.Current, grid, ref deaths, ref sicknessHits, ref clearedObjectives, brokenLocks, pathBlockersToClose, ref closedPathBlockers, ref sicknessesCaught, ref sleeps, ref usedPillows);
			}
		}

		// pathBlockersToClose is not returned; the result carries the PathBlockerClosed records
		// built from it instead.
		return new InputProcessingResult(madeActions, failedMovements, brokenLocks, clearedObjectives, closedPathBlockers, deaths, sicknessHits, wakeups, curedSicknesses, sicknessesCaught, sleeps, usedPillows);
	}

	/// <summary>
	/// Enumerator of the cells required for the specified action
	/// </summary>
	/// <param name="action">Action.</param>
	/// <param name="grid">Grid.</param>
	private IEnumerator CellEnumerator(GameInput action, Grid grid) {
		// Callers must pass one of the four swipe types; any other type returns null.
		switch(action.type) {
			case GameInput.Type.SwipeLeft:
			return grid.CellBLTREnumerator();
			case GameInput.Type.SwipeRight:
			return grid.CellTRBLEnumerator();
			case GameInput.Type.SwipeUp:
			return grid.CellTRBLEnumerator();
			case GameInput.Type.SwipeDown:
			return grid.CellBLTREnumerator();
		}

		return null;
	}
		
	/// <summary>
	/// A square on the cell takes precedence; an uncleared lock is only considered when the cell
	/// holds no square.
	/// </summary>
	private void processAction (GridCell cell, GameInput originAction, bool splitMode, Grid grid, ref List<GameOcurrence> actions, ref List<FailedSquareMovement> failedMovements, ref List<ConditionLockBroke> brokenLocks, ref List<ObjectiveCleared> clearedObjectives, ref List<Wakeup> wakeups, ref List<SicknessCured> curedSicknesses, ref List<PathBlocker> pathBlockersToClose) {
		Square squareAtCell = cell.square;
		if(squareAtCell != null) {
			processActionForSquare(squareAtCell, cell, originAction, splitMode, grid, ref actions, ref failedMovements, ref brokenLocks, ref clearedObjectives, ref wakeups, ref curedSicknesses, ref pathBlockersToClose);
		} else {
			ConditionLock lockAtCell = cell.conditionLock;
			if(lockAtCell != null && !lockAtCell.cleared) {
				processActionForLock(lockAtCell, cell, originAction, splitMode, grid, ref actions);
			}
		}
	}

	private void processPostTurnEffects (GridCell cell, Grid grid, ref List<SquareDied> deaths, ref List<SicknessHit> sicknessHits, ref List<ObjectiveCleared> clearedObjectives, List<ConditionLockBroke> brokenLocks, List<PathBlocker> pathBlockersToClose, ref List<PathBlockerClosed> closedPathBlockers, ref List<GotSick> sicknessesCaught, ref List<FellAsleep> sleeps, ref List<UsedPillow> usedPillows) {
		// Empty cells are skipped, and each square met here has already finished moving for this
		// turn.
		Square square = cell.square;
		if(square == null)
			return;
		
		if(grid.IsSquareSick(square)) {
			// A sick square on a cell where an objective was cleared or a lock broke this turn is
			// spared this turn's sickness effect. The match is made by cell position.
			bool immuneToSickness = false;
			foreach(ObjectiveCleared objectiveCleared in clearedObjectives) {
				if(objectiveCleared.objectiveGridCell.position == cell.position)  {
					immuneToSickness = true;
				}
			}

			foreach(ConditionLockBroke lockBroken in brokenLocks) {
				if(lockBroken.gridCell.position == cell.position) {
					immuneToSickness = true;
				}
			}

			if(!immuneToSickness) {
				// The returned flag tells whether the square died, which decides between a
				// SquareDied record and a SicknessHit record.
				bool died = grid.ApplySicknessEffectToSquare(square);
				if(died) {
					deaths.Add(new SquareDied(square, cell));
				} else {
					sicknessHits.Add(new SicknessHit(square, cell));
				}
			}
		} else {
			// A square not yet sick may catch sickness from its cell; it then gets no sickness
			// effect this turn.
			if(grid.ApplySquareSicknessFromStandingInCell(square, cell)) {
				sicknessesCaught.Add(new GotSick(square, cell));		
			}
		}

		// The sleep and pillow checks run whatever the sickness outcome was.
		if(grid.ShouldApplySleepToSquareStandingInCell(square, cell)) {
			grid.ApplySleepToSquareStandingInCell(square, cell);
			sleeps.Add(new FellAsleep(square, cell));
		}

		// The pillow is read from the cell, not from the square, and the Grid check decides
		// whether it is used.
		if(grid.ShouldUsePillowStandingInCell(cell.sleepingPillow, cell)) {
			grid.UsePillowStandingInCell(cell.sleepingPillow, cell);
			usedPillows.Add(new UsedPillow(cell.sleepingPillow, cell));
		}
			
		// This loop runs for every occupied cell, so ClosePathBlocker can be called on the same
		// blocker more than once per turn. The Contains check uses PathBlockerClosed's equality to
		// decide whether to record it again.
		foreach(PathBlocker pathblocker in pathBlockersToClose) {
			PathBlockerClosed pathBlockerClosed = new PathBlockerClosed(pathblocker);
			if(!closedPathBlockers.Contains(pathBlockerClosed))
				closedPathBlockers.Add(pathBlockerClosed);
			grid.ClosePathBlocker(pathblocker);
		}
	}
		
	private void processActionForSquare (Square squareAtCell, GridCell cell, GameInput originAction, bool splitMode, Grid grid, ref List<GameOcurrence> actions, ref List<FailedSquareMovement> failedMovements, ref List<ConditionLockBroke> brokenLocks, ref List<ObjectiveCleared> clearedObjectives, ref List<Wakeup> wakeups, ref List<SicknessCured> curedSicknesses, ref List<PathBlocker> pathBlockersToClose) {
		GridCellPosition destinationPosition = null;

		switch(originAction.type) {
			case GameInput.Type.SwipeLeft:
				destinationPosition = grid.GetAdjacentLeftPosition(cell.position);
				break;
			case GameInput.Type.SwipeRight:
				destinationPosition = grid.GetAdjacentRightPosition(cell.position);
				break;
			case GameInput.Type.SwipeUp:
				destinationPosition = grid.GetAdjacentUpPosition(cell.position);
				break;
			case GameInput.Type.SwipeDown:
				destinationPosition = grid.GetAdjacentDownPosition(cell.position);
				break;
		}

		// A null position or a hole ends processing with nothing recorded, not even a failed
		// movement.
		if(destinationPosition == null)
			return;
		
		GridCell destinationCell = grid.CellAt(destinationPosition);

		if(destinationCell.isHole)
			return;
		
		bool madeMove = false;

		// In split mode only division is tried; if it is refused, the square stays and nothing is
		// recorded.
		if(splitMode) {
			if(grid.CanSquareDivide(squareAtCell, cell, destinationCell)) {
				madeMove = true;
				int numberAfterDivision = grid.DivideSquare(squareAtCell, cell, destinationCell);
				actions.Add(new Division(cell, destinationCell, Division.TargetType.SquareDivision, numberAfterDivision));
			}
		} else {
			if(grid.CanSquaresMerge(squareAtCell, cell, destinationCell)) {
				madeMove = true;
				// Sleep and sickness are read before MergeSquares, which may change them.
				// Afterwards destinationCell.square is the merged square, which is checked again
				// for a cure.
				bool wasDestinationSquareAsleep = destinationCell.square.sleeping;
				bool wasDestinationSquareSick = destinationCell.square.sick;
				int numberAfterMerge = grid.MergeSquares(squareAtCell, destinationCell.square, cell, destinationCell);
				actions.Add(new SquareMergeAction(cell, destinationCell, numberAfterMerge));
				if(wasDestinationSquareAsleep) {
					wakeups.Add(new Wakeup(destinationCell.square, destinationCell));
				}

				if(wasDestinationSquareSick && !destinationCell.square.sick) {
					// cured by fusion
					curedSicknesses.Add(new SicknessCured(destinationCell.square, destinationCell));
				}
			} else {
				// CanSquareMoveTo may set this through the ref, and the failed movement keeps
				// whatever value it ends with.
				MoveNotPossibleReason reason = MoveNotPossibleReason.UNDEFINED;
				if(grid.CanSquareMoveTo(squareAtCell, cell, destinationCell, ref reason)) {
					madeMove = true;
					grid.MoveSquare(cell, destinationCell);
					actions.Add(new SquareMovementAction(cell, destinationCell));	
				} else {
					failedMovements.Add(new FailedSquareMovement(cell, destinationCell, reason));					
				}

			}
		}

		if(madeMove) {

			// cleared objectives
			if(wasObjectiveCleared(grid, cell)) {
				// The objective is cleared in the grid first; the record then keeps a reference to
				// that same objective.
				grid.ClearObjective(cell.objective);
				clearedObjectives.Add(new ObjectiveCleared(cell.objective, cell));
			}
			if(wasObjectiveCleared(grid, destinationCell)) {
				grid.ClearObjective(destinationCell.objective);
				clearedObjectives.Add(new ObjectiveCleared(destinationCell.objective, destinationCell));
			}

			// closedPathBlockers
			PathBlocker trespassedPathBlocker = null;
			// Only an open blocker counts. It is queued and closed in the post-turn pass, so it
			// stays open for the rest of this pass.
			if(wasPathBlockerTrespassed(grid, cell, destinationCell, out trespassedPathBlocker)) {
				pathBlockersToClose.Add(trespassedPathBlocker);
			}

			// broken locks
			if(grid.ExistsLockedLockInCell(destinationCell)) {
				grid.UnlockLockInCell(destinationCell);
				brokenLocks.Add(new ConditionLockBroke(destinationCell.conditionLock, destinationCell));
			}
		
		}

	}

	/// <summary>
	/// True only for a cell that holds a square and an uncleared objective which Grid says this
	/// square can clear.
	/// </summary>
	private bool wasObjectiveCleared (Grid grid, GridCell cell) {
		if(cell.square != null && cell.objective != null && cell.objective.cleared == false) {
			return grid.CanSquareClearObjective(cell.square, cell.objective);
		}
		return false;
	}

	private bool wasPathBlockerTrespassed (Grid grid, GridCell originCell, GridCell destinationCell, out PathBlocker pathBlocker) {
		// pathBlocker is always assigned, possibly null; the method returns true only when a
		// blocker exists and is open.
		pathBlocker = grid.getPathBlockerBetweenCells(originCell, destinationCell);
		return pathBlocker != null && pathBlocker.Open == true;		
	}

	/// <summary>
	/// Locks act only in split mode. Outside it, or when the path is closed, the destination is a
	/// hole or the division is refused, nothing happens and no failure is recorded.
	/// </summary>
	private void processActionForLock (ConditionLock lockAtCell, GridCell cell, GameInput originAction, bool splitMode, Grid grid, ref List<GameOcurrence> actions) {
		GridCellPosition destinationPosition = null;
		
		switch(originAction.type) {
			case GameInput.Type.SwipeLeft:
			destinationPosition = grid.GetAdjacentLeftPosition(cell.position);
			break;
			case GameInput.Type.SwipeRight:
			destinationPosition = grid.GetAdjacentRightPosition(cell.position);
			break;
			case GameInput.Type.SwipeUp:
			destinationPosition = grid.GetAdjacentUpPosition(cell.position);
			break;
			case GameInput.Type.SwipeDown:
			destinationPosition = grid.GetAdjacentDownPosition(cell.position);
			break;
		}
		
		if(destinationPosition == null)
			return;
		
		GridCell destinationCell = grid.CellAt(destinationPosition);
		
		if(destinationCell.isHole)
			return;

		if(!grid.IsPathBetweenCellsOpen(cell, destinationCell))
			return;

		if(splitMode && grid.CanLockBeDivided(lockAtCell) && grid.CanLockBeDividedToCell(lockAtCell, cell, destinationCell)) {
			int numberAfterDivision = grid.DivideLock(lockAtCell, cell, destinationCell);
			actions.Add(new Division(cell, destinationCell, Division.TargetType.LockDivision, numberAfterDivision));	
			return;
		}

	}

}
