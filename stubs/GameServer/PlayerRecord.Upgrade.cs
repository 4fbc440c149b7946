// The game server's stand-in: what it keeps per player for upgrading placed objects.
namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The new player's cooking table has been placed.</summary>
        public bool CookingTableGiven;
    }
}
