// The game server's stand-in: answers to the game's own requests (myhome_game://, myhome_social://,
// myhome_chat://, myhome_chat2://). Content is {utcNow, data}; data echoes the request's fields and,
// for the requests below, what the player's record holds. No game rules: nothing is checked beyond
// the record existing (the shops' file charges the price a request carries). Store purchases (shop/iap/...) are refused: unpaid.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    /// <summary>
    /// Marks a method of GameRoutes (in a job's own file, GameRoutes.Job.cs) that answers the game
    /// request at this path below myhome_game://v1/ (or at this whole uri, e.g. myhome_social://...): JsonObject Name(PlayerRecord record, JsonObject body),
    /// returning the answer's data, or a Reply for an error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RouteAttribute : Attribute
    {
        public readonly string Path;

        public RouteAttribute(string path)
        {
            Path = path;
        }
    }

    /// <summary>
    /// Marks a method of GameRoutes that adds a job's part to the login answer and its pushes:
    /// void Name(PlayerRecord record, JsonObject login, List&lt;KeyValuePair&lt;string, JsonObject&gt;&gt; pushes).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LoginPartAttribute : Attribute
    {
    }

    public sealed partial class GameRoutes
    {
        const string Game = "myhome_game://v1/";

        readonly GameServer _server;
        readonly Dictionary<string, MethodInfo> _routes = new Dictionary<string, MethodInfo>();
        readonly List<MethodInfo> _loginParts = new List<MethodInfo>();

        public GameRoutes(GameServer server)
        {
            _server = server;
            foreach (MethodInfo method in typeof(GameRoutes).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (RouteAttribute route in method.GetCustomAttributes<RouteAttribute>())
                {
                    _routes[route.Path] = method;
                }
                if (method.GetCustomAttribute<LoginPartAttribute>() != null)
                {
                    _loginParts.Add(method);
                }
            }
        }

        object Call(MethodInfo method, params object[] args)
        {
            try
            {
                return method.Invoke(method.IsStatic ? null : this, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public Reply Answer(PlayerRecord record, string uri, JsonObject body)
        {
            JsonObject data = Echo(body);
            string path = uri.StartsWith(Game, StringComparison.Ordinal) ? uri.Substring(Game.Length) : null;

            if (path != null && path.StartsWith("shop/iap/", StringComparison.Ordinal))
            {
                // no store stands behind this server: no purchase is ever paid
                return Reply.Error(GameServer.BadRequest, "NOT_PAID");
            }

            MethodInfo handler;
            if (_routes.TryGetValue(path ?? uri, out handler))
            {
                object answer = Call(handler, record, body);
                if (answer is Reply)
                {
                    return (Reply)answer;
                }
                data = (JsonObject)answer ?? data;
            }

            switch (path)
            {
                case "session/login2":
                    if (!record.Created)
                    {
                        return Reply.Error(GameServer.UnknownUser, "UNKNOWN_USER");
                    }
                    JsonObject loginData = Login(record);
                    List<KeyValuePair<string, JsonObject>> pushes = LoginPushes(record);
                    foreach (MethodInfo part in _loginParts)
                    {
                        Call(part, record, loginData, pushes);
                    }
                    Reply login = Reply.Ok(new JsonObject { ["utcNow"] = GameServer.NowMilliseconds(), ["data"] = loginData });
                    login.Pushes = pushes;
                    return login;

                case "user/create":
                    CreateUser(record, body);
                    data = new JsonObject();
                    break;

                case "shop/get/seasonshopset":
                    data["seasonShopSetList"] = new JsonArray();
                    break;

                case "loading/getImages":
                    data["bannedWordUrl"] = _server.FilesUrl + GameServer.BannedWordFile;
                    break;

                case "field/objectList/get":
                    data["fieldObjects"] = record.FieldData()["myhomeFieldObjects"];
                    break;
            }

            return Reply.Ok(new JsonObject { ["utcNow"] = GameServer.NowMilliseconds(), ["data"] = data });
        }

        /// <summary>
        /// The request's own fields, without the transport's requestTime and retry flag.
        /// </summary>
        static JsonObject Echo(JsonObject body)
        {
            JsonObject data = body == null ? new JsonObject() : (JsonObject)body.DeepClone();
            data.Remove("requestTime");
            data.Remove("requestRetry");
            return data;
        }

        static JsonObject Login(PlayerRecord record)
        {
            DateTime now = DateTime.UtcNow;
            long untilMidnight = (long)(now.Date.AddDays(1) - now).TotalMilliseconds;
            return new JsonObject
            {
                ["userInfo"] = record.UserInfo(),
                ["userFieldData"] = record.FieldData(),
                ["userPopupPromotions"] = new JsonArray(),
                ["periodicQuests"] = new JsonArray(),
                ["periodicAchievements"] = new JsonArray(),
                ["luckyBoxes"] = new JsonArray(),
                ["dailyReset"] = false,
                ["intervalNextDailyReset"] = untilMidnight,
                ["dataVersion"] = string.Empty,
                ["isTestData"] = false,
            };
        }

        /// <summary>
        /// The player's state the game waits for after logging in, pushed as "login/...Gsm"
        /// messages right after the login answer.
        /// </summary>
        static List<KeyValuePair<string, JsonObject>> LoginPushes(PlayerRecord record)
        {
            List<KeyValuePair<string, JsonObject>> pushes = new List<KeyValuePair<string, JsonObject>>();
            Action<string, JsonObject> add = (name, body) => pushes.Add(new KeyValuePair<string, JsonObject>(Game + "login/" + name, body));
            add("GoodsDiscountRateInfoGsm", new JsonObject { ["goodsDiscountRateInfo"] = new JsonObject() });
            add("FriendInfosGsm", new JsonObject { ["npcs"] = new JsonArray(), ["friendInfos"] = new JsonArray() });
            add("BlockingIdsGsm", new JsonObject { ["blockingIds"] = new JsonArray() });
            add("BlockerIdsGsm", new JsonObject { ["blockerIds"] = new JsonArray() });
            add("UserRequestResultGsm", new JsonObject { ["userRequestResult"] = new JsonObject() });
            add("UserMarketSalesGsm", new JsonObject { ["sales"] = new JsonArray() });
            add("FoodInfosGsm", new JsonObject { ["foodInfos"] = new JsonArray() });
            add("UserAchievementInfoGsm", new JsonObject { ["userAchievementInfo"] = new JsonObject() });
            add("UserTutorialsGsm", new JsonObject { ["userTutorials"] = new JsonArray() });
            add("TimelineInfoGsm", new JsonObject { ["loginInfo"] = new JsonObject() });
            return pushes;
        }

        static readonly HashSet<string> accountFields = new HashSet<string>
        {
            "nickname", "kakaoUser", "kakaoUserId", "kakaoServiceUserId", "kakaoUUID", "welvevioUser", "welvevioPid", "fbUserId", "requestTime", "requestRetry",
        };

        static void CreateUser(PlayerRecord record, JsonObject body)
        {
            record.Nickname = GameServer.Text(body, "nickname") ?? string.Empty;
            record.Appearance = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> pair in body)
            {
                if (!accountFields.Contains(pair.Key))
                {
                    record.Appearance[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
                }
            }
            record.Created = true;
        }

        static int Int(JsonObject body, string key)
        {
            string text = GameServer.Text(body, key);
            int value;
            return int.TryParse(text, out value) ? value : 0;
        }

        static long Long(JsonObject body, string key)
        {
            string text = GameServer.Text(body, key);
            long value;
            return long.TryParse(text, out value) ? value : 0;
        }

        static bool Bool(JsonObject body, string key)
        {
            return GameServer.Text(body, key) == "true";
        }
    }
}
