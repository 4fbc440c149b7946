// The game server's stand-in: what it keeps per player for farming and crafting (issue 18).
namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Set once the home's plots are placed (they are field objects; a plant is kept on its plot's object).</summary>
        public bool PlotsPlaced;

        /// <summary>Set once the starting seeds have been given.</summary>
        public bool SeedsGiven;
    }
}
