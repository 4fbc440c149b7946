// The game server's stand-in: what it keeps per player for the bag (issue 17).
namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The bag's row of InventoryExpandData (its slot count).</summary>
        public int InventoryId = 1;

        /// <summary>Set once the starting bag has been given.</summary>
        public bool BagGiven;
    }
}
