// The game server's stand-in: what it keeps per player for the bag.
namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The bag's row of InventoryExpandData (its slot count); the rows are 0-based.</summary>
        public int InventoryId = 0;

        /// <summary>Set once the starting bag has been given.</summary>
        public bool BagGiven;
    }
}
