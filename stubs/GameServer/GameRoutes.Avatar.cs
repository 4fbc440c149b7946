// The game server's stand-in: the avatar's requests (dress room, presets, dye, perfume, nickname).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        /// <summary>Words a nickname may not contain (answered with GS_WORD_NOTALLOW_INCLUDE).</summary>
        public static readonly string[] BannedWords = { "badword", "cheat" };

        const int WordNotAllowInclude = 100011;

        /// <summary>A new player's starting wardrobe (made-up ItemData rows 16001-16003) and dye (16011).</summary>
        static readonly int[] StartingDressroomItems = { 16001, 16002, 16003 };
        const int StartingDye = 16011;

        /// <summary>A new player's perfumes (made-up ItemData rows 16021-16024), one of each.</summary>
        static readonly int[] StartingPerfumes = { 16021, 16022, 16023, 16024 };

        [LoginPart]
        void AvatarLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (record.DressroomItems == null)
            {
                record.DressroomItems = new Dictionary<long, JsonObject>();
                foreach (int itemId in StartingDressroomItems)
                {
                    long id = record.NewObjectId();
                    record.DressroomItems[id] = new JsonObject
                    {
                        ["id"] = id, ["itemId"] = itemId, ["skinColorIdA"] = 0, ["skinColorIdB"] = 0,
                        ["isEquip"] = false, ["avatarId"] = 0, ["equipType"] = 0, ["slot"] = 0,
                    };
                }
                AddStack(record, StartingDye, 3);
                ((JsonObject)login["userInfo"])["stackItemInventory"][StartingDye.ToString()] = record.StackItem(StartingDye);
                foreach (int itemId in StartingPerfumes)
                {
                    AddStack(record, itemId, 1);
                    ((JsonObject)login["userInfo"])["stackItemInventory"][itemId.ToString()] = record.StackItem(itemId);
                }
            }
            JsonObject userInfo = (JsonObject)login["userInfo"];
            userInfo["itemConsumingBuffs"] = record.PerfumeList();
            userInfo["gameData"]["dressroomId"] = record.DressroomId;
            userInfo["dressroomItems"] = record.DressroomItemList(false);
            userInfo["equipedDressroomItems"] = record.DressroomItemList(true);
            userInfo["userAvatar"] = AvatarList(record)[record.AvatarInUse - 1].DeepClone();
            foreach (KeyValuePair<string, JsonNode> pair in (JsonObject)userInfo["userAvatar"])
            {
                if (pair.Key.EndsWith("Id") && pair.Key != "avatarId") userInfo["profile"][pair.Key] = pair.Value.DeepClone();
            }
        }

        /// <summary>The presets in id order; the first is the account's own look.</summary>
        static List<JsonObject> AvatarList(PlayerRecord record)
        {
            if (record.Avatars.Count == 0)
            {
                JsonObject first = new JsonObject { ["avatarId"] = 1, ["avatarName"] = "Avatar 1", ["isUse"] = true };
                foreach (string key in new[] { "characterId", "eyeColorId", "hairSkinId", "hairColorId", "clothSkinId", "bodyColorId", "faceSkinId" })
                {
                    first[key] = record.Appearance[key] == null ? 0 : record.Appearance[key].DeepClone();
                }
                record.Avatars[1] = first;
            }
            List<JsonObject> list = new List<JsonObject>();
            for (int id = 1; record.Avatars.ContainsKey(id); id++)
            {
                list.Add(record.Avatars[id]);
            }
            return list;
        }

        [Route("character/avatar/get/list")]
        JsonObject AvatarPresets(PlayerRecord record, JsonObject body)
        {
            JsonArray list = new JsonArray();
            foreach (JsonObject avatar in AvatarList(record))
            {
                list.Add(avatar.DeepClone());
            }
            return new JsonObject { ["userAvatarList"] = list };
        }

        /// <summary>A new preset from the request's look, charged from the next AvatarInventoryExpandData row.</summary>
        [Route("character/avatar/expand/slot")]
        object AddAvatarPreset(PlayerRecord record, JsonObject body)
        {
            int id = AvatarList(record).Count + 1;
            if (!Pay(record, (int)Data("AvatarInventoryExpandData", "AvatarId", id, "BuyPriceType"), Data("AvatarInventoryExpandData", "AvatarId", id, "BuyPriceValue")))
            {
                return NotEnoughMoney();
            }
            JsonObject avatar = (JsonObject)body["userAvatar"].DeepClone();
            avatar["avatarId"] = id;
            avatar["isUse"] = false;
            record.Avatars[id] = avatar;
            return new JsonObject { ["userAvatar"] = avatar.DeepClone(), ["userMoney"] = record.Money() };
        }

        /// <summary>Puts a preset in use: the look and the parts worn are that preset's.</summary>
        [Route("character/change")]
        JsonObject UseAvatarPreset(PlayerRecord record, JsonObject body)
        {
            JsonObject updated = new JsonObject();
            foreach (JsonObject avatar in AvatarList(record))
            {
                avatar["isUse"] = Int(avatar, "avatarId") == Int(body, "avatarId");
                if ((bool)avatar["isUse"]) record.AvatarInUse = Int(avatar, "avatarId");
                updated[avatar["avatarId"].ToString()] = avatar.DeepClone();
            }
            return new JsonObject { ["modifiedUserAvatarInfo"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = new JsonArray() } };
        }

        [Route("character/change/equipment")]
        JsonObject ChangeEquipment(PlayerRecord record, JsonObject body)
        {
            JsonArray changed = body["chagedEquipments"] as JsonArray ?? new JsonArray();
            foreach (JsonNode node in changed)
            {
                JsonObject item;
                if (node != null && record.DressroomItems.TryGetValue(Long((JsonObject)node, "oldItemId"), out item))
                {
                    item["isEquip"] = false;
                    item["avatarId"] = 0;
                    item["slot"] = 0;
                }
            }
            foreach (JsonNode node in changed)
            {
                JsonObject item;
                if (node != null && record.DressroomItems.TryGetValue(Long((JsonObject)node, "newItemId"), out item))
                {
                    item["isEquip"] = true;
                    item["avatarId"] = record.AvatarInUse;
                    item["slot"] = Int((JsonObject)node, "newSlot");
                }
            }
            JsonArray sold = body["sellDressroomItemIds"] as JsonArray ?? new JsonArray();
            foreach (JsonNode node in sold)
            {
                long id;
                if (node != null && long.TryParse(node.ToString(), out id))
                {
                    record.DressroomItems.Remove(id);
                }
            }
            return new JsonObject
            {
                ["decoInfo"] = new JsonObject(),
                ["money"] = record.Money(),
                ["chagedEquipments"] = changed.DeepClone(),
                ["sellDressroomItemIds"] = sold.DeepClone(),
            };
        }

        /// <summary>A dye gives the first colour of its list (ItemData.DyeColorIdList) and is used up.</summary>
        [Route("item/change/color")]
        JsonObject ChangeColor(PlayerRecord record, JsonObject body)
        {
            int dyeItemId = Int(body, "dyeItemId");
            string colors = DataText("ItemData", "ItemId", dyeItemId, "DyeColorIdList") ?? "0";
            int colorId = int.Parse(colors.Split('|')[0]);
            JsonObject item;
            if (record.DressroomItems.TryGetValue(Long(body, "dressroomItemId"), out item))
            {
                item[Bool(body, "dyeColorA") ? "skinColorIdA" : "skinColorIdB"] = colorId;
            }
            AddStack(record, dyeItemId, -1);
            JsonObject data = Echo(body);
            data["colorId"] = colorId;
            return data;
        }

        /// <summary>A perfume is put on for its ItemData.BuffTime seconds (taking off the one the request names) and used up.</summary>
        [Route("item/use/buff")]
        object UsePerfume(PlayerRecord record, JsonObject body)
        {
            int itemId = Int(body, "itemId");
            int have;
            record.StackItems.TryGetValue(itemId, out have);
            if (have <= 0)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            record.Perfumes.Remove(Int(body, "removeItemId"));
            long now = GameServer.NowMilliseconds();
            record.Perfumes[itemId] = new JsonObject
            {
                ["playerId"] = record.PlayerId, ["itemGroupId"] = Data("ItemData", "ItemId", itemId, "BuffItemGroupId"), ["itemId"] = itemId,
                ["startTime"] = now, ["endTime"] = now + Data("ItemData", "ItemId", itemId, "BuffTime") * 1000, ["isDisplayExpired"] = false,
                ["regTime"] = now, ["modTime"] = now,
            };
            AddStack(record, itemId, -1);
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            if (record.StackItems.ContainsKey(itemId)) updated[itemId.ToString()] = record.StackItem(itemId);
            else removed.Add(itemId);
            return new JsonObject
            {
                ["stackItemInfo"] = new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed },
                ["itemConsumingBuffInfo"] = record.PerfumeList(),
            };
        }

        [Route("item/remove/buff")]
        JsonObject RemovePerfume(PlayerRecord record, JsonObject body)
        {
            record.Perfumes.Remove(Int(body, "itemId"));
            return new JsonObject { ["itemConsumingBuffInfo"] = record.PerfumeList() };
        }

        /// <summary>The dress room grows to the requested DressroomExpandData row, charged its price.</summary>
        [Route("user/dressroomItemInventory/expand")]
        object ExpandDressroom(PlayerRecord record, JsonObject body)
        {
            int id = Int(body, "dressroomId");
            if (!Pay(record, (int)Data("DressroomExpandData", "DressroomId", id, "BuyPriceType"), Data("DressroomExpandData", "DressroomId", id, "BuyPriceValue")))
            {
                return NotEnoughMoney();
            }
            record.DressroomId = id;
            return new JsonObject { ["money"] = record.Money(), ["dressroomId"] = id };
        }

        [Route("user/change/nickname")]
        JsonObject ChangeNickname(PlayerRecord record, JsonObject body)
        {
            string nickname = GameServer.Text(body, "nickname") ?? string.Empty;
            foreach (string word in BannedWords)
            {
                if (nickname.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return new JsonObject { ["errorCode"] = WordNotAllowInclude, ["bannedWord"] = word, ["money"] = record.Money() };
                }
            }
            record.Nickname = nickname;
            return new JsonObject { ["errorCode"] = 0, ["bannedWord"] = string.Empty, ["money"] = record.Money() };
        }
    }
}
