// The game server's stand-in: what it keeps per player for upgrading placed objects (issue 17).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Preset objects (not in FieldObjects) being or having been upgraded, by field object id.</summary>
        public Dictionary<long, JsonObject> Upgraded = new Dictionary<long, JsonObject>();
    }
}
