// The game server's stand-in: what it keeps per player for the room (issue 15).
namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Set once the starting furniture has been given.</summary>
        public bool RoomGiven;
    }
}
