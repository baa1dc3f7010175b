// Stand-in for the maker's platform: its web service (tokens, guest accounts, invitation e-mail, scoreboards, the analytics
// collector, the u5 bundle manifest) and its socket
// (the friend roster and invitations), answering from the account store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public class Platform
    {
        public readonly Accounts Accounts;
        readonly Dictionary<string, List<WebSocket>> sockets = new Dictionary<string, List<WebSocket>>();
        WebApplication app;

        /// The analytics messages posted to the collector: their end point and body, in the order received.
        public readonly List<(string EndPoint, JsonObject Data)> Analytics = new List<(string, JsonObject)>();

        /// The u5 bundle manifest served to every platform: a bundle's name, file, versions by locale and assets.
        public JsonArray BundleManifest = new JsonArray
        {
            new JsonObject
            {
                ["name"] = "cardart", ["pathMap"] = "cardart.unity3d",
                ["versionings"] = new JsonArray { new JsonObject { ["Locale"] = "en", ["version"] = 1, ["CRC"] = 0 } },
                ["assets"] = new JsonArray { new JsonObject { ["name"] = "CardBack" }, new JsonObject { ["name"] = "CardFrame" } },
            },
        };

        public Platform(Accounts accounts) { Accounts = accounts; }

        /// The address it listens at, once started.
        public string Url { get; private set; }

        public async Task Start(string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            app = builder.Build();
            // The global scoreboard is asked for as /scoreboard/v1//scores.
            app.Use((c, next) => { c.Request.Path = c.Request.Path.Value.Replace("//", "/"); return next(c); });
            app.UseRouting();
            app.UseWebSockets();
            app.MapPost("/account/v1/{client}/token", (Func<HttpContext, Task<IResult>>)token);
            app.MapPost("/account/v1/{client}/guest", (Func<HttpContext, Task<IResult>>)guest);
            app.MapPost("/account/v1/{client}/password", (Func<HttpContext, Task<IResult>>)password);
            app.MapPost("/account/v1/{client}/sendInvitationEmail", sendInvitationEmail);
            app.MapPost("/scoreboard/v1/{client}/scores/{evt}", postScore);
            app.MapGet("/scoreboard/v1/{client}/scores", (HttpContext c, string client) => scores(c, client));
            app.MapGet("/scoreboard/v1/scores", (HttpContext c) => scores(c, null));
            app.MapPost("/collector/v1/{endPoint}", collect);
            app.MapGet("/bundles/{platform}/manifest.json", () => Results.Json(BundleManifest));
            app.Map("/socket/{client}", socket);
            await app.StartAsync();
            Url = app.Urls.First();
            Console.WriteLine("Platform listening at " + Url);
        }

        /// Closes the sockets still open (a server going down does not wait for its clients), then stops.
        public async Task Stop()
        {
            lock (sockets) foreach (var ws in sockets.Values.SelectMany(l => l)) ws.Abort();
            await app.StopAsync();
            await app.DisposeAsync();
        }

        /// Waits until the process is told to stop (Ctrl+C, SIGTERM).
        public void WaitForShutdown() { app.WaitForShutdown(); }

        static async Task<JsonNode> body(HttpContext c)
        {
            using (var reader = new System.IO.StreamReader(c.Request.Body)) return JsonNode.Parse(await reader.ReadToEndAsync());
        }

        async Task<IResult> token(HttpContext c)
        {
            var request = await body(c);
            var account = Accounts.Find((string)request["username"]);
            if (account == null || account.Password != (string)request["password"])
            {
                return Results.Json(new JsonObject { ["code"] = 1, ["text"] = "Wrong username or password.", ["locKey"] = "Error.Accounts.WrongCredentials" }, statusCode: 403);
            }
            lock (Accounts) return Results.Json(new JsonObject { ["username"] = account.Username, ["token"] = Accounts.IssueToken(account) });
        }

        async Task<IResult> guest(HttpContext c)
        {
            var deviceId = (string)(await body(c))["deviceId"];
            if (string.IsNullOrEmpty(deviceId)) return Results.Json(new JsonObject { ["code"] = 2, ["text"] = "No device id.", ["locKey"] = "Error.Accounts.Forbidden" }, statusCode: 403);
            lock (Accounts)
            {
                var account = Accounts.GuestOf(deviceId);
                return Results.Json(new JsonObject { ["username"] = account.Username, ["token"] = Accounts.IssueToken(account) });
            }
        }

        /// Changes the signed-in account's password when the old one is right.
        async Task<IResult> password(HttpContext c)
        {
            var request = await body(c);
            lock (Accounts)
            {
                var account = Accounts.ByToken((string)request["token"]);
                if (account == null) return Results.Json(new JsonObject { ["code"] = 3, ["text"] = "Not signed in.", ["locKey"] = "Error.Accounts.Forbidden" }, statusCode: 401);
                if (account.Password == null || account.Password != (string)request["oldPassword"])
                {
                    return Results.Json(new JsonObject { ["code"] = 1, ["text"] = "Wrong password.", ["locKey"] = "Error.Accounts.WrongCredentials" }, statusCode: 403);
                }
                var newPassword = (string)request["newPassword"];
                if (string.IsNullOrEmpty(newPassword)) return Results.Json(new JsonObject { ["code"] = 4, ["text"] = "No new password.", ["locKey"] = "Error.Accounts.BadRequest" }, statusCode: 400);
                account.Password = newPassword;
                return Results.Ok();
            }
        }

        async Task<IResult> sendInvitationEmail(HttpContext c, string client)
        {
            var request = await body(c);
            lock (Accounts)
            {
                var from = Accounts.ByToken((string)request["from"]?["token"]);
                if (from == null) return Results.Text("Not signed in.", statusCode: 401);
                var to = (string)request["to"];
                if (string.IsNullOrEmpty(to) || !to.Contains("@")) return Results.Text("Not an e-mail address: " + to, statusCode: 400);
                Accounts.SentEmails.Add(request.AsObject());
                Console.WriteLine("Invitation e-mail from {0} to {1} ({2})", from.Username, to, client);
                return Results.Ok();
            }
        }

        async Task<IResult> collect(HttpContext c, string endPoint)
        {
            var data = (await body(c)) as JsonObject;
            if (data == null || data["timestamp"] == null) return Results.Text("No analytics message.", statusCode: 400);
            lock (Analytics) Analytics.Add((endPoint, data));
            Console.WriteLine("Analytics {0}", endPoint);
            return Results.Ok();
        }

        async Task<IResult> postScore(HttpContext c, string client, string evt)
        {
            var request = await body(c);
            lock (Accounts)
            {
                var account = Accounts.ByToken((string)request["token"]?["token"]);
                if (account == null) return Results.Text("Not signed in.", statusCode: 401);
                if (!int.TryParse((string)request["delta"], out var delta)) return Results.Text("No delta.", statusCode: 400);
                Accounts.Scores.TryGetValue((client, account.AccountId), out var score);
                Accounts.Scores[(client, account.AccountId)] = score + delta;
                return Results.Ok();
            }
        }

        IResult scores(HttpContext c, string client)
        {
            var q = c.Request.Query;
            int top = int.TryParse(q["top"], out var t) ? t : 0;
            int n = int.TryParse(q["n"], out var count) ? count : 10;
            var friends = string.IsNullOrEmpty(q["friends"]) ? null : new HashSet<string>(q["friends"].ToString().Split(','));
            lock (Accounts)
            {
                var ranked = Accounts.Scores.Where(s => client == null || s.Key.game == client)
                    .GroupBy(s => s.Key.accountId, s => s.Value)
                    .Select(g => (id: g.Key, score: g.Sum()))
                    .Where(s => friends == null || friends.Contains(s.id))
                    .OrderByDescending(s => s.score).ThenBy(s => s.id)
                    .Select((s, i) => (s.id, s.score, rank: i + 1)).ToList();
                int start = top;
                string relative = q["relative"];
                if (!string.IsNullOrEmpty(relative))
                {
                    int at = ranked.FindIndex(s => s.id == relative);
                    if (at >= 0) start = Math.Max(0, at - n / 2);
                }
                var entries = new JsonArray(ranked.Skip(start).Take(n).Select(s => (JsonNode)new JsonObject
                {
                    ["screenname"] = Accounts.ById(s.id)?.Username, ["score"] = s.score, ["rank"] = s.rank
                }).ToArray());
                return Results.Json(new JsonObject { ["game"] = client ?? "global", ["scores"] = entries });
            }
        }

        async Task socket(HttpContext c)
        {
            if (!c.WebSockets.IsWebSocketRequest)
            {
                c.Response.StatusCode = 400;
                return;
            }
            Account me;
            lock (Accounts) me = Accounts.ByToken(c.Request.Query["token"]);
            if (me == null)
            {
                c.Response.StatusCode = 401;
                return;
            }
            var ws = await c.WebSockets.AcceptWebSocketAsync();
            lock (sockets)
            {
                if (!sockets.ContainsKey(me.AccountId)) sockets[me.AccountId] = new List<WebSocket>();
                sockets[me.AccountId].Add(ws);
            }
            try
            {
                var buffer = new byte[8192];
                var text = new StringBuilder();
                while (ws.State == WebSocketState.Open)
                {
                    var result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close) break;
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (!result.EndOfMessage) continue;
                    var message = JsonNode.Parse(text.ToString());
                    text.Clear();
                    await handle(me, ws, (string)message["type"], message["body"] ?? new JsonObject());
                }
            }
            catch (WebSocketException) {}
            finally
            {
                lock (sockets) sockets[me.AccountId].Remove(ws);
            }
        }

        async Task handle(Account me, WebSocket ws, string type, JsonNode body)
        {
            var touched = new List<string>();
            string error = null;
            lock (Accounts)
            {
                switch (type)
                {
                    case "Ping":
                        break;
                    case "GetInvitations":
                        touched.Add(me.AccountId);
                        break;
                    case "CreateInvitation":
                    {
                        var other = Accounts.Find((string)body["username"]);
                        if (other == null || other == me || Accounts.Blocks.Contains((other.AccountId, me.AccountId)))
                        {
                            send(ws, "AccountNotFound", new JsonObject { ["username"] = (string)body["username"] }).Wait();
                            return;
                        }
                        if (!Accounts.Friends.Contains(Accounts.ordered(me.AccountId, other.AccountId))) Accounts.Invitations.Add((me.AccountId, other.AccountId));
                        touched.Add(me.AccountId);
                        touched.Add(other.AccountId);
                        break;
                    }
                    case "AcceptInvitation":
                    {
                        var from = (string)body["accountId"];
                        if (!Accounts.Invitations.Remove((from, me.AccountId)))
                        {
                            error = "No invitation from account " + from;
                            break;
                        }
                        Accounts.Friends.Add(Accounts.ordered(from, me.AccountId));
                        touched.Add(me.AccountId);
                        touched.Add(from);
                        break;
                    }
                    case "RemoveInvitation":
                    case "Block":
                    {
                        var other = Accounts.Find((string)body["username"]);
                        if (other == null)
                        {
                            error = "No account " + (string)body["username"];
                            break;
                        }
                        Accounts.Invitations.Remove((me.AccountId, other.AccountId));
                        Accounts.Invitations.Remove((other.AccountId, me.AccountId));
                        Accounts.Friends.Remove(Accounts.ordered(me.AccountId, other.AccountId));
                        if (type == "Block") Accounts.Blocks.Add((me.AccountId, other.AccountId));
                        touched.Add(me.AccountId);
                        touched.Add(other.AccountId);
                        break;
                    }
                    default:
                        error = "Unknown message " + type;
                        break;
                }
            }
            if (type == "Ping") await send(ws, "Pong", new JsonObject { ["time"] = body["time"]?.DeepClone() });
            if (error != null) await send(ws, "ServerError", new JsonObject { ["msg"] = error });
            foreach (var id in touched)
            {
                List<WebSocket> open;
                lock (sockets) open = sockets.TryGetValue(id, out var list) ? list.ToList() : new List<WebSocket>();
                var roster = this.roster(id);
                if (type == "GetInvitations") Console.WriteLine("Platform: roster sent to {0}: {1}", me.Username, string.Join(", ", roster["entries"].AsArray().Select(e => e["username"] + " (" + e["status"] + ")")));
                foreach (var s in open) await send(s, "Roster", roster);
            }
        }

        JsonObject roster(string id)
        {
            var entries = new JsonArray();
            lock (Accounts)
            {
                void add(string other, string status)
                {
                    var a = Accounts.ById(other);
                    entries.Add(new JsonObject { ["accountId"] = a.AccountId, ["username"] = a.Username, ["status"] = status });
                }
                foreach (var f in Accounts.Friends) if (f.Item1 == id) add(f.Item2, "friend"); else if (f.Item2 == id) add(f.Item1, "friend");
                foreach (var i in Accounts.Invitations) if (i.from == id) add(i.to, "sent"); else if (i.to == id) add(i.from, "received");
            }
            return new JsonObject { ["entries"] = entries };
        }

        static Task send(WebSocket ws, string type, JsonObject body)
        {
            var bytes = Encoding.UTF8.GetBytes(new JsonObject { ["type"] = type, ["body"] = body }.ToJsonString());
            // One send at a time on a socket: answers to one client and roster updates from another may cross.
            try { lock (ws) ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait(); }
            catch (AggregateException) {} // the client has gone
            return Task.CompletedTask;
        }
    }
}
