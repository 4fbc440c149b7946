// The game server's stand-in: coupons. A made-up coupon code's items arrive as mail in the
// player's post box; the codes a player has used are kept in the record.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int CouponDuplicated = 700002;
        const int CouponInvalid = 700000;   // none of the code's coupon errors: it shows the invalid-code message

        /// <summary>The coupon codes: item id and count (two lucky tickets).</summary>
        static readonly Dictionary<string, int[]> Coupons = new Dictionary<string, int[]>
        {
            ["LUCKY2TICKETS"] = new[] { LuckyTicketItemId, 2 },
        };

        [Route("coupon/useCoupon")]
        object UseCoupon(PlayerRecord record, JsonObject body)
        {
            string code = GameServer.Text(body, "code") ?? string.Empty;
            int[] item;
            if (!Coupons.TryGetValue(code, out item))
            {
                return new JsonObject { ["errorCode"] = CouponInvalid };
            }
            if (!record.UsedCoupons.Add(code))
            {
                return new JsonObject { ["errorCode"] = CouponDuplicated };
            }
            SendMail(record.PlayerId, "Coupon", "Your coupon's gift.", item[0], item[1]);
            return new JsonObject { ["errorCode"] = 0 };
        }
    }
}
