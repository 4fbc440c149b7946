// The game server's stand-in: the post box and the options' gift setting. Mail is the SDK's messages (GameServer's
// message boxes); taking a mail's items puts them in the player's record and deletes the mail.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int TargetObjectEmpty = 302000;

        /// <summary>A new player's first login brings two mails with items.</summary>
        [LoginPart]
        void PostLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.PostGiven)
            {
                record.PostGiven = true;
                SendMail(record.PlayerId, "Welcome!", "A gift for your new home.", 26001, 3);
                SendMail(record.PlayerId, "Welcome!", "Seeds for your garden.", 26002, 5);
            }
            login["userInfo"]["profile"]["presentAllowType"] = record.PresentAllowType;
        }

        [Route("user/setPresentAllowType")]
        object SetPresentAllowType(PlayerRecord record, JsonObject body)
        {
            record.PresentAllowType = Int(body, "presentAllowType");
            return new JsonObject();
        }

        public string SendMail(string playerId, string title, string body, int itemId, int count)
        {
            JsonArray items = new JsonArray(new JsonObject { ["itemId"] = itemId.ToString(), ["itemCode"] = itemId.ToString(), ["quantity"] = count });
            return _server.SendMessage(playerId, "system", title, body, null, items);
        }

        [Route("messageBox/getAttachedBenefit")]
        object TakeMail(PlayerRecord record, JsonObject body)
        {
            JsonObject benefit = TakeBenefit(record, GameServer.Text(body, "messageId"));
            if (benefit == null)
            {
                return Reply.Error(TargetObjectEmpty, "TARGET_OBJECT_EMPTY");
            }
            return new JsonObject { ["attachedBenefit"] = benefit, ["userMoney"] = record.Money(), ["userExp"] = record.Exp, ["userLevel"] = record.Level };
        }

        [Route("messageBox/getAttachedBenefits")]
        object TakeAllMail(PlayerRecord record, JsonObject body)
        {
            JsonArray ids = body["messageIds"] as JsonArray ?? new JsonArray();
            if (ids.Count == 0)
            {
                return Reply.Error(TargetObjectEmpty, "TARGET_OBJECT_EMPTY");
            }
            JsonArray benefits = new JsonArray();
            JsonArray failed = new JsonArray();
            foreach (JsonNode id in ids)
            {
                JsonObject benefit = TakeBenefit(record, id == null ? null : id.ToString());
                if (benefit != null) { benefits.Add(benefit); } else { failed.Add(id == null ? null : id.DeepClone()); }
            }
            return new JsonObject { ["attachedBenefits"] = benefits, ["failedMessageIds"] = failed, ["userMoney"] = record.Money(), ["userExp"] = record.Exp, ["userLevel"] = record.Level };
        }

        /// <summary>The notice bar's notice: one made-up notice, shown at once.</summary>
        [Route("notice/simple/get")]
        object SimpleNotice(PlayerRecord record, JsonObject body)
        {
            long now = GameServer.NowMilliseconds();
            JsonObject notice = new JsonObject { ["seq"] = 26001, ["content"] = "Spring festival: flower seeds in the shop!", ["state"] = 1, ["beginTime"] = now, ["endTime"] = now + 24L * 3600 * 1000 };
            return new JsonObject { ["immediatelyNotice"] = notice };
        }

        /// <summary>Takes the mail and gives its first item; null when there is no such mail.</summary>
        JsonObject TakeBenefit(PlayerRecord record, string messageId)
        {
            JsonObject message = _server.TakeMessage(record.PlayerId, messageId);
            JsonArray items = message == null ? null : message["items"] as JsonArray;
            if (items == null || items.Count == 0)
            {
                return null;
            }
            int itemId = Int((JsonObject)items[0], "itemCode");
            int count = Int((JsonObject)items[0], "quantity");
            AddStack(record, itemId, count);
            return new JsonObject
            {
                ["messageId"] = messageId,
                ["itemId"] = itemId,
                ["itemAmount"] = count,
                ["state"] = "success",
                ["addingUserItemResult"] = new JsonObject { ["itemId"] = itemId, ["itemCnt"] = count, ["ids"] = new JsonArray() },
            };
        }
    }
}
