/*
 * Read-only pairing of a sickness-hit Square with a GridCell, set once.
 */
using UnityEngine;

public class SicknessHit
{
    public readonly Square square;
    public readonly GridCell cell;

    public SicknessHit(Square square, GridCell cell)
    {
        this.square = square;
        this.cell = cell;
    }
}
