// Stand-in for the game server's draft service: the player's draft and forge runs, from data.json's "gateway"."drafts"
// (by account id, each {"instanceID", "state", "rewards"}), kept per account while the server runs, and the modes' manifest
// ("draftManifest": each mode's entry product and round chests). GetActiveDrafts → ActiveDrafts; GetDraftManifest →
// DraftModesManifest; DraftSelection / DraftSelectionWithDeck take the picked cards from the offer into the run's picks (the
// offer passes on without them, the deck sent becomes the run's; the last pick, or an empty offer, ends the picking: Playing, 0-0) → DraftStateUpdated;
// SaveDraftDeck keeps the deck as the run's → DraftDeckSaved; ResignDraft and ClaimDraftRewards end the run → PhoenixDraftEnded with its rewards
// (a notification when there are some: Rewards.Notify; the chests among them, "archIDs", go into the collection first: ItemsAddedToCollection), DraftEnded.
// PlayDraftGame plays the run's next game against the computer (a best of three: Sideboard.cs) in the run's mode (Forge or Draft), with the deck sent, else (a forge run) the cards
// picked; a run not in Playing is refused (MatchQueueJoinFailed). The match's result goes into the run's record (wins, or losses taking a life)
// → DraftStateUpdated; once its lives are used up the run is ClaimingRewards (LostDraft) with the chests the manifest's "modeRewards" give
// for its wins (the last round reached), each as data.json's "draftChests" names that chest's reward (by the game's ChestRewardStates number).
// A mode's entry product opened (bought with PurchaseAndOpenProducts, or owned and opened) starts a run of that mode: its
// first pack, drawn from the catalogue's collectible cards (not the Special ones), offered in Picking → DraftStateUpdated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Draft
    {
        // The attributes' keys, as the game numbers them (PhoenixAttributes); a new run's lives and its pack's size.
        const int CardTypeAttribute = 121, RarityAttribute = 206;
        const int Lives = 3, PackSize = 3;
        static readonly Random random = new Random();

        static JsonNode attribute(JsonNode archetype, int key)
        {
            return (archetype?["attributes"] as JsonArray)?.FirstOrDefault(a => (int?)a["name"] == key)?["value"];
        }

        public static void Answer(Gateway gateway)
        {
            var runs = new Dictionary<string, JsonArray>();
            JsonArray runsOf(Gateway.Client client)
            {
                lock (runs)
                {
                    JsonArray mine;
                    if (!runs.TryGetValue(client.Account.AccountId, out mine))
                    {
                        mine = (gateway.Data["drafts"]?[client.Account.AccountId]?.DeepClone() as JsonArray) ?? new JsonArray();
                        runs.Add(client.Account.AccountId, mine);
                    }
                    return mine;
                }
            }
            JsonObject run(Gateway.Client client, JsonObject msg)
            {
                return runsOf(client).OfType<JsonObject>().FirstOrDefault(r => (string)r["instanceID"] == (string)msg["instanceID"]);
            }
            void end(Gateway.Client client, JsonObject draft)
            {
                runsOf(client).Remove(draft);
                var rewards = draft["rewards"]?.DeepClone() as JsonArray ?? new JsonArray();
                var chests = new JsonArray();
                lock (gateway.Data) foreach (var chest in rewards.SelectMany(r => r["archIDs"] as JsonArray ?? new JsonArray())) chests.Add(Store.add(gateway.Data, client, (string)chest, 1));
                if (chests.Count > 0) client.Send("ItemsAddedToCollection", new JsonObject { ["items"] = chests });
                var ended = new JsonObject { ["instanceID"] = (string)draft["instanceID"], ["rewards"] = rewards };
                if (rewards.Count > 0) Rewards.Notify(gateway, client, "PhoenixDraftEnded", ended);
                else client.Send("PhoenixDraftEnded", ended);
                client.Send("DraftEnded", new JsonObject { ["instanceID"] = (string)draft["instanceID"] });
            }
            void record(Gateway.Client client, JsonObject draft, bool won)
            {
                var state = (JsonObject)draft["state"];
                var score = state["subState"]["record"];
                var info = state["modeInfo"];
                if (won) score["wins"] = (int)score["wins"] + 1;
                else
                {
                    score["losses"] = (int)score["losses"] + 1;
                    info["losses"] = (int)info["losses"] + 1;
                    info["livesRemaining"] = (int)info["livesRemaining"] - 1;
                }
                info["onRound"] = (int)info["onRound"] + 1;
                if ((int)info["livesRemaining"] <= 0)
                {
                    var rounds = (gateway.Data["draftManifest"]?["modeRewards"]?[(string)state["mode"]] as JsonObject ?? new JsonObject())
                        .Where(r => int.Parse(r.Key) <= (int)score["wins"]).OrderBy(r => int.Parse(r.Key)).LastOrDefault().Value as JsonArray ?? new JsonArray();
                    state["subState"] = new JsonObject
                    {
                        ["type"] = "ClaimingRewards", ["result"] = new JsonObject { ["type"] = "LostDraft" }, ["record"] = score.DeepClone(),
                        ["rewards"] = new JsonArray(rounds.Select(c => gateway.Data["draftChests"]?[c.ToString()]?.DeepClone()).Where(c => c != null).ToArray()),
                    };
                }
                client.Send("DraftStateUpdated", new JsonObject { ["instanceID"] = (string)draft["instanceID"], ["state"] = state.DeepClone() });
            }
            void pick(Gateway.Client client, JsonObject msg)
            {
                var draft = run(client, msg);
                var state = draft?["state"] as JsonObject;
                var picking = state?["subState"] as JsonObject;
                if (picking == null || (string)picking["type"] != "Picking")
                {
                    client.Send("ServerError", new JsonObject { ["msg"] = "No picks to make in draft " + (string)msg["instanceID"] });
                    return;
                }
                var picked = (msg["choices"] as JsonArray ?? new JsonArray()).Select(id => (string)id).ToList();
                var offer = picking["selectionInfo"]["choices"].AsArray();
                int pack = (int)picking["selectionInfo"]["packNum"];
                var picks = state["collection"]?["previousPicks"] as JsonArray;
                if (picks == null) state["collection"] = new JsonObject { ["previousPicks"] = picks = new JsonArray() };
                foreach (var id in picked) picks.Add(new JsonObject { ["Item1"] = id, ["Item2"] = pack });
                if (msg["deck"] is JsonObject deck && state["modeInfo"] is JsonObject modeInfo) modeInfo["currentDeck"] = deck.DeepClone();
                var left = offer.Select(id => (string)id).Where(id => !picked.Contains(id)).ToList();
                int remaining = (int)picking["remainingPicks"] - picked.Count;
                if (remaining <= 0 || left.Count == 0)
                {
                    state["subState"] = new JsonObject { ["type"] = "Playing", ["record"] = new JsonObject { ["wins"] = 0, ["losses"] = 0 } };
                }
                else
                {
                    picking["remainingPicks"] = remaining;
                    picking["selectionInfo"]["choices"] = new JsonArray(left.Select(id => (JsonNode)id).ToArray());
                }
                client.Send("DraftStateUpdated", new JsonObject { ["instanceID"] = (string)draft["instanceID"], ["state"] = state.DeepClone() });
            }

            void enter(Gateway.Client client, string mode)
            {
                var cards = gateway.Data["archetypes"].AsArray().Where(a => attribute(a, CardTypeAttribute) != null
                    && attribute(a, RarityAttribute) != null && (string)attribute(a, RarityAttribute) != "Special").Select(a => (string)a["archetypeID"]).ToList();
                List<string> pack;
                lock (random) pack = cards.OrderBy(_ => random.Next()).Take(PackSize).ToList();
                bool forge = mode.EndsWith("Forge");
                var modeInfo = new JsonObject { ["livesRemaining"] = Lives, ["losses"] = 0, ["onRound"] = 0, ["opponents"] = new JsonArray() };
                if (!forge) modeInfo["currentDeck"] = new JsonObject
                {
                    ["deckID"] = Guid.NewGuid().ToString(), ["name"] = "Draft",
                    ["piles"] = new JsonObject { ["GeneralPile"] = new JsonArray(), ["SideboardPile"] = new JsonArray() },
                };
                var draft = new JsonObject
                {
                    ["instanceID"] = Guid.NewGuid().ToString(),
                    ["rewards"] = new JsonArray(),
                    ["state"] = new JsonObject
                    {
                        ["type"] = forge ? "PhoenixUserForgeState" : "PhoenixUserDraftState",
                        ["mode"] = mode,
                        ["collection"] = new JsonObject { ["previousPicks"] = new JsonArray() },
                        ["subState"] = new JsonObject
                        {
                            ["type"] = "Picking", ["remainingPicks"] = pack.Count - 1,
                            ["selectionInfo"] = new JsonObject
                            {
                                ["type"] = "PhoenixDraftSelectionInfo", ["packSize"] = pack.Count, ["packs"] = 1, ["packNum"] = 1,
                                ["choices"] = new JsonArray(pack.Select(id => (JsonNode)id).ToArray()),
                            },
                        },
                        ["modeInfo"] = modeInfo,
                    },
                };
                lock (runs) runsOf(client).Add(draft);
                client.Send("DraftStateUpdated", new JsonObject { ["instanceID"] = (string)draft["instanceID"], ["state"] = draft["state"].DeepClone() });
            }
            gateway.Sent += (client, type, msg) =>
            {
                if (type != "ProductsOpened") return;
                var entries = gateway.Data["draftManifest"]?["modeCost"] as JsonObject ?? new JsonObject();
                foreach (var product in (msg["products"] as JsonArray ?? new JsonArray()).Select(p => (string)p?["archetypeID"]))
                    foreach (var entry in entries.Where(e => string.Equals((string)e.Value, product, StringComparison.OrdinalIgnoreCase))) enter(client, entry.Key);
            };

            gateway.On("GetActiveDrafts", (client, msg) =>
            {
                var states = new JsonObject();
                foreach (var draft in runsOf(client).OfType<JsonObject>()) states[(string)draft["instanceID"]] = draft["state"].DeepClone();
                client.Send("ActiveDrafts", new JsonObject { ["states"] = states });
            });
            gateway.On("GetDraftManifest", (client, msg) => client.Send("DraftModesManifest", gateway.Data["draftManifest"].DeepClone().AsObject()));
            gateway.On("DraftSelection", pick);
            gateway.On("DraftSelectionWithDeck", pick);
            gateway.On("PlayDraftGame", (client, msg) =>
            {
                var draft = run(client, msg);
                var state = draft?["state"] as JsonObject;
                if ((string)state?["subState"]?["type"] != "Playing")
                {
                    client.Send("MatchQueueJoinFailed", new JsonObject { ["reason"] = "No game to play in draft " + (string)msg["instanceID"] });
                    return;
                }
                var deck = msg["deck"]?.DeepClone() ?? new JsonObject
                {
                    ["piles"] = new JsonObject { ["GeneralPile"] = new JsonArray((state["collection"]?["previousPicks"] as JsonArray ?? new JsonArray()).Select(p => (JsonNode)(string)p["Item1"]).ToArray()) },
                };
                client.Send("MatchQueueEntered", new JsonObject { ["estimatedWaitTime"] = 0 });
                Sideboard.Play(gateway, client, deck, ((string)state["mode"]).EndsWith("Forge") ? "Forge" : "Draft", won => record(client, draft, won));
            });
            gateway.On("SaveDraftDeck", (client, msg) =>
            {
                if (run(client, msg)?["state"]?["modeInfo"] is JsonObject modeInfo && msg["deck"] is JsonObject deck) modeInfo["currentDeck"] = deck.DeepClone();
                client.Send("DraftDeckSaved", new JsonObject
                {
                ["deckID"] = msg["deck"]?["deckID"]?.DeepClone(),
                ["deck"] = msg["deck"]?.DeepClone(),
                ["validationResults"] = new JsonArray(),
                });
            });
            gateway.On("ResignDraft", (client, msg) =>
            {
                var draft = run(client, msg);
                if (draft == null) client.Send("ServerError", new JsonObject { ["msg"] = "No draft " + (string)msg["instanceID"] });
                else end(client, draft);
            });
            gateway.On("ClaimDraftRewards", (client, msg) =>
            {
                var draft = run(client, msg);
                if (draft == null || (string)draft["state"]?["subState"]?["type"] != "ClaimingRewards")
                {
                    client.Send("ServerError", new JsonObject { ["msg"] = "No rewards to claim in draft " + (string)msg["instanceID"] });
                    return;
                }
                draft["rewards"] = draft["state"]["subState"]["rewards"]?.DeepClone() ?? new JsonArray();
                end(client, draft);
            });
        }
    }
}
