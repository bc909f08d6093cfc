/*
 * Pairs a cleared objective with the grid cell it was on; both fields are set once, in the
 * constructor.
 */
using UnityEngine;

public class ObjectiveCleared
{
    public readonly Objective objective;
    public readonly GridCell objectiveGridCell;
    
    public ObjectiveCleared(Objective objective, GridCell objectiveGridCell)
    {
        this.objective = objective;
        this.objectiveGridCell = objectiveGridCell;
    }
}
