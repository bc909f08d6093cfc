/*
 * Read-only pairing of a dead Square with a GridCell, set once.
 */
using UnityEngine;

public class SquareDied
{
    public readonly Square square;
    public readonly GridCell cell;

    public SquareDied(Square square, GridCell cell)
    {
        this.square = square;
        this.cell = cell;
    }
}
