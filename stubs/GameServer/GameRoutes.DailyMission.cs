// The game server's stand-in: the day's missions (the rows below mirror data/gamedata/dailymission.sql and guidebook.sql).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int InvalidParam = 301001;
        const int MissionOpenLevel = 1;
        const int StepCollectProgress = 65;
        const int StepHaveItem = 5;

        /// <summary>Mission id: board id, step type, target value, reward type, reward value (and the item a have-item step counts).</summary>
        static readonly Dictionary<int, int[]> dailyMissions = new Dictionary<int, int[]>
        {
            [25701] = new[] { 25701, StepLevelUp, 1, 2, 30 },
            [25702] = new[] { 25702, StepHaveItem, 3, 3, 2, 18302 },
            [25803] = new[] { 25700, StepCollectProgress, 2, 2, 30 },
        };

        /// <summary>The board reward (type, value) once every mission's reward is taken.</summary>
        static readonly int[] dailyMissionBoardReward = { 4, 5 };

        /// <summary>The day's missions start again each UTC day; they end at the next midnight.</summary>
        static long DailyMissionTime(PlayerRecord record)
        {
            DateTime now = DateTime.UtcNow;
            string today = now.ToString("yyyy-MM-dd");
            if (record.DailyMissionDay != today)
            {
                record.DailyMissionDay = today;
                record.DailyMissionsRewarded.Clear();
                record.DailyMissionBoardRewarded = false;
            }
            return (long)(now.Date.AddDays(1) - DateTime.UnixEpoch).TotalMilliseconds;
        }

        /// <summary>A mission's state: progress from the record (like the achievements), rewarded once taken.</summary>
        static int DailyMissionState(PlayerRecord record, int missionId, out long progress)
        {
            int[] row = dailyMissions[missionId];
            progress = Math.Min(row[1] == StepLevelUp ? record.Level : row[1] == StepHaveItem ? record.StackItems.GetValueOrDefault(row[5]) : record.StackItems.Count(item => item.Value > 0 && Data("BookCollection", "ReqItemId", item.Key, "BookId") != 0), row[2]);
            return record.DailyMissionsRewarded.Contains(missionId) ? 2 : progress >= row[2] ? 1 : 0;
        }

        static JsonObject DailyMissionInfo(PlayerRecord record)
        {
            long missionTime = DailyMissionTime(record);
            JsonObject steps = new JsonObject();
            foreach (KeyValuePair<int, int[]> mission in dailyMissions)
            {
                long progress;
                int state = DailyMissionState(record, mission.Key, out progress);
                steps[mission.Key.ToString()] = new JsonObject { ["missionTime"] = missionTime, ["boardId"] = mission.Value[0], ["missionId"] = mission.Key, ["missionType"] = 0, ["stepType"] = mission.Value[1], ["state"] = state, ["val"] = progress };
            }
            int boardState = record.DailyMissionBoardRewarded ? 2 : record.DailyMissionsRewarded.Count == dailyMissions.Count ? 1 : 0;
            return new JsonObject
            {
                ["userDailyMission"] = new JsonObject { ["missionTime"] = missionTime, ["openLevel"] = MissionOpenLevel, ["state"] = boardState },
                ["userDailyMissionSteps"] = steps,
            };
        }

        [LoginPart]
        void DailyMissionLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            login["userDailyMissionInfo"] = DailyMissionInfo(record);
        }

        [Route("mission/get")]
        JsonObject GetDailyMission(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["userDailyMissionInfo"] = DailyMissionInfo(record) };
        }

        /// <summary>A done mission's reward, given once.</summary>
        [Route("mission/receiveEachReward")]
        object ReceiveDailyMissionReward(PlayerRecord record, JsonObject body)
        {
            int missionId = Int(body, "missionId");
            long missionTime = DailyMissionTime(record), progress;
            if (!dailyMissions.ContainsKey(missionId) || DailyMissionState(record, missionId, out progress) != 1)
            {
                return Reply.Error(InvalidParam, "INVALID_PARAM");
            }
            record.DailyMissionsRewarded.Add(missionId);
            int[] row = dailyMissions[missionId];
            JsonArray given = new JsonArray { GiveReward(record, row[3], row[4], 0, 0) };
            return new JsonObject
            {
                ["userExp"] = record.Exp, ["userLevel"] = record.Level, ["givenRewards"] = given, ["missionTime"] = missionTime, ["missionId"] = missionId,
                ["deletedDressroomItems"] = new JsonArray(), ["subratedUserStackItems"] = new JsonObject(),
            };
        }

        /// <summary>The board's reward once every mission's reward is taken, given once a day.</summary>
        [Route("mission/receiveCompleteReward")]
        object ReceiveDailyMissionBoardReward(PlayerRecord record, JsonObject body)
        {
            long missionTime = DailyMissionTime(record);
            if (record.DailyMissionBoardRewarded || record.DailyMissionsRewarded.Count != dailyMissions.Count)
            {
                return Reply.Error(InvalidParam, "INVALID_PARAM");
            }
            record.DailyMissionBoardRewarded = true;
            JsonArray given = new JsonArray { GiveReward(record, dailyMissionBoardReward[0], dailyMissionBoardReward[1], 0, 0) };
            return new JsonObject { ["userExp"] = record.Exp, ["userLevel"] = record.Level, ["givenRewards"] = given, ["missionTime"] = missionTime };
        }
    }
}
