// The game server's stand-in: friends (follows), blocks, visits and profiles, kept across the players it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        PlayerRecord Other(JsonObject body, string key)
        {
            return _server.FindPlayer(GameServer.Text(body, key));
        }

        /// <summary>The other player's brief profile, with the word of the day kept here.</summary>
        static JsonObject FriendProfile(PlayerRecord other)
        {
            JsonObject profile = other.WithProfileFields(other.Profile());
            profile["todayWord"] = other.TodayWord;
            return profile;
        }

        /// <summary>FriendInfo of another player as this one sees it: FOLLOW, FRIEND (both follow), FOLLOWED, BLOCK or none.</summary>
        static JsonObject FriendInfo(PlayerRecord record, PlayerRecord other)
        {
            int relation = record.Blocks.Contains(other.PlayerId) ? 4 : other.Blocks.Contains(record.PlayerId) ? 5
                : record.Follows.Contains(other.PlayerId) ? (other.Follows.Contains(record.PlayerId) ? 2 : 1)
                : other.Follows.Contains(record.PlayerId) ? 3 : 0;
            int hearts;
            other.HeartsFrom.TryGetValue(record.PlayerId, out hearts);
            return new JsonObject
            {
                ["npc"] = false,
                ["briefProfile"] = FriendProfile(other),
                ["profile"] = FriendProfile(other),
                ["socialInfo"] = new JsonObject
                {
                    ["playerId"] = other.PlayerId,
                    ["relationType"] = relation,
                    ["contents"] = new JsonObject { ["favorite"] = false, ["todayHeartCount"] = hearts, ["heartTime"] = 0, ["visitTime"] = 0 },
                    ["regTime"] = 0,
                },
            };
        }

        JsonArray Followed(PlayerRecord record)
        {
            JsonArray infos = new JsonArray();
            foreach (string id in record.Follows)
            {
                PlayerRecord other = _server.FindPlayer(id);
                if (other != null)
                    infos.Add(FriendInfo(record, other));
            }
            return infos;
        }

        static JsonArray Ids(IEnumerable<string> ids)
        {
            return new JsonArray(ids.Select(id => (JsonNode)id).ToArray());
        }

        [LoginPart]
        void FriendLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            ((JsonObject)login["userInfo"]["profile"])["todayWord"] = record.TodayWord;
            Dictionary<string, JsonObject> mine = new Dictionary<string, JsonObject>
            {
                ["FriendInfosGsm"] = new JsonObject { ["npcs"] = new JsonArray(), ["friendInfos"] = Followed(record) },
                ["BlockingIdsGsm"] = new JsonObject { ["blockingIds"] = Ids(record.Blocks) },
                ["BlockerIdsGsm"] = new JsonObject { ["blockerIds"] = Ids(_server.Players().Where(p => p.Blocks.Contains(record.PlayerId)).Select(p => p.PlayerId)) },
            };
            for (int i = 0; i < pushes.Count; i++)
            {
                string name = pushes[i].Key.Substring(pushes[i].Key.LastIndexOf('/') + 1);
                if (mine.ContainsKey(name))
                    pushes[i] = new KeyValuePair<string, JsonObject>(pushes[i].Key, mine[name]);
            }
        }

        [Route("social/getRelations")]
        JsonObject GetRelations(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["npcs"] = new JsonArray(), ["followInfos"] = Followed(record), ["recommended"] = null };
        }

        [Route("promotion/getInviteFriendPromotion")]
        JsonObject GetInviteFriendPromotion(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["inviteFriendRewardMaster"] = new JsonArray(), ["invitingCount"] = 0 };
        }

        /// <summary>Players whose nickname holds the searched text.</summary>
        [Route("social/searchFriend")]
        JsonObject SearchFriend(PlayerRecord record, JsonObject body)
        {
            string text = GameServer.Text(body, "nickname") ?? string.Empty;
            JsonArray found = new JsonArray();
            foreach (PlayerRecord other in _server.Players())
            {
                if (other.Created && other.Nickname != null && other.Nickname.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    found.Add(FriendProfile(other));
            }
            return new JsonObject { ["userProfiles"] = found };
        }

        [Route("social/follow")]
        JsonObject Follow(PlayerRecord record, JsonObject body)
        {
            PlayerRecord other = Other(body, "objectPlayerId");
            if (other == null)
                return new JsonObject { ["success"] = false, ["reason"] = 3 };
            if (other.Blocks.Contains(record.PlayerId))
                return new JsonObject { ["success"] = false, ["reason"] = 2 };
            record.Follows.Add(other.PlayerId);
            return new JsonObject { ["success"] = true, ["reason"] = 0, ["friendInfo"] = FriendInfo(record, other) };
        }

        [Route("social/unfollow")]
        JsonObject Unfollow(PlayerRecord record, JsonObject body)
        {
            record.Follows.Remove(GameServer.Text(body, "objectPlayerId") ?? string.Empty);
            return new JsonObject();
        }

        /// <summary>Blocking ends the follows both ways.</summary>
        [Route("social/block")]
        JsonObject Block(PlayerRecord record, JsonObject body)
        {
            PlayerRecord other = Other(body, "objectPlayerId");
            if (other != null)
            {
                record.Blocks.Add(other.PlayerId);
                record.Follows.Remove(other.PlayerId);
                other.Follows.Remove(record.PlayerId);
            }
            return new JsonObject { ["success"] = other != null, ["reason"] = 0 };
        }

        [Route("social/unblock")]
        JsonObject Unblock(PlayerRecord record, JsonObject body)
        {
            record.Blocks.Remove(GameServer.Text(body, "objectPlayerId") ?? string.Empty);
            return new JsonObject();
        }

        [Route("social/getBlockInfos")]
        JsonObject GetBlockInfos(PlayerRecord record, JsonObject body)
        {
            JsonArray profiles = new JsonArray();
            foreach (string id in record.Blocks)
            {
                PlayerRecord other = _server.FindPlayer(id);
                if (other != null)
                    profiles.Add(FriendProfile(other));
            }
            return new JsonObject { ["briefProfiles"] = profiles };
        }

        [Route("social/getFriendInfo")]
        object GetFriendInfo(PlayerRecord record, JsonObject body)
        {
            PlayerRecord other = Other(body, "objectPlayerId");
            if (other == null)
                return Reply.Error(GameServer.UnknownUser, "UNKNOWN_USER");
            return new JsonObject { ["friendInfo"] = FriendInfo(record, other), ["todayVisitCount"] = 0, ["equipedDressroomItems"] = new JsonArray() };
        }

        /// <summary>A visit: the other player's profile and relation, and its room as it keeps it.</summary>
        [Route("social/visit")]
        object Visit(PlayerRecord record, JsonObject body)
        {
            PlayerRecord other = Other(body, "targetUserId");
            if (other == null)
                return Reply.Error(GameServer.UnknownUser, "UNKNOWN_USER");
            return new JsonObject
            {
                ["info"] = FriendInfo(record, other),
                ["visiteeMarketId"] = other.MarketId,
                ["todayVisitCount"] = 0,
                ["userFieldData"] = other.FieldData(),
                ["equipments"] = new JsonArray(),
                ["harvestedFriendHeart"] = new JsonArray(record.HeartsTaken.Where(h => (string)h["friendId"] == other.PlayerId).Select(h => h.DeepClone()).ToArray()),
                ["foodTable"] = new JsonArray(),
                ["playerRequests"] = new JsonArray(),
                ["sales"] = Copy(other.Sales),
                ["greetings"] = GreetingsOf(other),
            };
        }
   
        /// <summary>A heart taken from a friend's growing heart plant: the taker's hearts grow, the owner keeps who took them.</summary>
        [Route("field/heart/harvest")]
        object HarvestHeart(PlayerRecord record, JsonObject body)
        {
            PlayerRecord owner = Other(body, "ownerId");
            long id = Long(body, "fieldObjectId");
            JsonObject plot = null;
            if (owner == null || !owner.FieldObjects.TryGetValue(id, out plot) || Int(plot, "farmingDataId") == 0)
                return Reply.Error(GameServer.BadRequest, "NO_HEART");
            int hearts = int.Parse((DataText("FarmData", "FarmId", Int(plot, "farmingDataId"), "HBRewHeartCntList") ?? "0").Split('|')[0]);
            record.Heart += hearts;
            int given;
            owner.HeartsFrom.TryGetValue(record.PlayerId, out given);
            owner.HeartsFrom[record.PlayerId] = given + hearts;
            JsonObject info = new JsonObject
            {
                ["friendId"] = owner.PlayerId, ["friendFieldObjectId"] = id, ["heartCnt"] = hearts,
                ["itemIds"] = string.Empty, ["itemIdList"] = new JsonArray(), ["itemCounts"] = string.Empty, ["itemCountList"] = new JsonArray(),
            };
            record.HeartsTaken.Add(info);
            return new JsonObject
            {
                ["heartCountOnToday"] = record.HeartsTaken.Count,
                ["harvestHeartInfo"] = info.DeepClone(),
                ["money"] = record.Money(),
                ["stackItemInventory"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = new JsonObject(), ["removed"] = new JsonArray() },
            };
        }
    }
}
