// The game server's stand-in: the square's chat session - who is in which channel; each
// join, leave, chat line and action is handed to the others in the channel as a ChatCsm push.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const string Chat = "myhome_chat2://v1/chat/";
        static readonly object squareLock = new object();
        static long squareMessageId = 27000;

        [Route("square/get/chatStatus")]
        JsonObject SquareChatStatus(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["isJoinable"] = true };
        }

        [Route(Chat + "channel/rejoin")]
        JsonObject SquareRejoin(PlayerRecord record, JsonObject body)
        {
            return SquareJoin(record, body);
        }

        [Route(Chat + "channel/join")]
        JsonObject SquareJoin(PlayerRecord record, JsonObject body)
        {
            int channel = Int(body, "channelId");
            lock (squareLock)
            {
                if (record.SquareChannel != 0 && record.SquareChannel != channel)
                {
                    SquareLeave(record, new JsonObject());
                }
                record.SquareChannel = channel == 0 ? 1 : channel;
                JsonObject location = new JsonObject { ["locationX"] = Int(body, "locationX"), ["locationY"] = Int(body, "locationY") };
                record.SquarePlayer = new JsonObject
                {
                    ["playerId"] = record.PlayerId,
                    ["channelId"] = record.SquareChannel,
                    ["nickname"] = GameServer.Text(body, "nickname"),
                    ["properties"] = body["properties"] == null ? new JsonObject() : body["properties"].DeepClone(),
                    ["joinTime"] = GameServer.NowMilliseconds(),
                    ["location"] = location,
                };
                SquarePush(record, 1, new JsonObject { ["player"] = record.SquarePlayer.DeepClone() }, false);
                JsonObject info = SquareChannelInfo(record, body);
                info["myLocation"] = location.DeepClone();
                return info;
            }
        }

        /// <summary>Leaves the channel named (none named: the one she is in); after a change the client leaves the old one, already left at the join.</summary>
        [Route(Chat + "channel/leave")]
        JsonObject SquareLeave(PlayerRecord record, JsonObject body)
        {
            int channel = Int(body, "channelId");
            lock (squareLock)
            {
                if (channel != 0 && channel != record.SquareChannel)
                {
                    return new JsonObject();
                }
                if (record.SquareChannel != 0)
                {
                    SquarePush(record, 2, new JsonObject { ["leavePlayerId"] = record.PlayerId }, false);
                }
                record.SquareChannel = 0;
                return new JsonObject();
            }
        }

        [Route(Chat + "get/channelInfo")]
        JsonObject SquareChannelInfo(PlayerRecord record, JsonObject body)
        {
            JsonArray players = new JsonArray();
            foreach (PlayerRecord other in SquareMembers(record.SquareChannel))
            {
                players.Add(other.SquarePlayer.DeepClone());
            }
            return new JsonObject
            {
                ["channelId"] = record.SquareChannel,
                ["messageId"] = squareMessageId,
                ["playerInfos"] = players,
                ["maxChannelMemberSize"] = 100,
                ["channelObject"] = new JsonObject(),
            };
        }

        /// <summary>A chat line goes to everyone in the channel, the sender too (its own list shows it from the push).</summary>
        [Route(Chat + "send/message")]
        JsonObject SquareMessage(PlayerRecord record, JsonObject body)
        {
            long id = SquarePush(record, 3, new JsonObject { ["message"] = GameServer.Text(body, "message") }, true);
            return new JsonObject { ["messageId"] = id };
        }

        [Route(Chat + "send/action")]
        JsonObject SquareAction(PlayerRecord record, JsonObject body)
        {
            string type = GameServer.Text(body, "type");
            JsonObject location = body["location"] as JsonObject;
            if (type == "Emotion")
            {
                SquarePush(record, 5, new JsonObject { ["emotionId"] = GameServer.Text(body, "emotionId"), ["targetPlayerId"] = GameServer.Text(body, "targetPlayerId") }, true);
            }
            else if (type == "Move" && location != null && record.SquarePlayer != null)
            {
                record.SquarePlayer["location"] = location.DeepClone();
                SquarePush(record, 0, new JsonObject { ["location"] = location.DeepClone() }, false);
            }
            else if (type == "CheckIn" || type == "CheckOut")
            {
                SquarePush(record, type == "CheckIn" ? 6 : 7, new JsonObject { ["objectId"] = GameServer.Text(body, "objectId") }, false);
            }
            return new JsonObject();
        }

        [Route(Chat + "player/modifyPlayer")]
        JsonObject SquareModify(PlayerRecord record, JsonObject body)
        {
            if (record.SquarePlayer != null && body["properties"] != null)
            {
                record.SquarePlayer["properties"] = body["properties"].DeepClone();
                SquarePush(record, 8, new JsonObject { ["player"] = record.SquarePlayer.DeepClone() }, false);
            }
            return new JsonObject();
        }

        [Route(Chat + "player/syncLocation")]
        JsonObject SquareSync(PlayerRecord record, JsonObject body)
        {
            return new JsonObject();
        }

        [Route(Chat + "get/messages")]
        JsonObject SquareMessages(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["messges"] = new JsonArray() };
        }

        List<PlayerRecord> SquareMembers(int channel)
        {
            return _server.Players().FindAll(p => channel != 0 && p.SquareChannel == channel && p.SquarePlayer != null);
        }

        /// <summary>Pushes one ChatMessage2 (type: Move 0, Join 1, Leave 2, Message 3, Emotion 5, ...) to the channel.</summary>
        long SquarePush(PlayerRecord sender, int type, JsonObject csm, bool toSender)
        {
            long id = System.Threading.Interlocked.Increment(ref squareMessageId);
            csm["messageId"] = id;
            csm["channelId"] = sender.SquareChannel;
            csm["senderId"] = sender.PlayerId;
            csm["sendTime"] = GameServer.NowMilliseconds();
            JsonObject push = new JsonObject { ["messages"] = new JsonArray(new JsonObject { ["type"] = type, ["jsonCsm"] = csm.ToJsonString() }) };
            foreach (PlayerRecord other in SquareMembers(sender.SquareChannel))
            {
                if ((toSender || other != sender) && _server.Push(other.PlayerId, Chat + "ChatCsm", (JsonObject)push.DeepClone()) == 0)
                {
                    other.SquareChannel = 0;    // gone offline: no longer in the channel
                }
            }
            return id;
        }
    }
}
