// The game server's stand-in: what it keeps per player for pets.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Pets (UserPetInfo fields) by pet uid; a caught pet is temporary until kept.</summary>
        public Dictionary<long, JsonObject> Pets = new Dictionary<long, JsonObject>();

        /// <summary>The pet things a new player gets (treats in the bag, a pet nest in the room) were given.</summary>
        public bool PetGiven;
    }
}
