// The game server's stand-in: the guest book - entries kept in the host's record, written by
// the host or another player, edited, removed, answered (comment); the host's activity (entries by others).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const string GuestBookUri = "myhome_social://v1/guestbook/";

        [Route("timeline/writeGuestBook")]
        object WriteGuestBook(PlayerRecord record, JsonObject body)
        {
            PlayerRecord host = _server.FindPlayer(GameServer.Text(body, "hostId")) ?? record;
            long now = GameServer.NowMilliseconds();
            JsonObject book = new JsonObject
            {
                ["guestBookId"] = host.PlayerId + "-gb" + host.NextGuestBookNo++,
                ["hostId"] = host.PlayerId,
                ["guestId"] = record.PlayerId,
                ["playerId"] = record.PlayerId,
                ["nickname"] = record.Nickname ?? string.Empty,
                ["level"] = record.Level,
                ["state"] = 0,
                ["type"] = GameServer.Text(body, "type") ?? "GENERAL",
                ["content"] = GameServer.Text(body, "content") ?? string.Empty,
                ["regTime"] = now,
                ["modTime"] = now,
                ["comment"] = string.Empty,
                ["commentTime"] = 0,
            };
            host.GuestBooks.Add(book);
            if (host != record)
            {
                host.GuestBookNotices.Add(new JsonObject
                {
                    ["noticeSeq"] = now,
                    ["playerId"] = host.PlayerId,
                    ["noticeGroup"] = 1,
                    ["noticeType"] = 1,
                    ["noticeState"] = 0,
                    ["contentId"] = book["guestBookId"].DeepClone(),
                    ["combinedCount"] = 1,
                    ["modTime"] = now,
                    ["noticePlayerId"] = record.PlayerId,
                    ["noticePlayerNickname"] = record.Nickname ?? string.Empty,
                    ["noticePlayerLevel"] = record.Level,
                    ["noticeProfileUrl"] = string.Empty,
                });
            }
            return new JsonObject { ["guestBook"] = book.DeepClone() };
        }

        [Route(GuestBookUri + "getGuestNotice")]
        object GetGuestNotice(PlayerRecord record, JsonObject body)
        {
            PlayerRecord host = _server.FindPlayer(GameServer.Text(body, "hostId")) ?? record;
            JsonObject notice = host.GuestBooks.Find(b => GameServer.Text(b, "type") == "NOTICE");
            return new JsonObject { ["guestBook"] = notice == null ? null : notice.DeepClone() };
        }

        [Route(GuestBookUri + "getGuestBooks")]
        object GetGuestBooks(PlayerRecord record, JsonObject body)
        {
            PlayerRecord host = _server.FindPlayer(GameServer.Text(body, "hostId")) ?? record;
            JsonArray books = new JsonArray();
            int offset = Int(body, "offset");
            for (int i = host.GuestBooks.Count - 1 - offset; i >= 0; i--)
            {
                if (GameServer.Text(host.GuestBooks[i], "type") != "NOTICE")
                {
                    books.Add(host.GuestBooks[i].DeepClone());
                }
            }
            return new JsonObject { ["guestBooks"] = books };
        }

        [Route(GuestBookUri + "getGuestBook")]
        object GetOneGuestBook(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["guestBook"] = FindGuestBook(GameServer.Text(body, "guestBookId"))?.DeepClone() };
        }

        [Route(GuestBookUri + "modifyGuestBook")]
        object ModifyGuestBook(PlayerRecord record, JsonObject body)
        {
            JsonObject book = FindGuestBook(GameServer.Text(body, "guestBookId"));
            if (book == null)
            {
                return Reply.Error(GameServer.NotFound, "NOT_FOUND");
            }
            book["content"] = GameServer.Text(body, "content") ?? string.Empty;
            book["modTime"] = GameServer.NowMilliseconds();
            return new JsonObject { ["guestBook"] = book.DeepClone(), ["errCode"] = 0 };
        }

        [Route(GuestBookUri + "removeGuestBook")]
        object RemoveGuestBook(PlayerRecord record, JsonObject body)
        {
            string id = GameServer.Text(body, "guestBookId");
            foreach (PlayerRecord player in _server.Players())
            {
                player.GuestBooks.RemoveAll(b => GameServer.Text(b, "guestBookId") == id);
            }
            return new JsonObject { ["guestBookId"] = id };
        }

        [Route(GuestBookUri + "removeAllGuestBook")]
        object RemoveAllGuestBook(PlayerRecord record, JsonObject body)
        {
            record.GuestBooks.RemoveAll(b => GameServer.Text(b, "type") != "NOTICE");
            return new JsonObject();
        }

        [Route(GuestBookUri + "modifyGuestBookComment")]
        object ModifyGuestBookComment(PlayerRecord record, JsonObject body)
        {
            return WriteGuestBookComment(record, body);
        }

        [Route(GuestBookUri + "writeGuestBookComment")]
        object WriteGuestBookComment(PlayerRecord record, JsonObject body)
        {
            JsonObject book = FindGuestBook(GameServer.Text(body, "guestBookId"));
            if (book == null)
            {
                return Reply.Error(GameServer.NotFound, "NOT_FOUND");
            }
            book["comment"] = GameServer.Text(body, "comment") ?? string.Empty;
            book["commentTime"] = GameServer.NowMilliseconds();
            return new JsonObject { ["guestBook"] = book.DeepClone(), ["errCode"] = 0 };
        }

        [Route(GuestBookUri + "removeGuestBookComment")]
        object RemoveGuestBookComment(PlayerRecord record, JsonObject body)
        {
            JsonObject book = FindGuestBook(GameServer.Text(body, "guestBookId"));
            if (book != null)
            {
                book["comment"] = string.Empty;
                book["commentTime"] = 0;
            }
            return new JsonObject();
        }

        [Route(GuestBookUri + "getUnreadCount")]
        object GetGuestBookUnreadCount(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["count"] = 0 };
        }

        [Route(GuestBookUri + "getGuestBookPlayerNoticeCount")]
        object GetGuestBookNoticeCount(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["playerNoticeCount"] = record.GuestBookNotices.FindAll(n => Int(n, "noticeState") == 0).Count };
        }

        [Route(GuestBookUri + "getGuestBookPlayerNotices")]
        object GetGuestBookNotices(PlayerRecord record, JsonObject body)
        {
            JsonArray notices = new JsonArray();
            for (int i = record.GuestBookNotices.Count - 1 - Int(body, "offset"); i >= 0; i--)
            {
                notices.Add(record.GuestBookNotices[i].DeepClone());
                record.GuestBookNotices[i]["noticeState"] = 1;
            }
            return new JsonObject { ["playerNotices"] = notices };
        }

        JsonObject FindGuestBook(string id)
        {
            foreach (PlayerRecord player in _server.Players())
            {
                JsonObject book = player.GuestBooks.Find(b => GameServer.Text(b, "guestBookId") == id);
                if (book != null)
                {
                    return book;
                }
            }
            return null;
        }
    }
}
