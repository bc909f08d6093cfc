/*
 * Draws a puzzle board as Unity objects under this transform and animates the results of each
 * move. RenderGrid releases any previous renderers and spawns one tile per grid position.
 * UpdateElementRenderers then places renderers for squares, objectives, locks, path blockers, sick
 * pools and pillows, keyed by cell position, except path blockers, which are keyed by index. Those
 * dictionaries are the shared state. AnimateInputProcessResult looks renderers up by position and
 * rekeys entries as squares move, merge or divide and as locks break, so the dictionaries follow
 * the model move by move. GridCellPosToLocalPos and GridCellPosFromWorldPos convert between cell
 * coordinates and points centred on this transform.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class GridRenderer : MonoBehaviour
{

	/// <summary>
	/// Side length of one cell in local units; both coordinate conversions scale by it, so changing
	/// it respaces the whole board.
	/// </summary>
	public int cellSize = 1;
	public GameObject cell;
	public SquareRenderer squareRendererPrefab;
	public ObjectiveRenderer objectiveRendererPrefab;
	public PathBlockerRenderer pathBlockerRendererPrefab;
	public ConditionLockRenderer conditionLockRendererPrefab;
	public SickPoolRenderer sickPoolRendererPrefab;
	public SleepingPillowRenderer sleepingPillowRendererPrefab;


	private Grid grid;
	/// <summary>
	/// One tile per grid position, filled by CreateCells; UpdateElementRenderers walks these keys,
	/// so it only visits cells that have a tile.
	/// </summary>
	private Dictionary<GridCellPosition, GameObject> cellRenderers = new Dictionary<GridCellPosition, GameObject>();
	/// <summary>
	/// Keyed by the cell a square currently occupies; movement, merge and division animations move
	/// or add entries as they are built, so later lookups for the same move use the new positions.
	/// </summary>
	private Dictionary<GridCellPosition, SquareRenderer> squareRenderers = new Dictionary<GridCellPosition, SquareRenderer>();
	private Dictionary<GridCellPosition, ObjectiveRenderer> objectiveRenderers = new Dictionary<GridCellPosition, ObjectiveRenderer>();
	private Dictionary<GridCellPosition, ConditionLockRenderer> lockRenderers = new Dictionary<GridCellPosition, ConditionLockRenderer>();
	private Dictionary<GridCellPosition, SickPoolRenderer> sickPoolRenderers = new Dictionary<GridCellPosition, SickPoolRenderer>();
	private Dictionary<GridCellPosition, SleepingPillowRenderer> sleepingPillowRenderers = new Dictionary<GridCellPosition, SleepingPillowRenderer>();
	/// <summary>
	/// Keyed by blocker index rather than position, because one blocker can cover several cells and
	/// is drawn by a single renderer placed at its start cell.
	/// </summary>
	private Dictionary<int, PathBlockerRenderer> pathBlockerRenderers = new Dictionary<int, PathBlockerRenderer>();

	// Pools
	ObjectPool<SquareRenderer> squareRenderersPool;
	ObjectPool<ObjectiveRenderer> objectiveRenderersPool;
	ObjectPool<PathBlockerRenderer> pathBlockerRenderersPool;
	ObjectPool<GameObject> cellRenderersPool;
	ObjectPool<ConditionLockRenderer> lockRenderersPool;
	ObjectPool<SickPoolRenderer> sickPoolRenderersPool;
	ObjectPool<SleepingPillowRenderer> sleepingPillowRenderersPool;

	/// <summary>
	/// Rebuilds the whole view for a new grid. Pools are created only while still null, so they
	/// persist across calls. Order matters: the grid must be stored before CreateCells and
	/// UpdateElementRenderers read it, and old renderers are released first so the dictionaries
	/// start empty.
	/// </summary>
	public void RenderGrid(Grid grid)
    {
		// Create pools
		if (squareRenderersPool == null)
			squareRenderersPool = new ObjectPool<SquareRenderer>(squareRendererPrefab, (x) => { x.gameObject.SetActive(true); }, (x) => { x.gameObject.SetActive(false); });
		if (objectiveRenderersPool == null)
			objectiveRenderersPool = new ObjectPool<ObjectiveRenderer>(objectiveRendererPrefab, (x) => { x.gameObject.SetActive(true); }, (x) => { x.gameObject.SetActive(false); });
		if (pathBlockerRenderersPool == null)
			pathBlockerRenderersPool = new ObjectPool<PathBlockerRenderer>(pathBlockerRendererPrefab, (x) => { x.gameObject.SetActive(true); }, (x) => { x.gameObject.SetActive(false); });
		if (cellRenderersPool == null)
			cellRenderersPool = new ObjectPool<GameObject>(cell, (x) => { x.gameObject.SetActive(true); }, (x) => { x.gameObject.SetActive(false); });
		if (lockRenderersPool == null)
			lockRenderersPool = new ObjectPool<ConditionLockRenderer>(conditionLockRendererPrefab, (x) => { x.gameObject.SetActive(true); }, (x) => { x.gameObject.SetActive(false); });
		if (sickPoolRenderersPool == null)
			sickPoolRenderersPool = new ObjectPool<SickPoolRenderer>(sickPoolRendererPrefab, (x) => { x.gameObject.SetActive(true); }, (x) => { x.gameObject.SetActive(false); });
		if (sleepingPillowRenderersPool == null)
			sleepingPillowRenderersPool = new ObjectPool<SleepingPillowRenderer>(sleepingPillowRendererPrefab, (x) => { x.gameObject.SetActive(true); }, (x) => { x.gameObject.SetActive(false); });

		// Sets the global DOTween default, so every later tween that sets no ease of its own, here
		// or elsewhere, uses OutQuad.
		DOTween.defaultEaseType = Ease.OutQuad;
		this.grid = grid;
		DestroyRenderers();
		CreateCells();
		UpdateElementRenderers();
	}

	/// <summary>
	/// Hands tiles and element renderers back and empties every dictionary, so the following render
	/// starts with no registered renderers.
	/// </summary>
	void DestroyRenderers()
    {
		foreach (var key in cellRenderers.Keys)
		{
			cellRenderersPool.Release(cellRenderers[key]);
		}
		cellRenderers.Clear();

		DestroyElementRenderers<SquareRenderer>(this.squareRenderers, this.squareRenderersPool);
		DestroyElementRenderers<ObjectiveRenderer>(this.objectiveRenderers, this.objectiveRenderersPool);
		DestroyElementRenderers<SickPoolRenderer>(this.sickPoolRenderers, this.sickPoolRenderersPool);
		DestroyElementRenderers<ConditionLockRenderer>(this.lockRenderers, this.lockRenderersPool);
		DestroyElementRenderers<SleepingPillowRenderer>(this.sleepingPillowRenderers, this.sleepingPillowRenderersPool);

		foreach (var c in pathBlockerRenderers.Values)
		{
			pathBlockerRenderersPool.Release(c);
		}
		pathBlockerRenderers.Clear();
	}

	/// <summary>
	/// Releases the game object of each renderer, then clears the dictionary; clearing after the
	/// loop keeps the dictionary unchanged while its keys are enumerated.
	/// </summary>
	void DestroyElementRenderers<T>(Dictionary<GridCellPosition, T> elementRenderers, ObjectPool<T> pool) where T: MonoBehaviour
    {
		foreach (var key in elementRenderers.Keys)
		{
			cellRenderersPool.Release(elementRenderers[key].gameObject);
		}
		elementRenderers.Clear();

	}

	/// <summary>
	/// Centres the board on this transform: with width 4 and cellSize 1, offset_x is -2 + 0.5 =
	/// -1.5, so column 0 lands at -1.5 and column 3 at 1.5, each at its cell's centre. z is copied
	/// from this transform's own local z.
	/// </summary>
	Vector3 GridCellPosToLocalPos(GridCellPosition pos)
    {
		float offset_x = -(grid.width / 2.0f * cellSize) + cellSize / 2.0f;
		float offset_y = -(grid.height / 2.0f * cellSize) + cellSize / 2.0f;
		return new Vector3(offset_x + pos.x * cellSize, offset_y + pos.y * cellSize, this.transform.localPosition.z);
	}

	/// <summary>
	/// Returns null for points outside the board.
	/// </summary>
	public GridCellPosition GridCellPosFromWorldPos(Vector3 worldPos)
    {
		// Reverses GridCellPosToLocalPos: with width 4 and cellSize 1, local x 1.5 gives 1.5 + 2 =
		// 3.5, which floors to column 3.
		Vector3 localPos = this.transform.InverseTransformPoint(worldPos);

		// Rounds down, so a local x slightly below the left edge, such as -0.4 past it, gives
		// column -1 and is rejected.
		int column = Mathf.FloorToInt(localPos.x / cellSize + grid.width / 2.0f);
		int row = Mathf.FloorToInt(localPos.y / cellSize + grid.height / 2.0f);

		if(column < 0 || column >= grid.width || row < 0 || row >= grid.height)
        {
			return null;
        }

		return grid.CellAt(column, row).position;
    }

	/// <summary>
	/// Instantiates a new tile for each of the width × height positions and keys it by the cell's
	/// position. Instantiate places it at the computed point with no parent, and SetParent with
	/// worldPositionStays false keeps those values as local coordinates under this transform.
	/// </summary>
	void CreateCells()
    {
		for(int j = 0; j < grid.width; j++)
        {
			for (int i = 0; i < grid.height; i++)
            {
				GridCellPosition pos = grid.CellAt(j, i).position;
				GameObject instance = Instantiate(cell, GridCellPosToLocalPos(pos), Quaternion.identity);
				instance.transform.SetParent(this.transform,false);
				cellRenderers[pos] = instance;
            }
        }
    }

	/// <summary>
	/// Syncs element renderers with the grid's current contents. Squares are skipped where a
	/// renderer already exists, and path blockers where one exists for the index. Objective, sick
	/// pool and pillow renderers are fetched from their pools and stored under the key on every
	/// call.
	/// </summary>
	public void UpdateElementRenderers()
    {
		foreach(var key in cellRenderers.Keys)
        {
			GameObject cellRendered = cellRenderers[key];
			GridCell cell = grid.CellAt(key);

			// Cell
			if (cell.isHole)
			{
				// A hole's tile stays in cellRenderers and is only hidden, and the element checks
				// below still run for that cell.
				cellRendered.gameObject.SetActive(false);
			} else
            {
				cellRendered.gameObject.SetActive(true);
            }

			// Square
			Square sq = cell.square;
			// The ContainsKey check stops a second renderer for a square already drawn, including
			// squares that earlier animations rekeyed to this cell.
			if(sq != null && !squareRenderers.ContainsKey(key))
            {
				CreateSquareRenderer(sq, cell);
            }

			// Objective
			Objective objective = cell.objective;
			if (objective != null)
			{
				GameObject go = objectiveRenderersPool.Get().gameObject;
				ObjectiveRenderer obj = go.GetComponent<ObjectiveRenderer>();
				// localPosition is set before SetParent with worldPositionStays false, which keeps
				// local values, so the object ends at the cell's point under this transform
				// whatever its previous parent.
				obj.transform.localPosition = GridCellPosToLocalPos(key);
				obj.transform.SetParent(this.transform,false);
				obj.Objective = objective;
				objectiveRenderers[key] = obj;
			}

			// Lock
			ConditionLock cLock = cell.conditionLock;
			if (cLock != null)
			{
				CreateConditionLockRenderer(cell.conditionLock, cell);
			}

			// Path blocker
			CreatePathBlockerRenderer(grid.getPathBlockerRelatedToCell(cell, PathBlocker.DirectionType.Down), cell);
			// All four sides of each cell are queried. CreatePathBlockerRenderer ignores nulls and
			// any blocker whose start cell is not this one, so a blocker spanning several cells is
			// drawn once.
			CreatePathBlockerRenderer(grid.getPathBlockerRelatedToCell(cell, PathBlocker.DirectionType.Left), cell);
			CreatePathBlockerRenderer(grid.getPathBlockerRelatedToCell(cell, PathBlocker.DirectionType.Up), cell);
			CreatePathBlockerRenderer(grid.getPathBlockerRelatedToCell(cell, PathBlocker.DirectionType.Right), cell);

			// Sick Pool
			SickPool sPool = cell.sickPool;
			if (sPool!=null)
			{
				GameObject go = sickPoolRenderersPool.Get().gameObject;
				var renderer = go.GetComponent<SickPoolRenderer>();
				renderer.transform.localPosition = GridCellPosToLocalPos(key);
				renderer.transform.SetParent(this.transform,false);
				sickPoolRenderers[key] = renderer;
			}
			// Sleeping Pillow
			SleepingPillow sPillow = cell.sleepingPillow;
			if (sPillow != null)
			{
				GameObject go = sleepingPillowRenderersPool.Get().gameObject;
				var renderer = go.GetComponent<SleepingPillowRenderer>();
				renderer.transform.localPosition = GridCellPosToLocalPos(key);
				renderer.transform.SetParent(this.transform, false);
				sleepingPillowRenderers[key] = renderer;
			}
		}
	}

	/// <summary>
	/// Shows or hides split indicators and returns how many squares and locks can be divided now;
	/// turning the mode off hides every indicator and returns 0. For example, two divisible
	/// squares, one living square that cannot divide and one divisible lock give 3, with the third
	/// square showing the can't-split indicator.
	/// </summary>
	public int ToggleSplitMode(bool splitModeActive)
    {
		int availableSplits = 0;
		foreach(var position in squareRenderers.Keys)
        {
			SquareRenderer sr = squareRenderers[position];
			if (splitModeActive)
			{
				if (grid.CanSquareBeDivided(grid.CellAt(position).square))
				{
					sr.ShowSplitIndicator(6.0f);
					availableSplits++;
				}else if (!grid.CellAt(position).square.dead)
                {
					// A dead square that cannot divide gets no indicator at all; only living ones
					// are shown as blocked.
					sr.ShowCantSplitIndicator();
				}
			}
			else
			{
				sr.HideSplitIndicator();
			}
		}

		foreach (var position in lockRenderers.Keys)
		{
			ConditionLockRenderer lr = lockRenderers[position];
			if (splitModeActive)
			{

				// Locks that cannot be divided get no indicator, unlike squares.
				if (grid.CanLockBeDivided(grid.CellAt(position).conditionLock))
				{
					lr.ShowSplitIndicator(6.0f);
					availableSplits++;

				}
			}
			else
			{
				lr.HideSplitIndicator();
			}
		}

		return availableSplits;
    }

	/// <summary>
	/// Takes a square renderer from the pool, draws the square and registers it under the cell's
	/// position, replacing any entry already there; the division animation reuses this and then
	/// moves the result.
	/// </summary>
	SquareRenderer CreateSquareRenderer(Square square, GridCell cell)
    {
		GameObject go = squareRenderersPool.Get().gameObject;
		SquareRenderer sr = go.GetComponent<SquareRenderer>();
		sr.transform.localPosition = GridCellPosToLocalPos(cell.position);
		sr.transform.SetParent(this.transform,false);
		sr.RenderSquare(square);
		squareRenderers[cell.position] = sr;
		return sr;
    }

	/// <summary>
	/// Returns the registered renderer when the blocker's index already has one, so repeated
	/// updates do not draw a blocker twice. Returns null for a missing blocker or when this cell is
	/// not its start cell.
	/// </summary>
	PathBlockerRenderer CreatePathBlockerRenderer(PathBlocker blocker, GridCell cell)
    {
		if (blocker == null)
			return null;
		
		if(blocker.startPosition != cell.position)
        {
			return null;
        }
		
		PathBlockerRenderer renderer = null;
		if (pathBlockerRenderers.TryGetValue(blocker.index, out renderer))
        {
			return renderer;
        }
        else
        {
			GameObject go = pathBlockerRenderersPool.Get().gameObject;
			renderer = go.GetComponent<PathBlockerRenderer>();
			renderer.transform.localPosition = GridCellPosToLocalPos(cell.position);
			renderer.transform.SetParent(this.transform,false);
			renderer.RenderPathBlocker(blocker);
			pathBlockerRenderers.Add(blocker.index, renderer);
			return renderer;
        }
    }

	/// <summary>
	/// Same steps as CreateSquareRenderer, for a lock; used both at render time and when a lock
	/// divides.
	/// </summary>
	ConditionLockRenderer CreateConditionLockRenderer(ConditionLock conditionLock, GridCell cell)
    {
		GameObject go = lockRenderersPool.Get().gameObject;
		var lr = go.GetComponent<ConditionLockRenderer>();
		lr.transform.localPosition = GridCellPosToLocalPos(cell.position);
		lr.transform.SetParent(this.transform,false);
		lr.RenderLock(conditionLock);
		lockRenderers[cell.position] = lr;
		return lr;
    }

		
    /// <summary>
    /// Builds one DOTween sequence for a processed move. Movements, merges, divisions, failed moves
    /// and broken locks are all inserted at time 0, so they play together and the sequence lasts as
    /// long as the longest. Wake-ups and cures start at once, outside the sequence. Cleared
    /// objectives, closed blockers, sickness, deaths, sleeping and pillow effects run only in
    /// OnComplete, after all the simultaneous tweens end.
    /// </summary>
    public Sequence AnimateInputProcessResult(InputProcessingResult inputProcessingResult)
    {
		List<GameOcurrence> actions = inputProcessingResult.Actions;
		List<FailedSquareMovement> failedMovements = inputProcessingResult.FailedMovements;
		List<ConditionLockBroke> brokenLocks = inputProcessingResult.BrokenLocks;
		List<ObjectiveCleared> clearedObjectives = inputProcessingResult.ClearedObjectives;
		List<PathBlockerClosed> closedPathBlockers = inputProcessingResult.ClosedPathBlockers;
		List<SquareDied> deaths = inputProcessingResult.Deaths;
		List<SicknessHit> sicknessHits = inputProcessingResult.SicknessHits;
		List<Wakeup> wakeups = inputProcessingResult.wakeups;
		List<SicknessCured> curedSicknesses = inputProcessingResult.curedSicknesses;
		List<GotSick> sicknessesCaught = inputProcessingResult.sicknessesCaught;
		List<FellAsleep> sleeps = inputProcessingResult.sleeps;
		List<UsedPillow> usedPillows = inputProcessingResult.usedPillows;

		Sequence sequence = DOTween.Sequence();
		for(int i = 0; i < actions.Count; i++)
        {
			GameOcurrence action = actions[i];
			// Building each tween also updates the renderer dictionaries, so by the time
			// OnComplete runs its lookups find squares at their destination cells.
			sequence.Insert(0, GetAnimationForAction(action));
		}

		for (int i = 0; i < failedMovements.Count; i++)
		{
			Tween failAnimation = GetAnimationForFailedMovement(failedMovements[i]);
			// A failed movement's tween is only inserted when the square renderer returns one.
			if (failAnimation != null)
				sequence.Insert(0, failAnimation);
		}

		for (int i = 0; i < brokenLocks.Count; i++)
		{
			sequence.Insert(0, GetAnimationForBrokenLock(brokenLocks[i]));
		}

		// Unlike the loops above, these start their effects immediately rather than through the
		// sequence.
		for (int i = 0; i < wakeups.Count; i++)
		{
			AnimateWakeup(wakeups[i]);
		}

		for (int i = 0; i < curedSicknesses.Count; i++)
		{
			AnimateCuredSickness(curedSicknesses[i]);
		}

		// The closure captures the lists themselves, so their contents are read when the sequence
		// completes, not when it is built.
		sequence.OnComplete(() =>
		{
			for (int i = 0; i < clearedObjectives.Count; i++)
			{
				AnimateClearedObjective(clearedObjectives[i]);
			}
			for (int i = 0; i < closedPathBlockers.Count; i++)
			{
				AnimateClosedPathBlocker(closedPathBlockers[i]);
			}
			for (int i = 0; i < sicknessHits.Count; i++)
			{
				AnimateSicknessHit(sicknessHits[i]);
			}
			for (int i = 0; i < deaths.Count; i++)
			{
				AnimateDeath(deaths[i]);
			}
			for (int i = 0; i < sicknessesCaught.Count; i++)
			{
				AnimateCaughtSickness(sicknessesCaught[i]);
			}
			for (int i = 0; i < sleeps.Count; i++)
			{
				AnimateFellAsleep(sleeps[i]);
			}
			for (int i = 0; i < usedPillows.Count; i++)
			{
				AnimateUsedPillow(usedPillows[i]);
			}		
		});

		

		return sequence;
	}

	void AnimateClearedObjective(ObjectiveCleared clearedObjective)
    {
		// Dictionary indexers throw KeyNotFoundException, so each Animate method needs a renderer
		// registered at that position; here both an objective and a square must be at the cell.
		ObjectiveRenderer objRenderer = objectiveRenderers[clearedObjective.objectiveGridCell.position];
		objRenderer.MarkAsCleared();

		SquareRenderer squareRenderer = squareRenderers[clearedObjective.objectiveGridCell.position];
		squareRenderer.Jump();
	}

	void AnimateClosedPathBlocker(PathBlockerClosed closedPathBlocker)
    {
		PathBlockerRenderer pathBlockerRenderer = pathBlockerRenderers[closedPathBlocker.pathBlocker.index];
		pathBlockerRenderer.Close();
	}

	void AnimateSicknessHit(SicknessHit sicknessHit)
    {
		GridCell cell = sicknessHit.cell;
		SquareRenderer r = squareRenderers[cell.position];
        r.ShowSicknessHit(sicknessHit);
	}

	void AnimateDeath(SquareDied death)
    {
		GridCell cell = death.cell;
		SquareRenderer r = squareRenderers[cell.position];
		r.ShowDeath();
    }

	void AnimateCaughtSickness(GotSick gotSick)
    {
		GridCell cell = gotSick.cell;
		SquareRenderer r = squareRenderers[cell.position];
		r.CaughtSicknessFromPool();
		// The cell must also have a sick pool renderer, which UpdateElementRenderers registers for
		// cells that hold a sick pool.
		var pool = sickPoolRenderers[cell.position];
		pool.ShowHit();
    }

	void AnimateFellAsleep(FellAsleep sleep)
	{
		GridCell cell = sleep.cell;
		SquareRenderer r = squareRenderers[cell.position];
		r.Sleep();
	}

	void AnimateUsedPillow(UsedPillow usedPillow)
    {
		GridCell cell = usedPillow.cell;
		var r = sleepingPillowRenderers[cell.position];
		r.Puff();
	}

	/// <summary>
	/// Dispatches on the occurrence type and casts to the matching subclass; a Division goes to the
	/// square or lock variant by its Target, and any other type gives null.
	/// </summary>
	Tween GetAnimationForAction(GameOcurrence action)
    {
        switch (action.type)
        {
			case GameOcurrence.Type.Division:
				Division div = (Division)action;
				if (div.Target == Division.TargetType.SquareDivision)
					return GetAnimationForSquareDivision(div);
				else
					return GetAnimationForLockDivision(div);
			case GameOcurrence.Type.Movement:
				return GetAnimationForMovement((SquareMovementAction)action);
			case GameOcurrence.Type.Merge:
				return GetAnimationForMerge((SquareMergeAction)action);
		}
		return null;
	}

	Tween GetAnimationForFailedMovement(FailedSquareMovement failedMovement)
    {
		// Looked up by origin, since the square stays where it was; the destination is only passed
		// as the point it fails to reach.
		var rendererToFail = squareRenderers[failedMovement.OriginCell.position];
		var destination = GridCellPosToLocalPos(failedMovement.DestinationCell.position);
		return rendererToFail.FailToMoveTo(destination, failedMovement.Reason);
    }

	/// <summary>
	/// The lock leaves lockRenderers as soon as the tween is built, so split mode ignores it from
	/// then on, even while the unlock animation still plays.
	/// </summary>
	Tween GetAnimationForBrokenLock(ConditionLockBroke brokenLock)
    {
		var renderer = lockRenderers[brokenLock.gridCell.position];
		var key = brokenLock.gridCell.position;
		lockRenderers.Remove(key);
		return renderer.Unlock();
    }

	void AnimateWakeup(Wakeup wakeup)
    {
		var rendererToWakeUp = squareRenderers[wakeup.cell.position];
		rendererToWakeUp.WakeUp();
    }

	void AnimateCuredSickness(SicknessCured curedSickness)
    {
		var rendererToCure = squareRenderers[curedSickness.cell.position];
		rendererToCure.CureSickness();
	}

	/// <summary>
	/// Rekeys the renderer from origin to destination before the tween plays, so other lookups
	/// built for the same move find it at its new cell.
	/// </summary>
	Tween GetAnimationForMovement(SquareMovementAction movement)
    {
		var movementRenderer = squareRenderers[movement.OriginCell.position];
		squareRenderers.Remove(movement.OriginCell.position);
		squareRenderers[movement.DestinationCell.position] = movementRenderer;

		var destination = GridCellPosToLocalPos(movement.DestinationCell.position);
		return movementRenderer.MoveTo(destination);
	}

	/// <summary>
	/// The origin square slides onto the destination over 0.3 seconds, and its game object is
	/// destroyed at the end. Its entry is removed at once, so only the destination renderer
	/// remains. The destination's post-merge tween starts at 0.1 seconds, overlapping the slide, so
	/// the sequence lasts max(0.3, 0.1 + that tween's length).
	/// </summary>
	Tween GetAnimationForMerge(SquareMergeAction merge)
    {
		var originCubeRenderer = squareRenderers[merge.OriginCell.position];
		originCubeRenderer.HideNumber();
		Vector3 localDestination = GridCellPosToLocalPos(merge.DestinationCell.position);
		var movement = originCubeRenderer.gameObject.transform.DOLocalMove(localDestination, 0.3f).OnComplete(()=> { Destroy(originCubeRenderer.gameObject); });
		squareRenderers.Remove(merge.OriginCell.position);

		var destinationCubeRenderer = squareRenderers[merge.DestinationCell.position];
		destinationCubeRenderer.ShowMerge(merge.numberAfterMerge);

		Sequence merging = DOTween.Sequence();
		merging.Append(movement);
		merging.Insert(0.1f, destinationCubeRenderer.AnimatePostMerge(merge));

		return merging;
    }

	/// <summary>
	/// CreateSquareRenderer registers the child at the destination and places it there. It is then
	/// moved back to the origin and tweened to the destination over 0.3 seconds, so it appears to
	/// leave the parent. Both parent and child show numberAfterDivision.
	/// </summary>
	Tween GetAnimationForSquareDivision(Division division)
    {
		SquareRenderer newSquareRenderer = CreateSquareRenderer(division.DestinationCell.square, division.DestinationCell);
		SquareRenderer fatherRenderer = squareRenderers[division.OriginCell.position];
		newSquareRenderer.transform.localPosition = GridCellPosToLocalPos(division.OriginCell.position);
		Tween movement = newSquareRenderer.gameObject.transform.DOLocalMove(GridCellPosToLocalPos(division.DestinationCell.position), 0.3f);
		newSquareRenderer.ShowDivision(division.numberAfterDivision);
		fatherRenderer.ShowDivision(division.numberAfterDivision);
		fatherRenderer.ShowPostDivisionAnimation(division);
		return movement;
	}

	/// <summary>
	/// Creates and registers a lock at the destination, redraws the origin lock from the origin
	/// cell's current lock, and returns the new lock's appear tween as the animation.
	/// </summary>
	Tween GetAnimationForLockDivision(Division division)
    {
		ConditionLockRenderer newlockRenderer = CreateConditionLockRenderer(division.DestinationCell.conditionLock, division.DestinationCell);
		ConditionLockRenderer fatherRenderer = lockRenderers[division.OriginCell.position];
		newlockRenderer.transform.localPosition = GridCellPosToLocalPos(division.DestinationCell.position);

		fatherRenderer.RenderLock(division.OriginCell.conditionLock);
		return newlockRenderer.Appear();
	}
}
