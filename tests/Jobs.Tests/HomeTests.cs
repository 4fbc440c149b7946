using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class HomeTests
	{
		readonly GameFixture m_Game;

		public HomeTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void HomeScreenShowsMyHome()
		{
			Assert.Contains("Window_RoomTop(Clone)/Title  \"My Home\"", m_Game.Run("show"));
		}
	}
}
