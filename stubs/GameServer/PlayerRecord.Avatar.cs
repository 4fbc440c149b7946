// The game server's stand-in: the avatar's part of a player's record (dress room items, presets, perfumes).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>Dress room items by item id (UserDressroomItem fields); null until the first login gives the starting ones.</summary>
        public Dictionary<long, JsonObject> DressroomItems;

        /// <summary>Avatar presets by avatar id (UserAvatar fields).</summary>
        public Dictionary<int, JsonObject> Avatars = new Dictionary<int, JsonObject>();

        /// <summary>Perfumes worn, by item id (UserItemConsumingBuff fields).</summary>
        public Dictionary<int, JsonObject> Perfumes = new Dictionary<int, JsonObject>();

        public int AvatarInUse = 1;

        /// <summary>The dress room's DressroomExpandData row.</summary>
        public int DressroomId = 1;

        public JsonObject PerfumeList()
        {
            JsonObject perfumes = new JsonObject();
            foreach (KeyValuePair<int, JsonObject> pair in Perfumes)
            {
                perfumes[pair.Key.ToString()] = pair.Value.DeepClone();
            }
            return perfumes;
        }

        public JsonObject DressroomItemList(bool equipedOnly)
        {
            JsonObject items = new JsonObject();
            foreach (KeyValuePair<long, JsonObject> pair in DressroomItems ?? new Dictionary<long, JsonObject>())
            {
                if (!equipedOnly || ((bool)pair.Value["isEquip"] && (int)pair.Value["avatarId"] == AvatarInUse))
                {
                    items[pair.Key.ToString()] = pair.Value.DeepClone();
                }
            }
            return items;
        }
    }
}
