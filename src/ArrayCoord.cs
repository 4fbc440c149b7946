/*
 * Integer grid offset, either given directly or taken as a tile coordinate minus a start
 * coordinate, with the squared distance between two offsets.
 */
using UnityEngine;

public struct ArrayCoord
{
	public static ArrayCoord ms_ZeroCoord = new ArrayCoord(0, 0);

	public int x;
	public int y;
	
	public ArrayCoord(int px, int py)
	{
		x = px;
		y = py;
	}

	public ArrayCoord(TileCoord coord, TileCoord startCoord)
	{
		x = coord.x - startCoord.x;
		y = coord.y - startCoord.y;
	}

	public static ArrayCoord zero
	{
		get
		{
			return ms_ZeroCoord;
		}
	}

	/// <summary>
	/// There is no square root, so (0,0) to (3,4) gives 25.
	/// </summary>
	public int SqrMagnitude( ArrayCoord other)
	{
		int dx = x - other.x;
		int dy = y - other.y;
		return dx * dx + dy * dy;
	}
}
