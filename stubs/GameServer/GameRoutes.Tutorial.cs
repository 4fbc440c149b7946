// The game server's stand-in: a new player's nickname check and the tutorial's save points and rewards.
// Save points and rewards are read from the game data files (TutorialSavePoint, TutorialReward).
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int NicknameTaken = 100012;

        [Route("user/profile/checkNickname")]
        JsonObject CheckNickname(PlayerRecord record, JsonObject body)
        {
            string nickname = GameServer.Text(body, "nickname") ?? string.Empty;
            JsonObject data = new JsonObject { ["errorCode"] = 0, ["nickname"] = nickname, ["bannedWord"] = string.Empty };
            foreach (string word in BannedWords)
            {
                if (nickname.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    data["errorCode"] = WordNotAllowInclude;
                    data["bannedWord"] = word;
                    return data;
                }
            }
            foreach (PlayerRecord other in _server.Players())
            {
                if (other != record && other.Created && other.Nickname == nickname)
                {
                    data["errorCode"] = NicknameTaken;
                    data["bannedWord"] = nickname;
                }
            }
            return data;
        }

        [LoginPart]
        void TutorialLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            JsonArray list = new JsonArray();
            foreach (JsonObject saved in record.Tutorials)
            {
                list.Add(saved.DeepClone());
            }
            int i = pushes.FindIndex(p => p.Key.EndsWith("login/UserTutorialsGsm", StringComparison.Ordinal));
            pushes[i] = new KeyValuePair<string, JsonObject>(pushes[i].Key, new JsonObject { ["userTutorials"] = list });
        }

        /// <summary>Keeps the save point, gives its reward once, and marks the tutorials whose save points are all reached.</summary>
        [Route("user/tutorial/save")]
        JsonObject SaveTutorial(PlayerRecord record, JsonObject body)
        {
            int savePointId = Int(body, "savePointId");
            int tutorialId = (int)Data("TutorialSavePoint", "SavePointId", savePointId, "TutorialId");
            int rewardId = (int)Data("TutorialSavePoint", "SavePointId", savePointId, "TutorialRewardId");
            JsonObject added = new JsonObject();
            JsonObject updated = new JsonObject();
            bool popUp = false;
            if (!record.Tutorials.Exists(t => Int(t, "savePointId") == savePointId))
            {
                record.Tutorials.Add(new JsonObject
                {
                    ["playerId"] = record.PlayerId, ["savePointId"] = savePointId, ["tutorialId"] = tutorialId,
                    ["rewardId"] = rewardId, ["regTime"] = GameServer.NowMilliseconds(),
                });
                if (rewardId > 0)
                {
                    string isPopup = DataText("TutorialReward", "TutorialRewardId", rewardId, "IsPopup");
                    popUp = isPopup == "True" || isPopup == "1";
                    record.Gold += Data("TutorialReward", "TutorialRewardId", rewardId, "Reward_Gold");
                    record.Heart += (int)Data("TutorialReward", "TutorialRewardId", rewardId, "Reward_Heart");
                    record.CashFree += (int)Data("TutorialReward", "TutorialRewardId", rewardId, "Reward_Cash");
                    string[] items = (DataText("TutorialReward", "TutorialRewardId", rewardId, "Reward_Items") ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries);
                    string[] amounts = (DataText("TutorialReward", "TutorialRewardId", rewardId, "Reward_Item_Amount") ?? string.Empty).Split('|');
                    for (int i = 0; i < items.Length; i++)
                    {
                        int itemId = int.Parse(items[i]);
                        bool had = record.StackItems.ContainsKey(itemId);
                        AddStack(record, itemId, i < amounts.Length ? int.Parse(amounts[i]) : 1);
                        (had ? updated : added)[itemId.ToString()] = record.StackItem(itemId);
                    }
                }
            }
            record.CompletedAllTutorial = TutorialsComplete(record);
            return new JsonObject
            {
                ["savePointId"] = savePointId,
                ["completedAllTutorial"] = record.CompletedAllTutorial,
                ["popUp"] = popUp,
                ["money"] = record.Money(),
                ["dressroom"] = new JsonArray(),
                ["stackItemInventory"] = new JsonObject { ["added"] = added, ["updated"] = updated, ["removed"] = new JsonArray() },
                ["userPopupPromotions"] = new JsonArray(),
            };
        }

        /// <summary>0 while the main tutorial (1) has save points left, 2 when every tutorial's are reached, else 1.</summary>
        static int TutorialsComplete(PlayerRecord record)
        {
            bool main = true, all = true;
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + GameDataFile("TutorialSavePoint") + ";Read Only=True;Pooling=False"))
            {
                connection.Open();
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT SavePointId, TutorialId FROM TutorialSavePoint";
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int savePointId = reader.GetInt32(0);
                            if (!record.Tutorials.Exists(t => Int(t, "savePointId") == savePointId))
                            {
                                all = false;
                                main &= reader.GetInt32(1) != 1;
                            }
                        }
                    }
                }
            }
            return all ? 2 : main ? 1 : 0;
        }
    }
}
