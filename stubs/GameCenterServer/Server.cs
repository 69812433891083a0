// Stand-in for the game-center server (the game's real server is not reachable here): a small HTTP
// server on a loopback port that answers the three routes the game calls, with the JSON shapes that
// the game's GameCenter and LeaderBord classes deserialize. Everything is kept in memory.
//   POST auth/login/guest   body {device_id, game_id}: signs the device in (one guest user per
//                           device id, named "Guest<id>"); answers its access token and user.
//   PUT  games/score        header "Authorization: Bearer <token>", body {game_id, score_1..score_5}:
//                           keeps the user's best value of each score key sent, per game; answers
//                           that score record {id, user_id, game_id, score_1..score_5, created_at,
//                           updated_at}.
//   GET  games/leader-boards?game_id=&count=&order_by_key=score_N&league=   (same header): the top
//                           `count` users of that game by that key, with the caller's rank (1-based,
//                           0 when the caller has sent no score for that game). `league` is accepted
//                           and ignored: the stand-in keeps one board per game.
// Ranking: higher value first, ties by the earlier user id. A missing or unknown token answers
// {status:"failed", message:"unauthorized"} (HTTP 401); a body that is not a JSON object, or a bad
// parameter, answers status "failed" (HTTP 400). Successful answers have status "successful".

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameCenterServer
{
    public class Server
    {
        private static readonly string[] ScoreKeys = { "score_1", "score_2", "score_3", "score_4", "score_5" };

        private class UserRecord
        {
            public int id;
            public string username;
            public string deviceId;
            public string token;
            public DateTime createdAt;
            public DateTime updatedAt;
        }

        private class ScoreRecord
        {
            public int id;
            public DateTime createdAt;
            public readonly int[] best = new int[ScoreKeys.Length];
        }

        private class Board
        {
            public readonly Dictionary<int, ScoreRecord> scores = new Dictionary<int, ScoreRecord>();
            public DateTime updatedAt = DateTime.UtcNow;
        }

        /// <summary>An error answer: HTTP status code and message.</summary>
        private class Failure : Exception
        {
            public readonly HttpStatusCode code;

            public Failure(HttpStatusCode code, string message) : base(message)
            {
                this.code = code;
            }
        }

        private readonly object gate = new object();
        private readonly Dictionary<string, UserRecord> usersByDevice = new Dictionary<string, UserRecord>();
        private readonly Dictionary<string, UserRecord> usersByToken = new Dictionary<string, UserRecord>();
        private readonly Dictionary<int, UserRecord> usersById = new Dictionary<int, UserRecord>();
        private readonly Dictionary<int, Board> boards = new Dictionary<int, Board>();
        private int scoreIds;
        private int lastUserId;

        private readonly HttpListener listener;
        private bool stopped;

        /// <summary>The base address, e.g. "http://127.0.0.1:18765/"; the routes are relative to it.</summary>
        public string Url { get; }

        private Server(HttpListener listener, int port)
        {
            this.listener = listener;
            Url = "http://127.0.0.1:" + port + "/";
        }

        /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port) and answers in the background.</summary>
        public static Server Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreeLoopbackPort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    // A free port may be taken between choosing and binding it: choose again.
                    if (port != 0 || attempt >= 20)
                        throw;
                    continue;
                }
                Server server = new Server(listener, chosen);
                Task.Run(server.AcceptLoop);
                return server;
            }
        }

        /// <summary>Stops listening. Pending requests are dropped.</summary>
        public void Stop()
        {
            lock (gate)
            {
                if (stopped)
                    return;
                stopped = true;
            }
            listener.Close();
        }

        private static int FreeLoopbackPort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (IsStopped())
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private bool IsStopped()
        {
            lock (gate)
                return stopped;
        }

        private void Answer(HttpListenerContext context)
        {
            HttpStatusCode code = HttpStatusCode.OK;
            JObject body;
            try
            {
                body = Route(context.Request);
            }
            catch (Failure failure)
            {
                code = failure.code;
                body = Failed(failure.Message);
            }
            catch (Exception exception)
            {
                code = HttpStatusCode.InternalServerError;
                body = Failed("server error: " + exception.Message);
            }

            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
                context.Response.StatusCode = (int)code;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away or the server stopped: nothing to answer to.
            }
        }

        private JObject Route(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.Trim('/');
            switch (path)
            {
                case "auth/login/guest":
                    RequireMethod(request, "POST");
                    return LoginGuest(ReadObject(request));
                case "games/score":
                    RequireMethod(request, "PUT");
                    {
                        UserRecord user = Authorize(request);
                        return PutScore(user, ReadObject(request));
                    }
                case "games/leader-boards":
                    RequireMethod(request, "GET");
                    {
                        UserRecord user = Authorize(request);
                        return LeaderBoards(user, request);
                    }
                default:
                    throw new Failure(HttpStatusCode.NotFound, "no route " + request.HttpMethod + " /" + path);
            }
        }

        private static void RequireMethod(HttpListenerRequest request, string method)
        {
            if (!string.Equals(request.HttpMethod, method, StringComparison.OrdinalIgnoreCase))
                throw new Failure(HttpStatusCode.MethodNotAllowed, "use " + method + " for " + request.Url.AbsolutePath);
        }

        private static JObject ReadObject(HttpListenerRequest request)
        {
            string text;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                text = reader.ReadToEnd();
            try
            {
                JToken token = JToken.Parse(text);
                if (token is JObject obj)
                    return obj;
            }
            catch (JsonException)
            {
            }
            throw new Failure(HttpStatusCode.BadRequest, "bad JSON: the body must be a JSON object");
        }

        private UserRecord Authorize(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            const string scheme = "Bearer ";
            if (header != null && header.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            {
                string token = header.Substring(scheme.Length).Trim();
                lock (gate)
                {
                    UserRecord user;
                    if (token.Length > 0 && usersByToken.TryGetValue(token, out user))
                        return user;
                }
            }
            throw new Failure(HttpStatusCode.Unauthorized, "unauthorized");
        }

        private JObject LoginGuest(JObject body)
        {
            string deviceId = body.Value<JToken>("device_id")?.Type == JTokenType.String ? (string)body["device_id"] : null;
            if (string.IsNullOrEmpty(deviceId))
                throw new Failure(HttpStatusCode.BadRequest, "device_id is required");
            OptionalInt(body, "game_id");

            UserRecord user;
            bool created = false;
            lock (gate)
            {
                if (!usersByDevice.TryGetValue(deviceId, out user))
                {
                    DateTime now = DateTime.UtcNow;
                    lastUserId++;
                    user = new UserRecord
                    {
                        id = lastUserId,
                        username = "Guest" + lastUserId,
                        deviceId = deviceId,
                        token = Guid.NewGuid().ToString("N"),
                        createdAt = now,
                        updatedAt = now
                    };
                    usersByDevice.Add(deviceId, user);
                    usersByToken.Add(user.token, user);
                    usersById.Add(user.id, user);
                    created = true;
                }
            }

            JObject userJson = new JObject
            {
                ["id"] = user.id,
                ["username"] = user.username,
                ["device_id"] = user.deviceId,
                ["unique_id"] = null,
                ["data"] = null,
                ["role"] = "guest",
                ["created_at"] = user.createdAt,
                ["updated_at"] = user.updatedAt
            };
            return new JObject
            {
                ["status"] = "successful",
                ["message"] = created ? "guest user created" : "guest user signed in",
                ["data"] = new JObject
                {
                    ["access_token"] = user.token,
                    ["user"] = userJson
                }
            };
        }

        private JObject PutScore(UserRecord user, JObject body)
        {
            int gameId = OptionalInt(body, "game_id") ?? 0;
            int?[] sent = new int?[ScoreKeys.Length];
            for (int i = 0; i < ScoreKeys.Length; i++)
                sent[i] = OptionalInt(body, ScoreKeys[i]);

            lock (gate)
            {
                Board board = BoardOf(gameId);
                ScoreRecord record;
                if (!board.scores.TryGetValue(user.id, out record))
                {
                    record = new ScoreRecord { id = ++scoreIds, createdAt = DateTime.UtcNow };
                    board.scores.Add(user.id, record);
                }
                for (int i = 0; i < ScoreKeys.Length; i++)
                {
                    if (sent[i].HasValue && sent[i].Value > record.best[i])
                        record.best[i] = sent[i].Value;
                }
                board.updatedAt = DateTime.UtcNow;
                JObject saved = new JObject { ["id"] = record.id, ["user_id"] = user.id, ["game_id"] = gameId };
                for (int i = 0; i < ScoreKeys.Length; i++)
                    saved[ScoreKeys[i]] = record.best[i];
                saved["created_at"] = record.createdAt;
                saved["updated_at"] = board.updatedAt;
                return Successful("score saved", saved);
            }
        }

        private JObject LeaderBoards(UserRecord user, HttpListenerRequest request)
        {
            int gameId = QueryInt(request, "game_id", null);
            int count = QueryInt(request, "count", 10);
            if (count < 0)
                throw new Failure(HttpStatusCode.BadRequest, "count must not be negative");
            string key = request.QueryString["order_by_key"] ?? "score_1";
            int keyIndex = Array.IndexOf(ScoreKeys, key);
            if (keyIndex < 0)
                throw new Failure(HttpStatusCode.BadRequest, "unknown order_by_key: " + key);

            lock (gate)
                return Successful("leader board", BoardData(BoardOf(gameId), user, keyIndex, count));
        }

        /// <summary>The game's DataLeaderBord: {league:[{user:{id, username, data}, score_1}], userRank, updated_at}.</summary>
        private JObject BoardData(Board board, UserRecord caller, int keyIndex, int count)
        {
            List<KeyValuePair<int, ScoreRecord>> ranked = board.scores
                .OrderByDescending(entry => entry.Value.best[keyIndex])
                .ThenBy(entry => entry.Key)
                .ToList();

            JArray league = new JArray();
            foreach (KeyValuePair<int, ScoreRecord> entry in ranked.Take(count))
            {
                UserRecord user = usersById[entry.Key];
                league.Add(new JObject
                {
                    ["user"] = new JObject
                    {
                        ["id"] = user.id,
                        ["username"] = user.username,
                        ["data"] = ""
                    },
                    ["score_1"] = entry.Value.best[keyIndex]
                });
            }

            int userRank = ranked.FindIndex(entry => entry.Key == caller.id) + 1;
            return new JObject
            {
                ["league"] = league,
                ["userRank"] = userRank,
                ["updated_at"] = board.updatedAt
            };
        }

        private Board BoardOf(int gameId)
        {
            Board board;
            if (!boards.TryGetValue(gameId, out board))
            {
                board = new Board();
                boards.Add(gameId, board);
            }
            return board;
        }

        private static int? OptionalInt(JObject body, string name)
        {
            JToken token = body[name];
            if (token == null || token.Type == JTokenType.Null)
                return null;
            if (token.Type == JTokenType.Integer)
            {
                long value = (long)token;
                if (value >= int.MinValue && value <= int.MaxValue)
                    return (int)value;
            }
            throw new Failure(HttpStatusCode.BadRequest, name + " must be a whole number");
        }

        private static int QueryInt(HttpListenerRequest request, string name, int? fallback)
        {
            string text = request.QueryString[name];
            if (string.IsNullOrEmpty(text))
            {
                if (fallback.HasValue)
                    return fallback.Value;
                throw new Failure(HttpStatusCode.BadRequest, name + " is required");
            }
            int value;
            if (!int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value))
                throw new Failure(HttpStatusCode.BadRequest, name + " must be a whole number");
            return value;
        }

        private static JObject Successful(string message, JObject data)
        {
            return new JObject
            {
                ["status"] = "successful",
                ["message"] = message,
                ["data"] = data
            };
        }

        private static JObject Failed(string message)
        {
            return new JObject
            {
                ["status"] = "failed",
                ["message"] = message
            };
        }
    }
}
