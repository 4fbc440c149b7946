/*
 * Finds routes for characters and field objects over a rectangular grid of field tiles.
 * Create2DMap lays the tiles out row by row as nodes and reads which are walkable;
 * SettingWalkables must run again whenever tile states change. FindPath runs an eight-way A* from
 * tile to tile, then merges stretches that a straight Bresenham line can cross into single
 * waypoints, each mapped to the tile IDs crossed on the way to the next waypoint. Diagonal moves,
 * in the search and on lines, need both side tiles walkable.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 길찾기 노드 - 필드 타일 하나 (ID는 RsFieldTileMgr.TileInfos 의 배열 번호)
/// </summary>
public class RsNode
{
	public int ID;
	public TileCoord coord;
	public RsFieldTileInfo tileInfo;

	/// <summary>
	/// 타일의 월드 위치
	/// </summary>
	public Vector3 position
	{
		get { return tileInfo != null ? tileInfo.position : Vector3.zero; }
	}

	public RsNode(int id, TileCoord c, RsFieldTileInfo info)
	{
		ID = id;
		coord = c;
		tileInfo = info;
	}
}

/// <summary>
/// 필드 타일 위의 2D 길찾기 (A*, 8방향, 모서리 건너뛰기 없음).
/// 결과 경로는 노드 ID 순서의 Dictionary: 값은 그 노드에서 다음 노드까지 지나가는 타일 ID들 (BresenhamLine).
/// </summary>
public class RsPathfinder2D : MonoBehaviour
{
	private TileCoord mStartCoord;
	private int mWidth;
	private int mHeight;
	/// <summary>
	/// Node i sits at column i % mWidth and row i / mWidth from mStartCoord; the walkable arrays
	/// share these indexes.
	/// </summary>
	private RsNode[] mNodes = new RsNode[0];

	// 종류별 이동 가능 여부 [char, fieldObject]
	private bool[] mWalkableChar = new bool[0];
	private bool[] mWalkableFieldObj = new bool[0];

	/// <summary>
	/// Directions 0 to 3 are straight steps and 4 to 7 diagonals; GetSurroundTileCoords and AStar
	/// rely on this order.
	/// </summary>
	private static readonly int[] msDirX = { 1, -1, 0, 0, 1, 1, -1, -1 };
	private static readonly int[] msDirY = { 0, 0, 1, -1, 1, -1, 1, -1 };

	/// <summary>
	/// startCoord 부터 endCoord 이전까지의 타일로 맵을 만든다
	/// </summary>
	public void Create2DMap(TileCoord startCoord, TileCoord endCoord, RsFieldTileInfo[] tileInfos)
	{
		mStartCoord = startCoord;
		// An empty or reversed range gives size zero, so no nodes are made and the modulo below
		// never runs with mWidth zero.
		mWidth = Mathf.Max(0, endCoord.x - startCoord.x);
		mHeight = Mathf.Max(0, endCoord.y - startCoord.y);

		// With too few infos only the first cells get nodes: width 4, height 3 and 10 infos give
		// nodes 0 to 9, the last row holding two.
		int count = mWidth * mHeight;
		if (tileInfos == null)
			count = 0;
		else if (tileInfos.Length < count)
			count = tileInfos.Length;

		mNodes = new RsNode[count];
		for (int i = 0; i < count; ++i)
		{
			TileCoord coord = new TileCoord(startCoord.x + (i % mWidth), startCoord.y + (i / mWidth));
			mNodes[i] = new RsNode(i, coord, tileInfos[i]);
		}

		SettingWalkables(tileInfos);
	}

	/// <summary>
	/// 타일 상태로부터 이동 가능 여부를 다시 읽는다
	/// </summary>
	public void SettingWalkables(RsFieldTileInfo[] tileInfos)
	{
		int count = mNodes.Length;
		mWalkableChar = new bool[count];
		mWalkableFieldObj = new bool[count];
		for (int i = 0; i < count; ++i)
		{
			// Each node's tile info is replaced too, by index; a missing info leaves that tile
			// blocked for both kinds.
			RsFieldTileInfo info = (tileInfos != null && i < tileInfos.Length) ? tileInfos[i] : null;
			mNodes[i].tileInfo = info;
			mWalkableChar[i] = info != null && info.IsWalkable(eRsWalkableKind.CharObject);
			mWalkableFieldObj[i] = info != null && info.IsWalkable(eRsWalkableKind.FieldObject);
		}
	}

	public RsNode GetNode(int id)
	{
		if (0 <= id && id < mNodes.Length)
			return mNodes[id];
		return null;
	}

	private int GetNodeID(TileCoord coord)
	{
		int x = coord.x - mStartCoord.x;
		int y = coord.y - mStartCoord.y;
		if (0 <= x && x < mWidth && 0 <= y && y < mHeight)
		{
			int id = x + y * mWidth;
			// Cells beyond the last node, when the map had too few infos, count as outside.
			if (id < mNodes.Length)
				return id;
		}
		return -1;
	}

	private bool IsWalkable(eRsWalkableKind kind, int id)
	{
		if (id < 0 || id >= mNodes.Length)
			return false;
		// Every kind other than FieldObject uses the character table.
		return (kind != eRsWalkableKind.FieldObject) ? mWalkableChar[id] : mWalkableFieldObj[id];
	}

	public bool IsWalkable(eRsWalkableKind kind, TileCoord coord)
	{
		return IsWalkable(kind, GetNodeID(coord));
	}

	/// <summary>
	/// 좌표 묶음을 둘러싼 (묶음에 속하지 않는) 좌표들
	/// </summary>
	public List<TileCoord> GetSurroundTileCoords(eRsWalkableKind kind, List<TileCoord> coords, bool withDiagonal)
	{
		List<TileCoord> result = new List<TileCoord>();
		if (coords == null)
			return result;

		// Results are not limited to the map or filtered by walkability; each outer coordinate is
		// listed once, in the order first reached.
		HashSet<long> inside = new HashSet<long>();
		for (int i = 0; i < coords.Count; ++i)
			inside.Add(Key(coords[i]));

		HashSet<long> added = new HashSet<long>();
		int dirCount = withDiagonal ? 8 : 4;
		for (int i = 0; i < coords.Count; ++i)
		{
			for (int d = 0; d < dirCount; ++d)
			{
				TileCoord c = new TileCoord(coords[i].x + msDirX[d], coords[i].y + msDirY[d]);
				long key = Key(c);
				if (inside.Contains(key) || added.Contains(key))
					continue;
				added.Add(key);
				result.Add(c);
			}
		}
		return result;
	}

	private static long Key(TileCoord c)
	{
		// x fills the high 32 bits and y, taken unsigned, the low 32, so every coordinate pair
		// gets its own key, negatives included.
		return ((long)c.x << 32) ^ (uint)c.y;
	}

	/// <summary>
	/// from 에서 to 까지의 경로. 찾으면 true, resultPaths 의 키는 지나갈 노드 ID (순서대로),
	/// 값은 그 노드에서 다음 노드까지 지나가는 타일 ID 목록 (마지막 노드는 빈 목록)
	/// </summary>
	public bool FindPath(eRsWalkableKind kind, TileCoord from, TileCoord to, out Dictionary<int, List<int>> resultPaths)
	{
		resultPaths = new Dictionary<int, List<int>>();

		int startID = GetNodeID(from);
		int goalID = GetNodeID(to);
		// Only the goal is checked for walkability; the start tile is never tested.
		if (startID < 0 || goalID < 0)
			return false;

		if (startID == goalID)
		{
			resultPaths.Add(startID, new List<int>());
			return true;
		}

		if (!IsWalkable(kind, goalID))
			return false;

		List<int> tiles = AStar(kind, startID, goalID);
		if (tiles == null)
			return false;

		// 직선으로 갈 수 있는 구간은 하나로 묶는다
		List<int> nodes = new List<int>();
		nodes.Add(tiles[0]);
		int anchor = 0;
		// Each tile is tested against the last kept waypoint; when the line to it is blocked, the
		// tile before it becomes a new waypoint. A straight run of five tiles keeps only its two
		// ends.
		for (int i = 2; i < tiles.Count; ++i)
		{
			if (BresenhamLine(kind, tiles[anchor], tiles[i]) == null)
			{
				nodes.Add(tiles[i - 1]);
				anchor = i - 1;
			}
		}
		nodes.Add(tiles[tiles.Count - 1]);

		for (int i = 0; i < nodes.Count; ++i)
		{
			// The last waypoint, or a blocked line, gets an empty list.
			List<int> cross = (i + 1 < nodes.Count) ? BresenhamLine(kind, nodes[i], nodes[i + 1]) : null;
			resultPaths.Add(nodes[i], cross ?? new List<int>());
		}
		return true;
	}

	/// <summary>
	/// 두 노드 사이 직선이 지나가는 타일 ID들 (시작 포함, 끝 제외). 막힌 타일이 있으면 null
	/// </summary>
	public List<int> BresenhamLine(eRsWalkableKind kind, int fromID, int toID)
	{
		RsNode a = GetNode(fromID);
		RsNode b = GetNode(toID);
		if (a == null || b == null)
			return null;

		List<int> line = new List<int>();
		int x0 = a.coord.x, y0 = a.coord.y;
		int x1 = b.coord.x, y1 = b.coord.y;
		// dy is kept negative so err balances both axes. Tracing (0,0) to (2,1): err starts at 1,
		// the first step is diagonal since e2 is 2, the second moves x only, giving the IDs of
		// (0,0) and (1,1).
		int dx = Mathf.Abs(x1 - x0), sx = x0 < x1 ? 1 : -1;
		int dy = -Mathf.Abs(y1 - y0), sy = y0 < y1 ? 1 : -1;
		int err = dx + dy;
		while (true)
		{
			int id = GetNodeID(new TileCoord(x0, y0));
			// The end tile is tested before the loop stops, so a line into a blocked tile fails;
			// only the start tile is exempt.
			if (!IsWalkable(kind, id) && id != fromID)
				return null;
			if (x0 == x1 && y0 == y1)
				break;
			line.Add(id);

			int e2 = 2 * err;
			bool stepX = e2 >= dy;
			bool stepY = e2 <= dx;
			// 대각선으로 넘어갈 때 양 옆이 막혀 있으면 지나갈 수 없다
			if (stepX && stepY)
			{
				if (!IsWalkable(kind, GetNodeID(new TileCoord(x0 + sx, y0))) || !IsWalkable(kind, GetNodeID(new TileCoord(x0, y0 + sy))))
					return null;
			}
			if (stepX) { err += dy; x0 += sx; }
			if (stepY) { err += dx; y0 += sy; }
		}
		return line;
	}

	private List<int> AStar(eRsWalkableKind kind, int startID, int goalID)
	{
		int count = mNodes.Length;
		float[] g = new float[count];
		int[] parent = new int[count];
		bool[] closed = new bool[count];
		for (int i = 0; i < count; ++i)
		{
			g[i] = float.MaxValue;
			parent[i] = -1;
		}

		TileCoord goal = mNodes[goalID].coord;
		// Ordered by f, ties by smaller ID. A node may be queued again when its cost drops; older
		// entries are skipped through closed.
		SortedSet<(float f, int id)> open = new SortedSet<(float, int)>();
		g[startID] = 0.0f;
		open.Add((Heuristic(mNodes[startID].coord, goal), startID));

		while (open.Count > 0)
		{
			var current = open.Min;
			open.Remove(current);
			int id = current.id;
			if (closed[id])
				continue;
			closed[id] = true;

			if (id == goalID)
			{
				List<int> path = new List<int>();
				// The start's parent stays -1, which ends the walk back.
				for (int p = goalID; p >= 0; p = parent[p])
					path.Add(p);
				path.Reverse();
				return path;
			}

			TileCoord c = mNodes[id].coord;
			for (int d = 0; d < 8; ++d)
			{
				int nid = GetNodeID(new TileCoord(c.x + msDirX[d], c.y + msDirY[d]));
				if (nid < 0 || closed[nid] || !IsWalkable(kind, nid))
					continue;

				bool diagonal = d >= 4;
				if (diagonal)
				{
					if (!IsWalkable(kind, GetNodeID(new TileCoord(c.x + msDirX[d], c.y))) || !IsWalkable(kind, GetNodeID(new TileCoord(c.x, c.y + msDirY[d]))))
						continue;
				}

				float cost = g[id] + (diagonal ? 1.41421356f : 1.0f);
				if (cost < g[nid])
				{
					g[nid] = cost;
					parent[nid] = id;
					open.Add((cost + Heuristic(mNodes[nid].coord, goal), nid));
				}
			}
		}
		return null;
	}

	private static float Heuristic(TileCoord a, TileCoord b)
	{
		int dx = Mathf.Abs(a.x - b.x);
		int dy = Mathf.Abs(a.y - b.y);
		// Octile distance, matching the move costs on open ground: dx 3, dy 1 gives 3.414, two
		// straight steps and one diagonal.
		return Mathf.Max(dx, dy) + 0.41421356f * Mathf.Min(dx, dy);
	}
}
