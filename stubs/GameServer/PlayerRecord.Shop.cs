// The game server's stand-in: what the shops and lucky boxes keep per player.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>M-points got from lucky boxes, spent on M-point goods.</summary>
        public int MPoint;

        /// <summary>Gifts this player sent, newest last.</summary>
        public List<JsonObject> SentGifts = new List<JsonObject>();

        /// <summary>Takes price gold from the player; false (nothing taken) when it is short.</summary>
        public bool Pay(long price)
        {
            if (price > Gold)
            {
                return false;
            }
            Gold -= price;
            return true;
        }

        public void AddStackItem(int itemId, int count)
        {
            int have;
            StackItems.TryGetValue(itemId, out have);
            StackItems[itemId] = have + count;
        }
    }
}
