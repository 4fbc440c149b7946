using UnityEngine;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class FieldTouchTests
	{
		readonly GameFixture m_Game;

		public FieldTouchTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void TouchOnFurnitureReachesIt()
		{
			Assert.Contains("field pressed MainRoom/ObjectManager/obj_chair (RsPlacementObject)", m_Game.Run("touch MainRoom/ObjectManager/obj_chair"));
		}

		// the field's own screen-to-tile lookup, through the main camera's projection, finds the tile a point was drawn on
		[Fact]
		public void ScreenPointOfATileFindsThatTile()
		{
			RsFieldTileMgr tiles = RsFieldTileMgr.Get;
			TileCoord coord = new TileCoord(8, 8);
			Vector3 screen = Camera.main.WorldToScreenPoint(tiles.GetWorldPosByTileCoord(coord) + tiles.TileCenterDir);
			TileCoord found = tiles.GetTileCoordByScreenPos(screen);
			Assert.Equal((8, 8), (found.x, found.y));
		}
	}
}
