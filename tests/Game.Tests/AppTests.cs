using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class AppTests
	{
		// A 5x5 field from (0,0): column x=2 is closed (MovableNot) except its top tile (2,4), and the
		// tile (1,2) holds a field object. Walkability comes from RsFieldTileInfo's own rules.
		static RsFieldTileInfo[] Field()
		{
			RsFieldTileInfo[] tiles = new RsFieldTileInfo[25];
			for (int i = 0; i < tiles.Length; ++i)
			{
				tiles[i] = new RsFieldTileInfo();
				tiles[i].coordinate = new TileCoord(i % 5, i / 5);
			}
			for (int y = 0; y < 4; ++y)
				tiles[2 + y * 5].StatusByArea = eRsTileStatus.MovableNot;
			tiles[1 + 2 * 5].StatusByObject = eRsTileStatus.RoomFloor;
			return tiles;
		}

		[Fact]
		public void CharactersWalkAroundClosedTilesAndObjectsToTheirTarget()
		{
			EngineLoop.Reset();
			RsFieldTileInfo[] tiles = Field();
			RsPathfinder2D finder = new GameObject("Field").AddComponent<RsPathfinder2D>();
			finder.Create2DMap(new TileCoord(0, 0), new TileCoord(5, 5), tiles);

			Assert.False(finder.IsWalkable(eRsWalkableKind.CharObject, new TileCoord(2, 1)));
			Assert.False(finder.IsWalkable(eRsWalkableKind.CharObject, new TileCoord(1, 2)));
			Assert.True(finder.IsWalkable(eRsWalkableKind.CharObject, new TileCoord(2, 4)));

			Dictionary<int, List<int>> path;
			Assert.True(finder.FindPath(eRsWalkableKind.CharObject, new TileCoord(0, 0), new TileCoord(4, 0), out path));

			// Nodes run from start to goal, and every tile crossed between them is walkable; the only
			// way over the closed column is its open top tile.
			List<int> nodes = new List<int>(path.Keys);
			Assert.Equal(0, nodes[0]);
			Assert.Equal(4, nodes[nodes.Count - 1]);
			List<int> crossed = new List<int>();
			foreach (KeyValuePair<int, List<int>> pair in path)
				crossed.AddRange(pair.Value);
			crossed.Add(4);
			foreach (int id in crossed)
				Assert.True(tiles[id].IsWalkable(eRsWalkableKind.CharObject), "tile " + id);
			Assert.Contains(2 + 4 * 5, crossed);

			// A closed target has no path; a path to where one stands is that one tile.
			Assert.False(finder.FindPath(eRsWalkableKind.CharObject, new TileCoord(0, 0), new TileCoord(2, 0), out path));
			Assert.True(finder.FindPath(eRsWalkableKind.CharObject, new TileCoord(3, 3), new TileCoord(3, 3), out path));
			Assert.Equal(new[] { 3 + 3 * 5 }, new List<int>(path.Keys).ToArray());

			// Closing the top tile and re-reading the tiles leaves no way over.
			tiles[2 + 4 * 5].StatusByArea = eRsTileStatus.MovableNot;
			finder.SettingWalkables(tiles);
			Assert.False(finder.FindPath(eRsWalkableKind.CharObject, new TileCoord(0, 0), new TileCoord(4, 0), out path));
		}
	}
}
