using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class NpcTests
	{
		const string Npc = "MainRoom/ObjectPoolManager/NPC_Handler/npc_merchant";
		readonly GameFixture m_Game;

		public NpcTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void MerchantVisitsTheRoomAndIsTouched()
		{
			string text = m_Game.Run("show " + Npc, "touch " + Npc);
			Assert.Contains("field pressed " + Npc + " (RsObjectChar)", text);
		}
	}
}
