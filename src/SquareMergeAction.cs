/*
 * A Merge game occurrence that holds the origin and destination cells and the number the merge
 * produces, all read-only after construction.
 */
using System;
using UnityEngine;

public class SquareMergeAction : GameOcurrence
{
    public readonly GridCell OriginCell;
    public readonly GridCell DestinationCell;
    public readonly int numberAfterMerge;

    public SquareMergeAction(GridCell originCubeCell, GridCell destinationCubeCell, int numberAfterMerge) : base(GameOcurrence.Type.Merge)
    {
        this.OriginCell = originCubeCell;
        this.DestinationCell = destinationCubeCell;
        this.numberAfterMerge = numberAfterMerge;
    }
}
