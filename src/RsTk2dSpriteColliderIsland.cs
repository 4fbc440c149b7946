/*
 * Serializable outline of collider points with a flag for whether it is closed. A connected island
 * needs at least three points, and an open one needs two.
 */
using System;
using UnityEngine;

[Serializable]
public class RsTk2dSpriteColliderIsland
{
	public Vector3[] points			= null;
	public bool		 connected		= true;

	public bool IsValid()
	{
		return (connected ? points.Length >= 3 : points.Length >= 2);
	}

	public void CopyFrom(RsTk2dSpriteColliderIsland src)
	{
		connected	= src.connected;
		// A new array is allocated, so later edits to the source points do not affect this copy.
		points		= new Vector3[src.points.Length];

		for (int i = 0; i < points.Length; ++i) 
		{
			points[i] = src.points[i];
		}
	}

	public bool CompareTo(RsTk2dSpriteColliderIsland src)
	{
		if (connected != src.connected)
			return false;

		if (points.Length != src.points.Length)
			return false;

		for (int i = 0; i < points.Length; ++i) 
		{
			// Unity's Vector3 inequality is approximate, so points differing by a tiny amount
			// still count as equal.
			if (points[i] != src.points[i])
				return false;
		}

		return true;
	}
}
