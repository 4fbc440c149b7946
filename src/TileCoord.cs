/*
 * Integer tile index with value equality, x-then-y ordering, distances, offset arithmetic and a
 * helper that splits a drag between two tiles into a diagonal and a straight leg. It then labels
 * the drag as a left or right wall run. TileCoord3 only holds three ints.
 */
using System;
using UnityEngine;

//타일맵의 타일을 특정 하는 인덱스값.
//UnityEngine.Vector2는 0.73같은 소숫점으로 값을 특정하므로 사용하지 않음.
[System.Serializable]
public struct TileCoord
{
	public int x;
	public int y;

	public TileCoord(int px, int py)
	{
		x = px;
		y = py;
	}

	public TileCoord(TileCoord coord)
	{
		x = coord.x;
		y = coord.y;
	}

	/// <summary>
	/// This is a public mutable static, and zero returns a copy of it, so writing to ms_ZeroCoord
	/// changes what zero returns.
	/// </summary>
	public static TileCoord ms_ZeroCoord = new TileCoord(0, 0);
	public static TileCoord zero
	{
		get { return ms_ZeroCoord; }
	}

	public bool Equals(TileCoord other)
	{
		return x == other.x && y == other.y;
	}

	/// <summary>
	/// The order compares x first and uses y only on ties, so (1,5) sorts before (2,0).
	/// </summary>
	public int CompareTo(TileCoord other)
	{
		if (x != other.x)
		{
			return x.CompareTo(other.x);
		}
		return y.CompareTo(other.y);
	}

	/// <summary>
	/// For example, (3,4) against (0,0) gives 25, and Magnitude gives 5.
	/// </summary>
	public int SqrMagnitude(TileCoord other)
	{
		int a = (x - other.x);
		int b = (y - other.y);
		return ((a * a) + (b * b));
	}

	public float Magnitude(TileCoord other)
	{
		float sqrMagnitude = this.SqrMagnitude(other);
		return Mathf.Sqrt(sqrMagnitude);
	}

	public override string ToString()
	{
		return string.Format("x={0},y={1}", x, y);
	}

	public TileCoord Sub(TileCoord other)
	{
		TileCoord ret = new TileCoord(x - other.x, y - other.y);
		return ret;
	}

	public TileCoord Add(TileCoord other)
	{
		TileCoord ret = new TileCoord(x + other.x, y + other.y);
		return ret;
	}

	public enum eWallKind
	{
		None = 0,
		Left = 1,
		Right = 2,
		/// <summary>
		/// Center has the same value as None, so callers cannot tell the two apart.
		/// </summary>
		Center = None,
	}

	/// <summary>
	/// Each axis is sorted on its own, so the results may match neither input: (2,0) and (0,3)
	/// become (0,0) and (3,3)... rather min (0,0) and max (2,3).
	/// </summary>
	public static void MinMax(ref TileCoord min, ref TileCoord max)
	{
		int nMinX = Mathf.Min(min.x, max.x);
		int nMinY = Mathf.Min(min.y, max.y);

		int nMaxX = Mathf.Max(min.x, max.x);
		int nMaxY = Mathf.Max(min.y, max.y);

		min.x = nMinX;
		min.y = nMinY;
		max.x = nMaxX;
		max.y = nMaxY;
	}

	/// <summary>
	/// For example, start (0,0) and end (3,1) give nLow 1, mid0 (1,1) and mid1 (2,0), and the
	/// result is Left because mid0.y equals max.y. If the min corner is neither endpoint, as with
	/// (0,3) to (2,0), the result is None. A square span puts mid0 on max, which gives Right.
	/// </summary>
	public static eWallKind GetWallKind(TileCoord start, TileCoord end
		, ref TileCoord mid0, ref TileCoord mid1)
	{
		TileCoord min = new TileCoord(start);
		TileCoord max = new TileCoord(end);
		MinMax(ref min, ref max);
		TileCoord sub = max.Sub(min);
		int nLow = Mathf.Min(sub.x, sub.y);
		mid0.x = min.x + nLow;
		mid0.y = min.y + nLow;
		mid1.x = max.x - nLow;
		mid1.y = max.y - nLow;
		if (!min.Equals(start) && !min.Equals(end))
		{
			return eWallKind.None;
		}
		if (mid0.x == max.x)
		{
			return eWallKind.Right;
		}
		if (mid0.y == max.y)
		{
			return eWallKind.Left;
		}
		return eWallKind.None;
	}

	public Vector2 GetVector2()
	{
		return new Vector2(x, y);
	}

	public void SetVector2(Vector2 v)
	{
		// The casts truncate toward zero, so 1.9 becomes 1 and -1.9 becomes -1.
		x = (int)v.x;
		y = (int)v.y;
	}
}

public struct TileCoord3
{
	public int x;
	public int y;
	public int z;

	/// <summary>
	/// The constructor has no access modifier, so it is private, and outside code can only start
	/// from the default value and then set the fields.
	/// </summary>
	TileCoord3(int px, int py, int pz)
	{
		x = px;
		y = py;
		z = pz;
	}
}
