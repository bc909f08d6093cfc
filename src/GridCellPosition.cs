using System;

/// <summary>
/// A cell's column and row. Grid makes one per cell and every copy of that cell shares it, so callers
/// compare and key on the reference.
/// </summary>
[Serializable]
public class GridCellPosition
{
	public int x;
	public int y;

	public GridCellPosition(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
