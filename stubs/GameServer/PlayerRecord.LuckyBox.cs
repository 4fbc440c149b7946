// The game server's stand-in: what it keeps per player for the lucky boxes.
using System.Collections.Generic;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>M-points, earned by opening lucky boxes and changed for their goods.</summary>
        public long MPoint;

        /// <summary>Set once the starting lucky ticket has been given.</summary>
        public bool TicketGiven;

        /// <summary>The coupon codes this player has used (coupon/useCoupon).</summary>
        public HashSet<string> UsedCoupons = new HashSet<string>();

        /// <summary>The game's own key/value data (user/setEtcDatum): key1 -> key2 -> value.</summary>
        public Dictionary<string, Dictionary<string, string>> EtcData = new Dictionary<string, Dictionary<string, string>>();
    }
}
