// The game server's stand-in: what it keeps per player for farming and crafting.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Set once the home's plots are placed (they are field objects; a plant is kept on its plot's object).</summary>
        public bool PlotsPlaced;

        /// <summary>Set once the starting seeds have been given.</summary>
        public bool SeedsGiven;

        /// <summary>Reserved farmings (a mine's queue) by field object id, in the form of UserReservedFarmingData.</summary>
        public Dictionary<long, JsonArray> Reservations = new Dictionary<long, JsonArray>();

        /// <summary>The slot rows opened on objects (a mine's second slot), by field object id, in the form of UserFarmSlotData.</summary>
        public Dictionary<long, JsonObject> FarmSlots = new Dictionary<long, JsonObject>();

        /// <summary>The opened slot rows as the login's userFarmSlotDataMap.</summary>
        public JsonObject FarmSlotData()
        {
            return ByObject(FarmSlots);
        }

        /// <summary>The reserved farmings as the login's reservedFarmDataList.</summary>
        public JsonObject ReservedFarmData()
        {
            return ByObject(Reservations);
        }

        /// <summary>A map by field object id, as the login sends one.</summary>
        static JsonObject ByObject<T>(Dictionary<long, T> byObject) where T : JsonNode
        {
            JsonObject map = new JsonObject();
            foreach (KeyValuePair<long, T> pair in byObject)
            {
                map[pair.Key.ToString()] = pair.Value.DeepClone();
            }
            return map;
        }
    }
}
