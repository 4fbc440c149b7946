// The game server's stand-in: the room (issue 15) - starting furniture, the room's name, zones.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>A new player's bag gets a sofa and a lamp; placed objects get ids above the field preset's.</summary>
        [LoginPart]
        void RoomLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.RoomGiven)
            {
                record.RoomGiven = true;
                record.NextObjectId = Math.Max(record.NextObjectId, 15000);
                AddStack(record, 15001, 1);
                AddStack(record, 15002, 1);
                login["userInfo"]["stackItemInventory"] = record.UserInfo()["stackItemInventory"].DeepClone();
            }
        }
    }
}
