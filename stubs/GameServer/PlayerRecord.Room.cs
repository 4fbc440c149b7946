// The game server's stand-in: what it keeps per player for the room (issue 15).
using System.Collections.Generic;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Set once the starting furniture has been given.</summary>
        public bool RoomGiven;

        /// <summary>The room's name, by field seq.</summary>
        public Dictionary<int, string> FieldNames = new Dictionary<int, string>();

        /// <summary>Opened zones (zone seq = zone id) beyond the first.</summary>
        public List<int> OpenZones = new List<int>();
    }
}
