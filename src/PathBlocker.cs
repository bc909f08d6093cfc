/*
 * Holds one wall segment's data: the side it faces, whether it is open, its starting cell, its
 * index within a row or column, and how many cells it spans.
 */
using UnityEngine;

public class PathBlocker
{
	public enum DirectionType { Up = 0, Down=1, Left=2, Right=3 };
	public readonly DirectionType Direction;
	public bool Open;
	public readonly GridCellPosition startPosition;
	///<summary> Position in the row or column of the PathBlocker </summary>
	public readonly int index;
	public int size = 1;

	/// <summary>
	/// Copies each field, so changing the copy's Open or size leaves the source unchanged.
	/// </summary>
	public PathBlocker(PathBlocker pathBlocker)
	{
		Direction = pathBlocker.Direction;
		Open = pathBlocker.Open;
		size = pathBlocker.size;
		startPosition = pathBlocker.startPosition;
		index = pathBlocker.index;
	}

	public PathBlocker(DirectionType Direction, int index, GridCellPosition startPosition, bool Open = true, int size = 1)
	{
		this.Direction = Direction;
		this.Open = Open;
		this.size = size;
		this.startPosition = startPosition;
		this.index= index;

	}
}
