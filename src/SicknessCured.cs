/*
 * Read-only pairing of a cured Square with a GridCell, set once.
 */
using UnityEngine;

public class SicknessCured
{
    public readonly Square square;
    public readonly GridCell cell;

    public SicknessCured(Square square, GridCell cell)
    {
        this.square = square;
        this.cell = cell;
    }
}
