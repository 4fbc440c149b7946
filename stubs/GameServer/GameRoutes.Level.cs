// The game server's stand-in: the player's level. Exp added by crafting, harvests, requests and
// quest rewards raises the level past each LevelTable threshold (UserExp) reached; each new level pays its
// RewCashValue and is told to the client in the answer's levelUpInfos.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>Exp added; the levels whose threshold it reaches are taken and kept for the answer's levelUpInfos.</summary>
        static void AddExp(PlayerRecord record, long exp)
        {
            record.Exp += exp;
            string next;
            while ((next = DataText("LevelTable", "UserLevel", record.Level + 1, "UserExp")) != null && record.Exp >= long.Parse(next))
            {
                record.Level++;
                int cash = (int)Data("LevelTable", "UserLevel", record.Level, "RewCashValue");
                record.CashFree += cash;
                record.LevelUpInfos.Add(new JsonObject
                {
                    ["level"] = record.Level, ["exp"] = record.Exp, ["userMoney"] = record.Money(),
                    ["reward"] = new JsonObject { ["rewardType"] = 4, ["statusValue"] = cash, ["itemId"] = 0, ["itemCnt"] = 0 },
                    ["addedCollectFieldObjects"] = new JsonArray(), ["userPopupPromotions"] = new JsonArray(),
                });
            }
        }

        /// <summary>The answer with the levels taken during its request (levelUpInfos beside its data).</summary>
        static Reply WithLevelUps(PlayerRecord record, Reply reply)
        {
            if (record != null && record.LevelUpInfos.Count > 0 && reply.Content != null)
            {
                reply.Content["levelUpInfos"] = record.LevelUpInfos;
                record.LevelUpInfos = new JsonArray();
            }
            return reply;
        }
    }
}
