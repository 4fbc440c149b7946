// The game server's stand-in: a WebSocket server on 127.0.0.1 speaking the session format that
// src/Valrinor sends (JSON arrays [uri, header, body]; replies carry the request's txNo and a body
// {status, desc, content}; pushes come unasked under "push://v2/online/onMessage"), plus the two
// HTTP calls of the SDK (device token, infodesk). It keeps one record per player in memory and
// answers each game request with SUCCESS and data built from the request and that record. It
// applies no game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        public const int Success = 200;
        public const int BadRequest = 400;
        public const int AuthFailure = 401;
        public const int NotFound = 404;
        public const int UnknownUser = 301101;

        public const string SessionPath = "/session";
        public const string InfodeskPath = "/infodesk";
        public const string OpenApiPath = "/openapi";
        public const string PushUri = "push://v2/online/onMessage";

        /// <summary>Services whose requests this stand-in answers; any other uri is NotFound.</summary>
        static readonly string[] gameServices = { "myhome_game://", "myhome_social://", "myhome_chat://", "myhome_chat2://" };

        readonly object _lock = new object();
        readonly Dictionary<string, PlayerRecord> _players = new Dictionary<string, PlayerRecord>();
        readonly Dictionary<string, string> _playerByDevice = new Dictionary<string, string>();
        readonly Dictionary<string, List<JsonObject>> _messages = new Dictionary<string, List<JsonObject>>();
        readonly List<GameSession> _sessions = new List<GameSession>();
        readonly GameRoutes _routes;
        HttpServer _http;
        int _nextPlayer = 1;
        long _nextMessage = 1;

        public int Port { get; private set; }
        public string SessionUrl { get { return "ws://127.0.0.1:" + Port + SessionPath; } }
        public string InfodeskUrl { get { return "http://127.0.0.1:" + Port + InfodeskPath; } }
        public string OpenApiUrl { get { return "http://127.0.0.1:" + Port + OpenApiPath; } }

        /// <summary>Every request and reply, one line each, when set.</summary>
        public Action<string> Log;

        GameServer()
        {
            _routes = new GameRoutes(this);
        }

        /// <summary>
        /// Starts listening on 127.0.0.1 at the given port; 0 picks a free port.
        /// </summary>
        public static GameServer Start(int port)
        {
            if (port == 0)
            {
                System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            GameServer server = new GameServer();
            server.Port = port;
            server._http = new HttpServer(IPAddress.Loopback, port);
            server._http.OnGet += server.OnHttpGet;
            server._http.OnPost += server.OnHttpPost;
            server._http.OnPut += server.OnHttpPut;
            server._http.AddWebSocketService<GameSession>(SessionPath, session => session.Server = server);
            server._http.Start();
            return server;
        }

        public void Stop()
        {
            if (_http != null && _http.IsListening)
            {
                _http.Stop();
            }
        }

        /// <summary>
        /// The lines of the client's server setting (Resources/ValrinorServer) for this server.
        /// </summary>
        public string ClientSetting()
        {
            return "sessionUrl=" + SessionUrl + "\ninfodeskUrl=" + InfodeskUrl + "\nopenApiUrl=" + OpenApiUrl + "\n";
        }

        public static long NowMilliseconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        // ------------------------------------------------------------------
        // Players

        public PlayerRecord FindPlayer(string playerId)
        {
            lock (_lock)
            {
                PlayerRecord record;
                _players.TryGetValue(playerId ?? string.Empty, out record);
                return record;
            }
        }

        public List<PlayerRecord> Players()
        {
            lock (_lock)
            {
                return new List<PlayerRecord>(_players.Values);
            }
        }

        PlayerRecord GetOrCreatePlayer(string playerId)
        {
            lock (_lock)
            {
                PlayerRecord record;
                if (!_players.TryGetValue(playerId, out record))
                {
                    record = new PlayerRecord { PlayerId = playerId };
                    _players[playerId] = record;
                }
                return record;
            }
        }

        PlayerRecord PlayerOfDevice(string deviceId)
        {
            lock (_lock)
            {
                string playerId;
                if (!_playerByDevice.TryGetValue(deviceId, out playerId))
                {
                    playerId = "P" + (_nextPlayer++).ToString("D6");
                    _playerByDevice[deviceId] = playerId;
                }
                PlayerRecord record = GetOrCreatePlayer(playerId);
                record.DeviceId = deviceId;
                return record;
            }
        }

        // ------------------------------------------------------------------
        // Messages and pushes

        /// <summary>
        /// Puts a message into one of the player's message boxes ("system" unless named), unread;
        /// the client reads it through the SDK's message calls.
        /// </summary>
        public string SendMessage(string playerId, string senderId, string title, string body, string messageBoxId = null, JsonArray items = null, JsonObject resourceMap = null)
        {
            lock (_lock)
            {
                string messageId = "M" + (_nextMessage++);
                List<JsonObject> box;
                if (!_messages.TryGetValue(playerId, out box))
                {
                    box = new List<JsonObject>();
                    _messages[playerId] = box;
                }
                box.Add(new JsonObject
                {
                    ["messageId"] = messageId,
                    ["messageBoxId"] = messageBoxId ?? "system",
                    ["state"] = "unread",
                    ["senderId"] = senderId ?? "system",
                    ["title"] = title ?? string.Empty,
                    ["body"] = body ?? string.Empty,
                    ["items"] = items ?? new JsonArray(),
                    ["resourceMap"] = resourceMap ?? new JsonObject(),
                    ["message"] = new JsonObject(),
                    ["expiredTime"] = NowMilliseconds() + 7L * 24 * 3600 * 1000,
                });
                return messageId;
            }
        }

        /// <summary>A message of the player not yet deleted, marked deleted (taken); null if none.</summary>
        public JsonObject TakeMessage(string playerId, string messageId)
        {
            lock (_lock)
            {
                List<JsonObject> box;
                JsonObject found = playerId != null && _messages.TryGetValue(playerId, out box) ? box.Find(m => m["messageId"].ToString() == messageId && m["state"].ToString() != "deleted") : null;
                if (found != null) { found["state"] = "deleted"; }
                return found;
            }
        }

        /// <summary>
        /// Sends a push to every session of the player (null: to every session). Returns how many
        /// sessions it reached.
        /// </summary>
        public int Push(string playerId, string uri, JsonObject body)
        {
            string text = new JsonArray(uri ?? PushUri, new JsonObject(), body ?? new JsonObject()).ToJsonString();
            int sent = 0;
            foreach (GameSession session in SessionsOf(playerId))
            {
                session.SendText(text);
                sent++;
            }
            WriteLog("push " + (playerId ?? "*") + " " + text);
            return sent;
        }

        List<GameSession> SessionsOf(string playerId)
        {
            lock (_lock)
            {
                List<GameSession> result = new List<GameSession>();
                foreach (GameSession session in _sessions)
                {
                    if (playerId == null || session.PlayerId == playerId)
                    {
                        result.Add(session);
                    }
                }
                return result;
            }
        }

        internal void AddSession(GameSession session)
        {
            lock (_lock) { _sessions.Add(session); }
        }

        internal void RemoveSession(GameSession session)
        {
            lock (_lock) { _sessions.Remove(session); }
        }

        internal void WriteLog(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }

        // ------------------------------------------------------------------
        // Session messages

        /// <summary>
        /// Answers one session message [uri, header, body] with [uri, header, {status, desc,
        /// content}]; the reply header carries the request's txNo.
        /// </summary>
        internal string Answer(GameSession session, string text, List<string> pushes)
        {
            JsonArray message;
            try
            {
                message = JsonNode.Parse(text) as JsonArray;
            }
            catch (JsonException)
            {
                message = null;
            }
            if (message == null || message.Count < 3)
            {
                WriteLog("bad message " + text);
                return null;
            }

            string uri = message[0] != null ? message[0].GetValue<string>() : string.Empty;
            JsonObject header = message[1] as JsonObject ?? new JsonObject();
            JsonObject body = message[2] as JsonObject ?? new JsonObject();

            Reply reply;
            try
            {
                reply = Route(session, uri, body);
            }
            catch (Exception e)
            {
                reply = Reply.Error(BadRequest, e.Message);
            }

            JsonObject replyHeader = new JsonObject();
            if (header.ContainsKey("txNo"))
            {
                replyHeader["txNo"] = header["txNo"].DeepClone();
            }

            JsonObject content = reply.Content;
            if (reply.Status != Success)
            {
                content = content ?? new JsonObject();
                if (header.ContainsKey("txNo"))
                {
                    content["txNo"] = header["txNo"].DeepClone();
                }
            }

            JsonObject replyBody = new JsonObject { ["status"] = reply.Status, ["desc"] = reply.Description ?? string.Empty };
            if (content != null)
            {
                replyBody["content"] = content;
            }

            string answer = new JsonArray(uri, replyHeader, replyBody).ToJsonString();
            WriteLog("<- " + text);
            WriteLog("-> " + answer);
            if (reply.Pushes != null && pushes != null)
            {
                foreach (KeyValuePair<string, JsonObject> push in reply.Pushes)
                {
                    string pushText = new JsonArray(push.Key, new JsonObject(), push.Value).ToJsonString();
                    WriteLog("push " + pushText);
                    pushes.Add(pushText);
                }
            }
            return answer;
        }

        Reply Route(GameSession session, string uri, JsonObject body)
        {
            switch (uri)
            {
                case "infodesk://v2/getAppClient":
                    return Reply.Ok(Infodesk(Text(body, "appVer")));

                case "auth://v2/auth/loginValrinorDevice3":
                    {
                        string deviceId = Text(body, "deviceId");
                        PlayerRecord record = string.IsNullOrEmpty(deviceId) ? null : PlayerOfDevice(deviceId);
                        if (record == null || record.AccessToken == null || record.AccessToken != Text(body, "accessToken"))
                        {
                            return Reply.Error(AuthFailure, "invalid device token");
                        }
                        session.PlayerId = record.PlayerId;
                        return Reply.Ok(LoginContent(record));
                    }

                case "auth://v2/zat/login":
                case "auth://v2/zat/refreshToken":
                    {
                        PlayerRecord record = FindPlayer(Text(body, "playerId"));
                        if (record == null || record.AccessToken == null || record.AccessToken != Text(body, "zat"))
                        {
                            return Reply.Error(AuthFailure, "invalid token");
                        }
                        session.PlayerId = record.PlayerId;
                        return Reply.Ok(LoginContent(record));
                    }

                case "auth://v2/zat/logout":
                    session.PlayerId = null;
                    return Reply.Ok(new JsonObject());

                case "session://v2/app/login":
                    {
                        string playerId = Text(body, "playerId");
                        if (string.IsNullOrEmpty(playerId))
                        {
                            return Reply.Error(BadRequest, "playerId is missing");
                        }
                        PlayerRecord record = GetOrCreatePlayer(playerId);
                        if (record.DeviceId == null)
                        {
                            record.DeviceId = Text(body, "deviceId");
                        }
                        session.PlayerId = playerId;
                        return Reply.Ok(new JsonObject { ["playerId"] = playerId });
                    }

                case "presence://v2/player/heartbeat":
                    return Reply.Ok(new JsonObject { ["seq"] = body["seq"] != null ? body["seq"].DeepClone() : 0 });

                case "profile://v2/player/getLocal":
                    {
                        PlayerRecord record = FindPlayer(Text(body, "playerId"));
                        if (record == null)
                        {
                            return Reply.Error(NotFound, "no such player");
                        }
                        return Reply.Ok(new JsonObject { ["player"] = PlayerContent(record, true) });
                    }

                case "profile://v2/player/getList":
                    {
                        JsonArray players = new JsonArray();
                        JsonArray ids = body["playerIds"] as JsonArray ?? new JsonArray();
                        foreach (JsonNode id in ids)
                        {
                            PlayerRecord record = FindPlayer(id == null ? null : id.ToString());
                            if (record != null)
                            {
                                players.Add(PlayerContent(record, false));
                            }
                        }
                        return Reply.Ok(new JsonObject { ["players"] = players });
                    }

                case "profile://v2/player/update":
                    {
                        PlayerRecord record = FindPlayer(Text(body, "playerId"));
                        if (record == null)
                        {
                            return Reply.Error(NotFound, "no such player");
                        }
                        JsonObject custom = body["customProperty"] as JsonObject;
                        if (custom != null)
                        {
                            foreach (KeyValuePair<string, JsonNode> pair in custom)
                            {
                                record.CustomProperty[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
                            }
                        }
                        return Reply.Ok(new JsonObject());
                    }

                case "delivery://v2/message/getMessages":
                    return Reply.Ok(Messages(Text(body, "receiverId"), Text(body, "messageBoxId"), body["states"] as JsonArray));

                case "delivery://v2/message/getUnreadMessageCount":
                    {
                        JsonArray unread = new JsonArray("unread");
                        JsonObject page = Messages(Text(body, "receiverId"), Text(body, "messageBoxId"), unread);
                        return Reply.Ok(new JsonObject { ["count"] = ((JsonArray)page["messages"]).Count });
                    }

                case "delivery://v2/message/markAsRead":
                    SetMessageState(Text(body, "receiverId"), body["messageIds"] as JsonArray, "read");
                    return Reply.Ok(new JsonObject());

                case "delivery://v2/message/deleteMessages":
                    SetMessageState(Text(body, "receiverId"), body["messageIds"] as JsonArray, "deleted");
                    return Reply.Ok(new JsonObject());

                case "profile://v2/player/setAgreement":
                case "log://v2/writePlayerLogForApp":
                case "log://v3/app/writeEventLog":
                case "infodesk://v2/registerWhitelist":
                    return Reply.Ok(new JsonObject());

                case "promotion://v2/getStartingPopupPromotions":
                case "promotion://v2/getHiddenPromotions":
                    return Reply.Ok(new JsonObject { ["promotions"] = new JsonArray() });
            }

            foreach (string service in gameServices)
            {
                if (uri.StartsWith(service, StringComparison.Ordinal))
                {
                    PlayerRecord record = FindPlayer(session.PlayerId);
                    if (record == null)
                    {
                        return Reply.Error(AuthFailure, "not logged in");
                    }
                    lock (record)
                    {
                        return _routes.Answer(record, uri, body);
                    }
                }
            }

            return Reply.Error(NotFound, "unknown uri " + uri);
        }

        JsonObject LoginContent(PlayerRecord record)
        {
            return new JsonObject
            {
                ["player"] = PlayerContent(record, false),
                ["zat"] = record.AccessToken,
                ["zatExpiryTime"] = NowMilliseconds() + 3600L * 1000,
            };
        }

        static JsonObject PlayerContent(PlayerRecord record, bool local)
        {
            JsonObject player = new JsonObject
            {
                ["playerId"] = record.PlayerId,
                ["idpId"] = record.DeviceId,
                ["customProperty"] = record.CustomProperty.DeepClone(),
            };
            if (local)
            {
                player["pushOption"] = new JsonObject();
                player["secureProperty"] = new JsonObject();
                player["agreement"] = new JsonObject();
            }
            return player;
        }

        static JsonObject Infodesk(string appVersion)
        {
            return new JsonObject
            {
                ["appVerStatus"] = "noNeedToUpdate",
                ["verRecent"] = appVersion ?? string.Empty,
                ["svcStatus"] = "open",
                ["marketUrl"] = string.Empty,
                ["notices"] = new JsonArray(),
                ["appOption"] = new JsonObject { ["termsOfServiceUrl"] = string.Empty, ["termsOfServiceVer"] = string.Empty },
                ["sdk"] = new JsonObject { ["sessionTimeout"] = 10000, ["heartbeatInterval"] = 120000 },
            };
        }

        JsonObject Messages(string playerId, string messageBoxId, JsonArray states)
        {
            HashSet<string> wanted = new HashSet<string>();
            if (states != null)
            {
                foreach (JsonNode state in states)
                {
                    if (state != null) { wanted.Add(state.ToString()); }
                }
            }

            JsonArray messages = new JsonArray();
            lock (_lock)
            {
                List<JsonObject> box;
                if (playerId != null && _messages.TryGetValue(playerId, out box))
                {
                    foreach (JsonObject message in box)
                    {
                        bool inBox = messageBoxId == null || message["messageBoxId"].ToString() == messageBoxId;
                        if (inBox && (wanted.Count == 0 || wanted.Contains(message["state"].ToString())))
                        {
                            messages.Add(message.DeepClone());
                        }
                    }
                }
            }
            return new JsonObject
            {
                ["nextPageKey"] = -1,
                ["maxCount"] = messages.Count,
                ["totalCount"] = messages.Count,
                ["messages"] = messages,
            };
        }

        void SetMessageState(string playerId, JsonArray messageIds, string state)
        {
            if (playerId == null || messageIds == null)
            {
                return;
            }
            HashSet<string> ids = new HashSet<string>();
            foreach (JsonNode id in messageIds)
            {
                if (id != null) { ids.Add(id.ToString()); }
            }
            lock (_lock)
            {
                List<JsonObject> box;
                if (_messages.TryGetValue(playerId, out box))
                {
                    foreach (JsonObject message in box)
                    {
                        if (ids.Contains(message["messageId"].ToString()))
                        {
                            message["state"] = state;
                            if (state == "read")
                            {
                                message["confirmedTime"] = NowMilliseconds();
                            }
                        }
                    }
                }
            }
        }

        internal static string Text(JsonObject body, string key)
        {
            JsonNode node;
            if (body == null || !body.TryGetPropertyValue(key, out node) || node == null)
            {
                return null;
            }
            return node.ToString();
        }

        // ------------------------------------------------------------------
        // HTTP: device token and infodesk

        void OnHttpPost(object sender, HttpRequestEventArgs e)
        {
            string path = e.Request.Url.AbsolutePath;
            string requestText;
            using (StreamReader reader = new StreamReader(e.Request.InputStream, Encoding.UTF8))
            {
                requestText = reader.ReadToEnd();
            }
            WriteLog("POST " + path + " " + requestText);

            if (path == OpenApiPath + "/createValrinorDevice2Token")
            {
                JsonObject body = null;
                try { body = JsonNode.Parse(requestText) as JsonObject; } catch (JsonException) { }
                string deviceId = Text(body, "deviceId");
                if (string.IsNullOrEmpty(deviceId))
                {
                    WriteHttp(e.Response, 400, new JsonObject { ["error"] = "deviceId is missing" });
                    return;
                }
                PlayerRecord record = PlayerOfDevice(deviceId);
                lock (record)
                {
                    record.AccessToken = Guid.NewGuid().ToString("N");
                }
                WriteHttp(e.Response, 200, new JsonObject { ["accessToken"] = record.AccessToken });
                return;
            }

            WriteHttp(e.Response, 404, new JsonObject { ["error"] = "unknown path " + path });
        }

        void OnHttpGet(object sender, HttpRequestEventArgs e)
        {
            string path = e.Request.Url.AbsolutePath;
            WriteLog("GET " + e.Request.RawUrl);
            if (ServeCdn(e)) return;
            if (ServeImage(e)) return;
            if (ServeFiles(e)) return;
            if (path == InfodeskPath)
            {
                string appVersion = e.Request.QueryString["appVer"];
                WriteHttp(e.Response, 200, new JsonObject { ["status"] = Success, ["desc"] = "OK", ["content"] = Infodesk(appVersion) });
                return;
            }
            WriteHttp(e.Response, 404, new JsonObject { ["status"] = NotFound, ["desc"] = "unknown path " + path });
        }

        static void WriteHttp(WebSocketSharp.Net.HttpListenerResponse response, int statusCode, JsonObject body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
            response.StatusCode = statusCode;
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }

    /// <summary>
    /// An answer: status (200 is success), description and content.
    /// </summary>
    public sealed class Reply
    {
        public int Status;
        public string Description;
        public JsonObject Content;

        /// <summary>Pushes sent on the same socket right after this answer (uri, body).</summary>
        public List<KeyValuePair<string, JsonObject>> Pushes;

        public static Reply Ok(JsonObject content)
        {
            return new Reply { Status = GameServer.Success, Description = "OK", Content = content };
        }

        public static Reply Error(int status, string description)
        {
            return new Reply { Status = status, Description = description };
        }
    }

    /// <summary>
    /// One client's socket. It remembers which player logged in on it.
    /// </summary>
    public sealed class GameSession : WebSocketBehavior
    {
        /// <summary>The server this socket belongs to (set when the socket is made).</summary>
        public GameServer Server { get; set; }

        public string PlayerId { get; set; }

        internal void SendText(string text)
        {
            if (State == WebSocketState.Open)
            {
                Send(text);
            }
        }

        protected override void OnOpen()
        {
            Server.AddSession(this);
        }

        protected override void OnClose(CloseEventArgs e)
        {
            Server.RemoveSession(this);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            List<string> pushes = new List<string>();
            string answer = Server.Answer(this, e.Data, pushes);
            if (answer != null)
            {
                SendText(answer);
            }
            foreach (string push in pushes)
            {
                SendText(push);
            }
        }
    }
}
