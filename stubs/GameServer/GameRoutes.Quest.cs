// The game server's stand-in: quests, the login bonus, achievements and titles (answers from the
// player's record; the quest and bonus rows below mirror data/gamedata/quest.sql).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int StepShowCutScene = 30;
        const int StepGiveItem = 58;
        const int NotFoundQuest = 306001;
        const int LoginBonusSeq = 25001;
        const int MonthlyBonusSeq = 25002;

        /// <summary>Quest id: its steps (step id, step kind, item, count), rewards (reward type, value, item, count) and the quest given after it.</summary>
        static readonly Dictionary<int, int[][]> questSteps = new Dictionary<int, int[][]>
        {
            [25001] = new[] { new[] { 25001, StepShowCutScene, 0, 0 } },
            [25002] = new[] { new[] { 25002, StepGiveItem, 18302, 3 } },
        };
        static readonly Dictionary<int, int[][]> questRewards = new Dictionary<int, int[][]>
        {
            [25001] = new[] { new[] { 1, 10, 0, 0 }, new[] { 2, 100, 0, 0 }, new[] { 5, 0, 18201, 1 } },
            [25002] = new[] { new[] { 1, 20, 0, 0 }, new[] { 2, 150, 0, 0 } },
        };
        static readonly Dictionary<int, int> questNext = new Dictionary<int, int> { [25001] = 25002 };

        /// <summary>The weekly login bonus: item id and amount for each of the seven days.</summary>
        static readonly int[][] loginBonusDays =
        {
            new[] { 3001, 3 }, new[] { 3101, 1 }, new[] { 3001, 5 }, new[] { 3101, 2 }, new[] { 3001, 7 }, new[] { 3101, 3 }, new[] { 3001, 10 },
        };

        /// <summary>The monthly login bonus: the same item and amount each day of the month.</summary>
        static readonly int[] monthlyBonusDay = { 3101, 2 };

        [LoginPart]
        void QuestLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            foreach (int questId in questSteps.Keys)
            {
                if (!questNext.ContainsValue(questId))
                {
                    GiveQuest(record, questId);
                }
            }
            ((JsonObject)login["userInfo"])["quests"] = record.QuestsJson();
        }

        /// <summary>The quest put in the record, its steps not yet done (once only); null when it was given before.</summary>
        static JsonObject GiveQuest(PlayerRecord record, int questId)
        {
            if (!record.QuestsGiven.Add(questId))
            {
                return null;
            }
            JsonArray steps = new JsonArray();
            foreach (int[] step in questSteps[questId])
            {
                steps.Add(new JsonObject { ["questId"] = questId, ["stepId"] = step[0], ["stepType"] = step[1], ["state"] = 0, ["val"] = 0, ["modTime"] = GameServer.NowMilliseconds() });
            }
            return record.Quests[questId] = new JsonObject { ["questId"] = questId, ["state"] = 0, ["userQuestSteps"] = steps, ["readState"] = 0 };
        }

        static Reply WithChanges(JsonObject data, JsonObject changeQuest)
        {
            return Reply.Ok(new JsonObject { ["utcNow"] = GameServer.NowMilliseconds(), ["data"] = data, ["changeQuest"] = changeQuest });
        }

        /// <summary>
        /// The quest is read; the client reads a new quest after its cut scene has played, so the
        /// quest's cut-scene steps are done with it.
        /// </summary>
        [Route("quest/readQuest")]
        object ReadQuest(PlayerRecord record, JsonObject body)
        {
            int questId = Int(body, "questId");
            JsonObject quest;
            if (!record.Quests.TryGetValue(questId, out quest))
            {
                return Reply.Error(NotFoundQuest, "NOT_FOUND_QUEST");
            }
            quest["readState"] = 1;
            bool done = true;
            foreach (JsonNode step in (JsonArray)quest["userQuestSteps"])
            {
                if (Int((JsonObject)step, "stepType") == StepShowCutScene)
                {
                    step["state"] = 1;
                    step["val"] = 1;
                }
                done &= Int((JsonObject)step, "state") == 1;
            }
            quest["state"] = done ? 1 : 0;
            return WithChanges(new JsonObject { ["questId"] = questId }, new JsonObject { [questId.ToString()] = quest.DeepClone() });
        }

        [Route("quest/finish")]
        object FinishQuest(PlayerRecord record, JsonObject body)
        {
            int questId = Int(body, "questId");
            if (!record.Quests.Remove(questId))
            {
                return Reply.Error(NotFoundQuest, "NOT_FOUND_QUEST");
            }
            JsonObject handedIn = new JsonObject();
            foreach (int[] step in questSteps[questId])
            {
                if (step[1] == StepGiveItem)
                {
                    AddStack(record, step[2], -step[3]);
                    handedIn[step[2].ToString()] = step[3];
                }
            }
            JsonArray given = new JsonArray();
            foreach (int[] reward in questRewards[questId])
            {
                given.Add(GiveReward(record, reward[0], reward[1], reward[2], reward[3]));
            }
            // The NPCs met after this quest (NpcData: open type 1, the quest among its open values) are met now.
            foreach (long[] npc in DataRows("SELECT NpcId FROM NpcData WHERE NpcOpenType = 1 AND '|' || NpcOpenValue || '|' LIKE '%|' || @id || '|%'", "NpcData", questId))
            {
                record.NpcGfExp.TryAdd((int)npc[0], 0);
            }
            JsonObject changeQuest = null;
            int next;
            JsonObject nextQuest;
            if (questNext.TryGetValue(questId, out next) && (nextQuest = GiveQuest(record, next)) != null)
            {
                changeQuest = new JsonObject { [next.ToString()] = nextQuest.DeepClone() };
            }
            Reply reply = WithChanges(new JsonObject
            {
                ["finishedQuestId"] = questId,
                ["userExp"] = record.Exp,
                ["userLevel"] = record.Level,
                ["givenRewards"] = given,
                ["deletedDressroomItems"] = new JsonArray(),
                ["subratedUserStackItems"] = handedIn,
                ["finishedQuestIdByQuestGroupId"] = new JsonArray(),
                ["questGroupId"] = 0,
            }, changeQuest);
            reply.Content["changeAchieve"] = ChangedAchievements(record);
            return reply;
        }

        /// <summary>A reward (exp 1, gold 2, heart 3, cash 4, item 5) put in the record, as a GivenReward.</summary>
        static JsonObject GiveReward(PlayerRecord record, int type, int value, int itemId, int itemCnt)
        {
            JsonObject resource = new JsonObject { ["deltaExp"] = 0 };
            int priceType = -1;
            switch (type)
            {
                case 1: AddExp(record, value); resource["deltaExp"] = value; break;
                case 2: record.Gold += value; priceType = 0; break;
                case 3: record.Heart += value; priceType = 2; break;
                case 4: record.CashFree += value; priceType = 1; break;
                case 5:
                    int count;
                    record.StackItems.TryGetValue(itemId, out count);
                    record.StackItems[itemId] = count + itemCnt;
                    break;
            }
            if (priceType >= 0)
            {
                resource["changingMoneyInfoMap"] = new JsonObject { [priceType.ToString()] = new JsonObject { ["priceType"] = priceType, ["delta"] = value } };
            }
            return new JsonObject
            {
                ["reward"] = new JsonObject { ["rewardType"] = type, ["statusValue"] = value, ["itemId"] = itemId, ["itemCnt"] = itemCnt },
                ["addingUserItemResult"] = new JsonObject { ["itemId"] = itemId, ["itemCnt"] = itemCnt, ["resourceResult"] = resource },
            };
        }

        /// <summary>
        /// The day's login bonuses: the week's and the month's, each given once a UTC day (a "daily" and a
        /// "monthly" history with the day's place in its calendar) and sent to the post box as a mail, as
        /// the result window says; asked again the same day, no history. The game holds its start until
        /// the bonus windows are closed, so the stand-in gives bonuses only when GAMESERVER_LOGIN_BONUS=1.
        /// </summary>
        [Route("promotion/checkInGamePromotion")]
        JsonObject CheckInGamePromotion(PlayerRecord record, JsonObject body)
        {
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            JsonArray rewards = new JsonArray();
            if (record.LoginBonusDay != today && Environment.GetEnvironmentVariable("GAMESERVER_LOGIN_BONUS") == "1")
            {
                int day = record.LoginBonusCount % loginBonusDays.Length;
                record.LoginBonusDay = today;
                record.LoginBonusCount++;
                string month = DateTime.UtcNow.ToString("yyyy-MM");
                record.MonthlyBonusCount = record.MonthlyBonusMonth == month ? record.MonthlyBonusCount + 1 : 1;
                record.MonthlyBonusMonth = month;
                rewards.Add(LoginBonusReward(record, "daily", LoginBonusSeq, record.LoginBonusCount, day, loginBonusDays[day]));
                rewards.Add(LoginBonusReward(record, "monthly", MonthlyBonusSeq, record.MonthlyBonusCount, record.MonthlyBonusCount - 1, monthlyBonusDay));
            }
            JsonObject masters = new JsonObject { [LoginBonusSeq.ToString()] = LoginBonusMaster(LoginBonusSeq, loginBonusDays) };
            int[][] monthDays = new int[DateTime.DaysInMonth(DateTime.UtcNow.Year, DateTime.UtcNow.Month)][];
            Array.Fill(monthDays, monthlyBonusDay);
            masters[MonthlyBonusSeq.ToString()] = LoginBonusMaster(MonthlyBonusSeq, monthDays);
            return new JsonObject
            {
                ["month"] = DateTime.UtcNow.Month,
                ["rewards"] = rewards,
                ["dailyRewardHistory"] = new JsonArray(),
                ["dailyRewardMaster"] = masters,
            };
        }

        /// <summary>The day's bonus of one calendar, sent as a mail: its history row.</summary>
        JsonObject LoginBonusReward(PlayerRecord record, string type, int promotionSeq, int seq, int day, int[] item)
        {
            SendMail(record.PlayerId, "Login bonus", "Day " + (day + 1), item[0], item[1]);
            return new JsonObject
            {
                ["seq"] = seq,
                ["playerId"] = record.PlayerId,
                ["promotionSeq"] = promotionSeq,
                ["rewardItemId"] = item[0],
                ["rewardAmount"] = item[1],
                ["rewardCondition"] = (day + 1).ToString(),
                ["resultText"] = "{\"dailyLoopCount\":" + day + "}",
                ["promotionType"] = type,
                ["regTime"] = GameServer.NowMilliseconds(),
            };
        }

        /// <summary>A calendar's days: the item and amount of each.</summary>
        static JsonArray LoginBonusMaster(int promotionSeq, int[][] days)
        {
            JsonArray master = new JsonArray();
            for (int i = 0; i < days.Length; i++)
            {
                master.Add(new JsonObject
                {
                    ["seq"] = i + 1,
                    ["promotionSeq"] = promotionSeq,
                    ["rewardCondition"] = (i + 1).ToString(),
                    ["senderId"] = "1",
                    ["rewardItemId"] = days[i][0],
                    ["rewardAmount"] = days[i][1],
                    ["imageUrl"] = string.Empty,
                    ["title_kor"] = string.Empty,
                    ["title_eng"] = "Day " + (i + 1),
                    ["title_jpn"] = string.Empty,
                });
            }
            return master;
        }
    }
}
