// The game server's stand-in: what it keeps per player for the profile: gender and birthday,
// greetings, and the profile photos (URLs of files put below the server's /files/).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        public int Gender;
        public long Birthday;
        public bool ShowBirthday;

        /// <summary>Greetings by type (1 heart, 2 food): UserGreeting fields; none until first set.</summary>
        public Dictionary<int, JsonObject> Greetings = new Dictionary<int, JsonObject>();

        /// <summary>The photos' URLs by slot 1..5 ("" when empty), and the main slot (0: none).</summary>
        public string[] PhotoUrls = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        public int MainPhoto;

        /// <summary>The kept profile fields, added to a UserProfile answer.</summary>
        public JsonObject WithProfileFields(JsonObject profile)
        {
            profile["gender"] = Gender;
            profile["birthday"] = Birthday;
            profile["showBirthday"] = ShowBirthday;
            profile["greetingSetting"] = Greetings.Count > 0;
            profile["profileUrl"] = PhotoUrls[MainPhoto];
            for (int i = 1; i <= 5; i++)
            {
                profile["profile" + i + "Url"] = PhotoUrls[i];
            }
            return profile;
        }
    }
}
