// Stand-in for the game server's observers: a player may watch the game another plays (ObservePlayer, naming the
// player's account). The watcher gets MatchFound for that game (with the game's options) and the game's messages so far,
// its state first, then each of the game's messages as the player gets them; the player is told who watches
// (BeingObservedBy). A player in no game can't be watched (ObservePlayerFailed, "observe.error.notInGame"). When the
// watcher's connection ends, the player is told (StopBeingObservedBy). What the player looks at (PlayerInteractedWithEntity:
// a card of the game, or none) is shown to those who watch (PlayerInteractedWithEntityEffect); the computer, the only
// opponent the stand-in plays, needs no telling. Match.cs hands each game message it sends here.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Observe
    {
        class Watched
        {
            public JsonObject Options;
            public string GameID;
            public readonly List<KeyValuePair<string, JsonObject>> Log = new List<KeyValuePair<string, JsonObject>>();
            public readonly List<Gateway.Client> Observers = new List<Gateway.Client>();
        }

        static readonly Dictionary<Gateway.Client, Watched> games = new Dictionary<Gateway.Client, Watched>();

        public static void Answer(Gateway gateway)
        {
            gateway.On("ObservePlayer", (client, msg) =>
            {
                Gateway.Client player;
                Watched game = null;
                lock (games)
                {
                    player = games.Keys.FirstOrDefault(c => c != client && c.Account != null && c.Account.AccountId == (string)msg["accountID"]);
                    if (player != null)
                    {
                        game = games[player];
                        game.Observers.Add(client);
                        client.Send("MatchFound", new JsonObject { ["gameID"] = game.GameID, ["gameOptions"] = game.Options.DeepClone() });
                        foreach (var sent in game.Log) client.Send(sent.Key, sent.Value.DeepClone().AsObject());
                    }
                }
                if (player == null)
                {
                    client.Send("ObservePlayerFailed", new JsonObject { ["reason"] = "observe.error.notInGame" });
                    return;
                }
                player.Send("BeingObservedBy", new JsonObject { ["accountIDs"] = new JsonArray(client.Account.AccountId) });
            });
            gateway.On("PlayerInteractedWithEntity", (client, msg) =>
            {
                Gateway.Client[] observers;
                lock (games)
                {
                    Watched game;
                    if (!games.TryGetValue(client, out game) || game.GameID != (string)msg["gameID"]) return;
                    observers = game.Observers.ToArray();
                }
                foreach (var observer in observers) observer.Send("PlayerInteractedWithEntityEffect", new JsonObject { ["entityID"] = msg["entityID"]?.DeepClone() });
            });
            gateway.OnLogout(client =>
            {
                var left = new List<Gateway.Client>();
                lock (games)
                {
                    games.Remove(client);
                    foreach (var watched in games) if (watched.Value.Observers.Remove(client)) left.Add(watched.Key);
                }
                foreach (var player in left) player.Send("StopBeingObservedBy", new JsonObject { ["accountIDs"] = new JsonArray(client.Account.AccountId) });
            });
        }

        /// A message of the player's game, as Match.cs sends it: kept for those who come to watch, and passed to those who watch.
        public static void Sent(Gateway.Client player, string type, JsonObject body)
        {
            lock (games)
            {
                Watched game;
                if (!games.TryGetValue(player, out game) || type == "PhoenixSerializedGameState")
                {
                    var observers = game != null ? game.Observers : new List<Gateway.Client>();
                    games[player] = game = new Watched { GameID = (string)body["gameID"], Options = body["gameOptions"]?.DeepClone().AsObject() ?? new JsonObject() };
                    game.Observers.AddRange(observers);
                }
                game.Log.Add(new KeyValuePair<string, JsonObject>(type, body.DeepClone().AsObject()));
                foreach (var observer in game.Observers) observer.Send(type, body.DeepClone().AsObject());
            }
        }
    }
}
