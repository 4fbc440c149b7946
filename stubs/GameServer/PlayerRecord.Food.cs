// The game server's stand-in: what it keeps per player for food.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Who ate from this player's plates (UserFoodTableEx fields), in order.</summary>
        public List<JsonObject> FoodEaten = new List<JsonObject>();

        /// <summary>A new player's cookie plate was set out in the room.</summary>
        public bool FoodGiven;
    }
}
