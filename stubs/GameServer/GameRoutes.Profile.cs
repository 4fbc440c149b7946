// The game server's stand-in: the profile - gender and birthday, the greetings a visitor
// reads, and the profile photos: the upload URLs name the server's own /files/ (GameServer.Files.cs),
// where the client puts the picture and anyone gets it back.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        [LoginPart]
        void ProfileLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            record.WithProfileFields((JsonObject)login["userInfo"]["profile"]);
        }

        /// <summary>Gender and birthday of user/profile/set, kept.</summary>
        static void SetProfileFields(PlayerRecord record, JsonObject body, JsonObject profile)
        {
            record.Gender = Int(body, "gender");
            record.Birthday = Long(body, "birthday");
            record.ShowBirthday = Bool(body, "showBirthDay");
            record.WithProfileFields(profile);
        }

        JsonArray GreetingsOf(PlayerRecord record)
        {
            JsonArray list = new JsonArray();
            foreach (JsonObject greeting in record.Greetings.Values)
            {
                list.Add(greeting.DeepClone());
            }
            return list;
        }

        [Route("user/getGreetings")]
        JsonObject GetGreetings(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["greetings"] = GreetingsOf(_server.FindPlayer(GameServer.Text(body, "playerId")) ?? record) };
        }

        [Route("user/setGreetings")]
        JsonObject SetGreetings(PlayerRecord record, JsonObject body)
        {
            foreach (JsonNode greeting in body["greetings"] as JsonArray ?? new JsonArray())
            {
                record.Greetings[Int((JsonObject)greeting, "typeValue")] = (JsonObject)greeting.DeepClone();
            }
            return new JsonObject { ["greetings"] = GreetingsOf(record) };
        }

        /// <summary>One greeting (index 1..3) of one type.</summary>
        [Route("user/setGreeting")]
        JsonObject SetGreeting(PlayerRecord record, JsonObject body)
        {
            int type = Int(body, "greetingType");
            JsonObject greeting;
            if (!record.Greetings.TryGetValue(type, out greeting))
            {
                greeting = record.Greetings[type] = new JsonObject { ["typeValue"] = type, ["greeting1"] = string.Empty, ["greeting2"] = string.Empty, ["greeting3"] = string.Empty };
            }
            greeting["greeting" + Int(body, "index")] = GameServer.Text(body, "greeting") ?? string.Empty;
            return new JsonObject();
        }

        [Route("game/getImageUploadUrl")]
        JsonObject GetImageUploadUrl(PlayerRecord record, JsonObject body)
        {
            return new JsonObject
            {
                ["uploadUrl"] = _server.FilesUrl + GameServer.Text(body, "requestedKey"),
                ["uploadThumbUrl"] = _server.FilesUrl + GameServer.Text(body, "requestedThumbKey"),
            };
        }

        static int PhotoSlot(JsonObject body)
        {
            int slot = Int(body, "profileIndex");
            return slot < 1 ? 1 : slot > 5 ? 5 : slot;
        }

        /// <summary>The uploaded file becomes the slot's photo (and the main one when asked).</summary>
        [Route("user/profile/setProfileImage")]
        JsonObject SetProfileImage(PlayerRecord record, JsonObject body)
        {
            int slot = PhotoSlot(body);
            record.PhotoUrls[slot] = _server.FilesUrl + GameServer.Text(body, "filename");
            if (Bool(body, "main") || record.MainPhoto == 0)
            {
                record.MainPhoto = slot;
            }
            return new JsonObject { ["profileImageUri"] = record.PhotoUrls[slot] };
        }

        [Route("user/profile/changeMainProfileImage")]
        JsonObject ChangeMainProfileImage(PlayerRecord record, JsonObject body)
        {
            int slot = PhotoSlot(body);
            if (record.PhotoUrls[slot].Length > 0)
            {
                record.MainPhoto = slot;
            }
            return new JsonObject { ["mainProfileImageUri"] = record.PhotoUrls[record.MainPhoto] };
        }

        /// <summary>The slot is emptied; a deleted main photo passes to the first slot still filled (0: none).</summary>
        [Route("user/profile/deleteProfileImage")]
        JsonObject DeleteProfileImage(PlayerRecord record, JsonObject body)
        {
            int slot = PhotoSlot(body);
            record.PhotoUrls[slot] = string.Empty;
            if (record.MainPhoto == slot)
            {
                record.MainPhoto = 0;
                for (int i = 5; i >= 1; i--)
                {
                    if (record.PhotoUrls[i].Length > 0)
                    {
                        record.MainPhoto = i;
                    }
                }
            }
            return new JsonObject { ["mainProfileIndex"] = record.MainPhoto };
        }
    }
}
