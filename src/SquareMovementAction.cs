/*
 * A Movement game occurrence holding a square's origin and destination cells as read-only fields.
 */
using System;
using UnityEngine;

public class SquareMovementAction : GameOcurrence
{
    public readonly GridCell OriginCell;
    public readonly GridCell DestinationCell;

    public SquareMovementAction(GridCell OriginCell, GridCell DestinationCell):base(GameOcurrence.Type.Movement)
    {
        this.OriginCell = OriginCell;
        this.DestinationCell = DestinationCell;
    }
}
