// Stand-in for the game server's match play against a computer opponent, without the game's rules: a player who asks
// for a match in the single-player queue, or plays a campaign's game, plays the computer ("computer" in the "gateway"
// section of data.json: its account id and deck, and its avatar's attributes if "avatar" gives them; each player starts with its "startingHealth"). The game's state goes
// out built from the two decks (PhoenixSerializedGameState: the playmat with its Stack, each player under it with its
// Health, the player's zones Deck, Hand, Field, ManaPile, Discard, PresentOne and PresentTwo, the cards in the decks),
// the zones introduced by name and the cards a player may see introduced with their archetype's attributes. The game
// starts (StartGameEffect), each player draws an opening hand in a "PreMulligan" sequence (with its MulliganEffect) and
// the player is offered the mulligan (a custom choice: "mulligan.keep" or "mulligan.redraw"); the answer: the hand kept
// (a "MulliganKeep" sequence whose ControllingPlayer is the player), or then put back and a new one drawn. Each turn
// sets the playmat's MainPhaseNumber to 1 (2 once a unit has attacked) and refills the player's Mana to its MaxMana (one
// for each power it has played); the player's turn runs the "turn" timer of the playmat's Timers, stopped when it
// passes. Then each offer of priority (with the main phase's prompt) lists the player's cards in hand its Mana pays for
// (to play) and units on the field that have not attacked this turn (to attack the opponent); the server applies the
// answer as sent: the card played costs its Cost and moves (a power, giving one mana more, to the mana pile, a unit to
// the field, anything else to the discard pile), the attacker hits its target for its Strength, a pass ends the turn.
// The computer plays the first card of its hand it can pay and attacks with its
// units. A player at no Health loses: MatchGameEnded and GameEnded (in a sequence, where the game reads them), then
// PhoenixGameCompleted with the results; resigning (ResignGame, or ResignMatch, which AccountAnswers hands here first)
// loses too. The game a player is still in at login ("inMatch") is resumed as one of these (Resume), to be rejoined or resigned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Match
    {
        // The attributes' keys as the game numbers them (PhoenixAttributes).
        const int CardTypeAttribute = 121, CostAttribute = 132, HealthAttribute = 161, ManaAttribute = 172, MaxManaAttribute = 174, NameAttribute = 183,
            PhaseAttribute = 190, StrengthAttribute = 229, ControllingPlayerAttribute = 243, TimersAttribute = 260, MainPhaseNumberAttribute = 263;
        const int HandSize = 7;
        /// The turn's timer ("turn" among the playmat's Timers): its seconds, and the seconds left when its rope shows and counts.
        const int TurnSeconds = 60, RopeSeconds = 15;
        public const string PlayAction = "ability.play", AttackAction = "ability.attack";
        /// The rules' prompt of the main phase's offer (PhaseButton labels it End turn).
        const string MainPhasePrompt = "com.sylevia.phoenix.rules.states.MainPhase.selectCards";
        static readonly string[] zoneNames = { "Deck", "Hand", "Field", "ManaPile", "Discard", "PresentOne", "PresentTwo" };

        static readonly Dictionary<Gateway.Client, Game> games = new Dictionary<Gateway.Client, Game>();

        public static void Answer(Gateway gateway)
        {
            gateway.On("CustomChoiceMade", (client, msg) => play(client, msg, game => game.Mulligan((int?)msg["choice"] == 1)));
            gateway.On("SelectionWithTargetsAndActionsMade", (client, msg) => play(client, msg, game => game.Act(msg)));
            gateway.On("ResignGame", (client, msg) => play(client, msg, game => game.End(game.Opponent)));
            gateway.OnLogout(client =>
            {
                lock (games) games.Remove(client);
            });
        }

        /// Starts a game of the player, with the deck it sent, against the computer; the game's options go with MatchFound.
        /// ended, if given, is told whether the player won, before the game's results go out. Returns the game's id.
        public static string Start(Gateway gateway, Gateway.Client client, JsonNode deck, JsonObject gameOptions, Action<bool> ended = null)
        {
            var game = new Game(gateway.Data, client, deck, gameOptions) { Ended = ended };
            lock (games) games[client] = game;
            lock (game) game.Begin();
            return game.ID;
        }

        /// Resumes the player's game in progress (data.json's "inMatch", of which the stand-in keeps only the id) as one of
        /// these games under that id, played with the computer's deck: begun again (MatchFound, Reconnecting, then its
        /// state) when the player rejoins it, else only made ready to be resigned. Its end takes it out of "inMatch".
        /// False when the player is in no game of that id.
        public static bool Resume(Gateway gateway, Gateway.Client client, string gameID, bool begin)
        {
            var inMatch = gateway.Data["inMatch"]?.AsObject();
            if (inMatch == null || gameID == null) return false;
            lock (inMatch) if ((string)inMatch[client.Account.AccountId] != gameID) return false;
            var deck = new JsonObject { ["piles"] = new JsonObject { ["GeneralPile"] = gateway.Data["computer"]["deck"].DeepClone() } };
            var options = new JsonObject { ["gameHandler"] = "PhoenixVersus", ["Reconnecting"] = "true" };
            var game = new Game(gateway.Data, client, deck, options, gameID) { Ended = won => { lock (inMatch) inMatch.Remove(client.Account.AccountId); } };
            lock (games) games[client] = game;
            if (begin) lock (game) game.Begin();
            return true;
        }

        /// Resigns the player's game against the computer (ResignMatch); false when the player plays none.
        public static bool ResignMatch(Gateway.Client client, JsonObject msg)
        {
            Game game;
            lock (games) games.TryGetValue(client, out game);
            if (game == null) return false;
            play(client, msg, g => g.End(g.Opponent));
            return true;
        }

        static void play(Gateway.Client client, JsonObject msg, Action<Game> answer)
        {
            Game game;
            lock (games) games.TryGetValue(client, out game);
            if (game == null || (string)msg["gameID"] != game.ID) return;
            lock (game) answer(game);
            if (game.Over) lock (games) games.Remove(client);
        }

        class Entity
        {
            public int ID;
            public Entity Parent;
            public string Owner, Name;
            public JsonArray Attributes = new JsonArray();
            public bool Introduced;

            public int Get(int key, int otherwise)
            {
                var attribute = Attributes.FirstOrDefault(a => (int)a["name"] == key);
                return attribute == null ? otherwise : (int)attribute["value"];
            }

            public string Text(int key)
            {
                return (string)Attributes.FirstOrDefault(a => (int)a["name"] == key)?["value"];
            }
        }

        class Game
        {
            public readonly string ID;
            readonly Gateway.Client client;
            readonly JsonObject options, data;
            readonly string player;
            public readonly string Opponent;
            readonly List<Entity> entities = new List<Entity>();
            readonly Dictionary<string, Entity> players = new Dictionary<string, Entity>();
            readonly HashSet<Entity> attacked = new HashSet<Entity>();
            readonly Random random = new Random();
            int counter, sequences;
            string sequence; // the sequence the messages sent now belong to
            bool mulliganOffered;
            DateTime turnStarted;

            public bool Over { get; private set; }

            public Action<bool> Ended;

            public Game(JsonObject data, Gateway.Client client, JsonNode deck, JsonObject gameOptions, string gameID = null)
            {
                ID = gameID ?? Guid.NewGuid().ToString();
                this.client = client;
                this.data = data;
                options = gameOptions;
                player = client.Account.AccountId;
                var computer = data["computer"];
                Opponent = (string)computer["accountId"];
                var playmat = add(null, null, null);
                playmat.Attributes.Add(attribute(PhaseAttribute, "StartGame"));
                add(playmat, null, "Stack");
                foreach (var (owner, cards) in new[] { (player, deck?["piles"]?["GeneralPile"]), (Opponent, computer["deck"]) })
                {
                    var entity = players[owner] = add(playmat, owner, null);
                    entity.Attributes.Add(attribute(HealthAttribute, (int)data["startingHealth"]));
                    entity.Attributes.Add(attribute(ManaAttribute, 0));
                    entity.Attributes.Add(attribute(MaxManaAttribute, 0));
                    if (owner == Opponent && computer["avatar"] is JsonArray avatar) foreach (var a in avatar) entity.Attributes.Add(a.DeepClone()); // a boss: its name, game text
                    foreach (var name in zoneNames) add(entity, owner, name);
                    var ids = (cards as JsonArray ?? new JsonArray()).Select(id => (string)id).OrderBy(_ => random.Next()).ToList();
                    foreach (var id in ids)
                    {
                        var archetype = (data["archetypes"] as JsonArray)?.FirstOrDefault(a => string.Equals((string)a["archetypeID"], id, StringComparison.OrdinalIgnoreCase));
                        if (archetype == null) continue;
                        var card = add(zone(owner, "Deck"), owner, null);
                        card.Attributes = archetype["attributes"].DeepClone().AsArray();
                        card.Name = card.Text(NameAttribute) ?? id;
                    }
                }
            }

            Entity add(Entity parent, string owner, string zone)
            {
                var entity = new Entity { ID = entities.Count + 1, Parent = parent, Owner = owner, Name = zone };
                entities.Add(entity);
                return entity;
            }

            Entity zone(string owner, string name)
            {
                return entities.First(e => e.Parent == players[owner] && e.Name == name);
            }

            IEnumerable<Entity> cardsIn(string owner, string name)
            {
                var holder = zone(owner, name);
                return entities.Where(e => e.Parent == holder).ToList();
            }

            static JsonObject attribute(int key, JsonNode value)
            {
                return new JsonObject { ["name"] = key, ["value"] = value };
            }

            /// The entity's attribute takes the value, and the player is told.
            void set(Entity entity, int key, JsonNode value)
            {
                entity.Attributes = new JsonArray(entity.Attributes.Where(a => (int)a["name"] != key).Select(a => a.DeepClone()).Append(attribute(key, value.DeepClone())).ToArray());
                send("AttributeModified", new JsonObject { ["entityID"] = entity.ID, ["attribute"] = attribute(key, value) });
            }

            /// The cards in the owner's hand that its mana pays for.
            IEnumerable<Entity> payable(string owner)
            {
                return cardsIn(owner, "Hand").Where(c => c.Get(CostAttribute, 0) <= players[owner].Get(ManaAttribute, 0)).ToList();
            }

            void send(string type, JsonObject body)
            {
                body["gameID"] = ID;
                if (sequence != null)
                {
                    body["type"] = type;
                    body = new JsonObject { ["gameID"] = ID, ["sequenceID"] = sequence, ["msg"] = body };
                    type = "SequenceMessage";
                }
                client.Send(type, body);
                Observe.Sent(client, type, body);
            }

            /// The messages sent from now until StopSequence() belong to a new sequence of that name (with its attributes).
            void startSequence(string name, JsonArray attributes = null)
            {
                var id = "seq-" + ++sequences;
                var start = new JsonObject { ["sequenceID"] = id, ["name"] = name };
                if (attributes != null) start["attributes"] = attributes;
                send("StartSequence", start);
                sequence = id;
            }

            void stopSequence()
            {
                send("StopSequence", new JsonObject { ["sequenceID"] = sequence });
                sequence = null;
            }

            /// MatchFound, the state, the zones' names, the opening hands and the offer of the mulligan.
            public void Begin()
            {
                client.Send("MatchFound", new JsonObject { ["gameID"] = ID, ["gameOptions"] = options.DeepClone() });
                send("PhoenixSerializedGameState", new JsonObject
                {
                    ["gameOptions"] = options.DeepClone(),
                    ["playerAccounts"] = new JsonArray(player, Opponent),
                    ["entities"] = new JsonArray(entities.Select(e => (JsonNode)new JsonObject
                    {
                        ["entityID"] = e.ID,
                        ["parentID"] = e.Parent?.ID,
                        ["owningPlayerID"] = e.Owner,
                        ["attributes"] = e.Parent == null || players.ContainsValue(e) ? e.Attributes.DeepClone() : new JsonArray(),
                    }).ToArray()),
                    ["currentAttackMap"] = new JsonObject(),
                    ["currentStackVFX"] = new JsonObject(),
                });
                foreach (var zone in entities.Where(e => e.Name != null && e.Parent != null && players.ContainsValue(e.Parent) && zoneNames.Contains(e.Name) || e.Name == "Stack")) introduce(zone, new JsonArray());
                send("EffectPlayed", new JsonObject { ["effectMessage"] = new JsonObject { ["type"] = "StartGameEffect", ["gameID"] = ID, ["num"] = 1 } });
                foreach (var owner in players.Keys)
                {
                    startSequence("PreMulligan");
                    draw(owner, HandSize);
                    send("EffectPlayed", new JsonObject { ["effectMessage"] = new JsonObject { ["type"] = "MulliganEffect", ["skipMulligan"] = false, ["entityID"] = players[owner].ID } });
                    stopSequence();
                }
                mulliganOffered = true;
                offer("CustomChoiceRequired", new JsonObject { ["choices"] = new JsonArray("mulligan.keep", "mulligan.redraw"), ["mayCancel"] = false });
            }

            void introduce(Entity entity, JsonArray attributes)
            {
                entity.Introduced = true;
                send("EntityIntroduced", new JsonObject { ["entityID"] = entity.ID, ["entityName"] = entity.Name, ["attributeMap"] = attributes });
            }

            void move(Entity card, Entity destination)
            {
                if (!card.Introduced && (card.Owner == player || destination.Name != "Hand" && destination.Name != "Deck")) introduce(card, card.Attributes.DeepClone().AsArray());
                card.Parent = destination;
                send("EntityMoved", new JsonObject { ["entityID"] = card.ID, ["destinationID"] = destination.ID });
            }

            void draw(string owner, int count)
            {
                foreach (var card in cardsIn(owner, "Deck").Take(count)) move(card, zone(owner, "Hand"));
            }

            void offer(string type, JsonObject body)
            {
                body["counter"] = ++counter;
                body["params"] = new JsonObject();
                send(type, body);
            }

            /// The opening hand goes from the mulligan's display into the hand (a MulliganKeep sequence that the player
            /// controls); a redrawn one then goes back into the deck, and a new one is drawn. Then the player's first turn.
            public void Mulligan(bool redraw)
            {
                if (!mulliganOffered) return;
                mulliganOffered = false;
                send("SelectionFinished", new JsonObject());
                startSequence("MulliganKeep", new JsonArray(attribute(ControllingPlayerAttribute, players[player].ID)));
                stopSequence();
                if (redraw)
                {
                    var hand = cardsIn(player, "Hand").ToList();
                    foreach (var card in hand) move(card, zone(player, "Deck"));
                    entities.RemoveAll(e => hand.Contains(e));
                    entities.AddRange(hand.OrderBy(_ => random.Next()));
                    draw(player, HandSize);
                }
                startTurn(player);
            }

            void startTurn(string owner)
            {
                attacked.Clear();
                send("ActivePlayerSet", new JsonObject { ["accountID"] = owner });
                send("AttributeModified", new JsonObject { ["entityID"] = entities[0].ID, ["attribute"] = attribute(PhaseAttribute, "MainPhase") });
                set(entities[0], MainPhaseNumberAttribute, 1);
                set(players[owner], ManaAttribute, players[owner].Get(MaxManaAttribute, 0));
                draw(owner, 1);
                if (owner == player)
                {
                    turnTimer(true);
                    offerPriority();
                }
                else computerTurn();
            }

            /// The player's turn timer ("turn" among the playmat's Timers): running from the start of its turn, stopped at its end.
            void turnTimer(bool running)
            {
                if (running) turnStarted = DateTime.UtcNow;
                set(entities[0], TimersAttribute, new JsonArray(new JsonObject { ["name"] = "turn", ["timer"] = new JsonObject
                {
                    ["remaining"] = Math.Max(0, TurnSeconds - (int)(DateTime.UtcNow - turnStarted).TotalSeconds), ["running"] = running,
                    ["showAt"] = RopeSeconds, ["activeAt"] = RopeSeconds,
                } }));
            }

            /// The cards in the player's hand to play, its units on the field to attack the opponent with.
            void offerPriority()
            {
                var actions = new JsonArray();
                foreach (var card in payable(player)) actions.Add(action(card, PlayAction, new JsonArray()));
                foreach (var unit in cardsIn(player, "Field").Where(u => !attacked.Contains(u)))
                {
                    actions.Add(action(unit, AttackAction, new JsonArray(new JsonObject
                    {
                        ["type"] = "EntityListTargetInformation",
                        ["entityList"] = new JsonArray(players[Opponent].ID),
                        ["minToSelect"] = 1,
                        ["maxToSelect"] = 1,
                    })));
                }
                offer("SelectionWithTargetsAndActionsRequired", new JsonObject { ["stackEmpty"] = true, ["targetMap"] = actions, ["prompt"] = MainPhasePrompt });
            }

            static JsonObject action(Entity entity, string actionID, JsonArray targets)
            {
                return new JsonObject { ["entityID"] = entity.ID, ["actionID"] = actionID, ["triggerType"] = "ACTIVATED", ["isCancel"] = false, ["targets"] = targets };
            }

            /// The player's answer as sent: a card played, an attack, or a pass that ends the turn.
            public void Act(JsonObject msg)
            {
                if (Over || mulliganOffered || (int?)msg["counter"] != counter) return;
                send("SelectionFinished", new JsonObject());
                var entity = entities.FirstOrDefault(e => e.ID == (int?)msg["entityID"] && e.Owner == player);
                if (entity == null)
                {
                    turnTimer(false);
                    startTurn(Opponent);
                    return;
                }
                if ((string)msg["actionID"] == AttackAction)
                {
                    var target = (int?)msg["targets"]?[0]?["entityList"]?[0];
                    attack(entity, entities.FirstOrDefault(e => e.ID == target && e.Owner == Opponent) ?? players[Opponent]);
                }
                else play(entity);
                if (!Over) offerPriority();
            }

            /// The card's cost leaves its owner's mana; a power gives one more, now and at each of its owner's turns.
            void play(Entity card)
            {
                var type = card.Text(CardTypeAttribute);
                var owner = players[card.Owner];
                var power = type == "Power" ? 1 : 0;
                if (power > 0) set(owner, MaxManaAttribute, owner.Get(MaxManaAttribute, 0) + 1);
                set(owner, ManaAttribute, owner.Get(ManaAttribute, 0) - card.Get(CostAttribute, 0) + power);
                move(card, zone(card.Owner, type == "Power" ? "ManaPile" : type == "Unit" ? "Field" : "Discard"));
            }

            /// The attacker hits the target for its Strength; a unit without Health left goes to its discard pile.
            void attack(Entity attacker, Entity target)
            {
                attacked.Add(attacker);
                set(entities[0], MainPhaseNumberAttribute, 2);
                send("EffectPlayed", new JsonObject { ["effectMessage"] = new JsonObject { ["type"] = "AttackEffect", ["attackerID"] = attacker.ID, ["defenderID"] = target.ID } });
                var health = target.Get(HealthAttribute, 0) - attacker.Get(StrengthAttribute, 1);
                set(target, HealthAttribute, health);
                send("EffectPlayed", new JsonObject { ["effectMessage"] = new JsonObject { ["type"] = "ClearAttackEffect", ["attackerID"] = attacker.ID, ["defenderID"] = target.ID } });
                if (health > 0) return;
                if (players.ContainsValue(target)) End(attacker.Owner);
                else move(target, zone(target.Owner, "Discard"));
            }

            int health(string owner)
            {
                return players[owner].Get(HealthAttribute, 0);
            }

            /// The computer plays the first card of its hand it can pay and attacks the player with each of its units.
            void computerTurn()
            {
                var card = payable(Opponent).FirstOrDefault();
                if (card != null) play(card);
                foreach (var unit in cardsIn(Opponent, "Field"))
                {
                    if (!Over) attack(unit, players[player]);
                }
                if (!Over) startTurn(player);
            }

            /// The game is over: who won, then the game's results.
            public void End(string winner)
            {
                if (Over) return;
                Over = true;
                var loser = winner == player ? Opponent : player;
                if (Sideboard.GameOver(client, ID, winner, loser)) return;
                startSequence("SerialSequence");
                send("MatchGameEnded", new JsonObject { ["loserMap"] = new JsonObject { [loser] = health(loser) > 0 ? "resigned" : "slain" }, ["winnerList"] = new JsonArray(winner) });
                send("GameEnded", new JsonObject { ["winners"] = new JsonArray(winner) });
                stopSequence();
                Ended?.Invoke(winner == player);
                Profiles.Played(data, player, options, players[Opponent].Text(NameAttribute) ?? Opponent, winner == player);
                client.Send("PhoenixGameCompleted", new JsonObject
                {
                    ["gameID"] = ID,
                    ["gameType"] = (string)options["ClientGameMode"] ?? "Casual",
                    ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["rewards"] = new JsonArray(),
                    ["achievementDeltas"] = new JsonArray(),
                    ["gameResults"] = new JsonObject { [player] = winner == player ? "Win" : "Loss", [Opponent] = winner == Opponent ? "Win" : "Loss" },
                });
            }
        }
    }
}
