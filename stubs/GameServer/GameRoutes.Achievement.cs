// The game server's stand-in: achievements and titles (the rows below mirror data/gamedata/achievement.sql).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int NotFoundAchieve = 306101;
        const int StepLevelUp = 12;
        const int StepFinishQuest = 29;

        /// <summary>Achievement id: step type, target value, reward type, reward value.</summary>
        static readonly Dictionary<int, int[]> achievements = new Dictionary<int, int[]>
        {
            [25501] = new[] { StepLevelUp, 1, 2, 50 },
            [25502] = new[] { StepFinishQuest, 1, 3, 5 },
        };

        /// <summary>The achievement as the record stands: progress from the record, completed once it reaches the target.</summary>
        static JsonObject UserAchievement(PlayerRecord record, int achieveId)
        {
            int[] row = achievements[achieveId];
            long progress = row[0] == StepLevelUp ? record.Level : record.QuestsGiven.Count - record.Quests.Count;
            int state;
            if (!record.AchieveStates.TryGetValue(achieveId, out state) && progress >= row[1])
            {
                record.AchieveStates[achieveId] = state = 1;
            }
            return new JsonObject { ["achieveId"] = achieveId, ["state"] = state, ["stepType"] = row[0], ["progressId"] = achieveId, ["progressValue"] = System.Math.Min(progress, row[1]), ["targetValue"] = row[1] };
        }

        static JsonObject AchievementInfo(PlayerRecord record)
        {
            JsonObject[] maps = { new JsonObject(), new JsonObject(), new JsonObject(), new JsonObject() };
            foreach (int achieveId in achievements.Keys)
            {
                JsonObject achievement = UserAchievement(record, achieveId);
                maps[Int(achievement, "state")][achieveId.ToString()] = achievement;
            }
            return new JsonObject
            {
                ["processingUserAchievementMap"] = maps[0],
                ["completedUserAchievementMap"] = maps[1],
                ["rewardedUserAchievementMap"] = maps[2],
                ["endedUserAchievementMap"] = maps[3],
            };
        }

        /// <summary>Achievements that became completed with this request, for a reply's changeAchieve.</summary>
        static JsonObject ChangedAchievements(PlayerRecord record)
        {
            JsonObject changed = new JsonObject();
            foreach (int achieveId in achievements.Keys)
            {
                bool known = record.AchieveStates.ContainsKey(achieveId);
                JsonObject achievement = UserAchievement(record, achieveId);
                if (!known && record.AchieveStates.ContainsKey(achieveId))
                {
                    changed[achieveId.ToString()] = achievement;
                }
            }
            return changed;
        }

        [LoginPart]
        void AchievementLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            ((JsonObject)((JsonObject)login["userInfo"])["profile"])["titleId"] = record.TitleId;
            for (int i = 0; i < pushes.Count; i++)
            {
                if (pushes[i].Key.EndsWith("login/UserAchievementInfoGsm"))
                {
                    pushes[i] = new KeyValuePair<string, JsonObject>(pushes[i].Key, new JsonObject { ["userAchievementInfo"] = AchievementInfo(record) });
                }
            }
        }

        [Route("achievement/get")]
        JsonObject GetAchievement(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["userAchievementInfo"] = AchievementInfo(record) };
        }

        /// <summary>A completed achievement's reward is given once; it is then rewarded and its title can be used.</summary>
        [Route("achievement/finish")]
        object FinishAchievement(PlayerRecord record, JsonObject body)
        {
            int achieveId = Int(body, "achieveId");
            int state;
            if (!achievements.ContainsKey(achieveId) || !record.AchieveStates.TryGetValue(achieveId, out state) || state != 1)
            {
                return Reply.Error(NotFoundAchieve, "NOT_FOUND_ACHIEVE");
            }
            record.AchieveStates[achieveId] = 2;
            int[] row = achievements[achieveId];
            return new JsonObject { ["userExp"] = record.Exp, ["userLevel"] = record.Level, ["givenReward"] = GiveReward(record, row[2], row[3], 0, 0) };
        }

        /// <summary>The profile's editable fields: the nickname, the title in use and the word of the day.</summary>
        [Route("user/profile/set")]
        JsonObject SetProfile(PlayerRecord record, JsonObject body)
        {
            record.TitleId = Int(body, "titleId");
            record.Nickname = GameServer.Text(body, "nickname") ?? record.Nickname;
            record.TodayWord = GameServer.Text(body, "todayWords") ?? record.TodayWord;
            JsonObject profile = record.Profile();
            profile["titleId"] = record.TitleId;
            profile["todayWord"] = record.TodayWord;
            SetProfileFields(record, body, profile);
            return new JsonObject { ["profile"] = profile };
        }
    }
}
