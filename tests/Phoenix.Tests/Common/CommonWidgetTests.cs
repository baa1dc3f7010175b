/*
 * Tests small shared UI and data behaviours in isolation: stored volumes, sounds tied to an
 * object, entity peers, season-end rewards, the unopened-pack animation, health text, forced
 * scroll start, damage text and a button gated by server features. Each test builds its objects by
 * hand. Components whose private fields need wiring are added to an inactive object, filled
 * through set and only then activated. Server messages arrive through an AsyncWargSession and are
 * followed by frames of the test engine loop before anything is checked.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.util;
using phoenix.data;
using phoenix.data.Shop;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.session;
using solnerex.core.wargServer;
using phoenix.preferences;
using solnerex.core.attributes;
using solnerex.core.audio.settings;
using solnerex.core.audio.settings.ui;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.products;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// The small shared behaviours: the volume sliders, a sound stopped with its object, the peers of an entity, the
    /// season's end rewards named for the league.
    public class CommonWidgetTests : TestEngine
    {
        static void set(object target, string field, object value)
        {
            // Sets a private serialized field by reflection on the runtime type, standing in for
            // inspector wiring.
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void TheVolumeSliderShowsTheStoredVolumeAndStoresWhatThePlayerSets()
        {
            // Only music is given a stored value; the other categories are left untouched.
            Prefs.Instance.MusicVolume.Set(new AudioVolume { StoredVolume = 0.25f });
            var go = new GameObject("music");
            // Kept inactive while its fields are set, because Unity runs a component's Awake and
            // OnEnable only once its object is active; the skin then starts with slider and toggle
            // already in place.
            go.SetActive(false);
            var slider = go.AddComponent<Slider>();
            var mute = go.AddComponent<Toggle>();
            var skin = go.AddComponent<CategoryVolumeSkin>();
            skin.AudioType = CategoryVolumeSkin.AudioTypes.Music;
            set(skin, "volumeSlider", slider);
            set(skin, "muteToggle", mute);
            go.SetActive(true);
            EngineLoop.Frame();
            // The stored 0.25 shows on the slider, and the unmuted state shows on the toggle.
            Assert.Equal(0.25f, slider.value);
            Assert.False(mute.isOn);

            slider.value = 0.75f;
            mute.isOn = true;
            EngineLoop.Frame();
            var stored = Prefs.Instance.MusicVolume.Get().Get();
            Assert.Equal(0.75f, stored.StoredVolume);
            Assert.True(stored.Muted);
            // the other categories keep theirs
            Assert.Equal(1f, Prefs.Instance.SFXVolume.Get().Get().StoredVolume);
        }

        [Fact]
        public void ASoundStopsWhenTheObjectThatPlaysItIsDestroyed()
        {
            // A 60-second clip keeps both sounds playing over the few frames of the test.
            var clip = new AudioClip { length = 60f };
            var loop = AudioController.Play("ambience.wind");
            loop.clip = clip;
            var other = AudioController.Play("ambience.fire");
            other.clip = clip;
            // The holder names only the wind sound; the fire sound must keep playing after the
            // holder goes.
            var holder = Create<StopAudioOnDestroy>();
            holder.SoundName = "ambience.wind";
            EngineLoop.Frame();
            Assert.True(loop.isPlaying);

            Object.Destroy(holder.gameObject);
            EngineLoop.Frame();
            Assert.False(loop.isPlaying);
            Assert.True(other.isPlaying);
        }

        static EntityComponent card(Entities entities, int id, params Subtypes[] subtypes)
        {
            // Takes an entity already built by Reinitialize and gives it a subtype list and
            // CardTypeData, so it counts as a card.
            var entity = entities.All[new EntityID(id)];
            entity.Attributes.Update(new IAttribute[] { new ReadOnlyAttribute<Subtypes[]>(PhoenixAttributes.SubtypeList.Key, subtypes, subtypes, null) });
            entity.Add(new CardTypeData(entity.Attributes));
            return entity;
        }

        [Fact]
        public void AnEntitysPeersAreTheCardsBesideItThatAreNoWeapons()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            // The ParentID expression sends 2 to 1, sends 3 and 7 to 2, and sends everything else
            // (4, 5, 6) to 3; 1 has no parent.
            var entities = new Entities();
            // playmat 1 > player 2 > field 3 > units 4, 5, weapon 6, and an empty zone 7 under the player
            entities.Reinitialize(new[] { 1, 2, 3, 4, 5, 6, 7 }.Select(id => new SerializedEntity
            {
                EntityID = new EntityID(id),
                ParentID = id == 1 ? null : new EntityID(id == 2 ? 1 : id == 3 || id == 7 ? 2 : 3)
            }));
            // Entity 4 has no subtypes, 5 is a relic and 6 a weapon; 7 never gets CardTypeData.
            var unit = card(entities, 4);
            card(entities, 5, Subtypes.Relic);
            card(entities, 6, Subtypes.Weapon);

            var go = new GameObject("peers");
            go.AddComponent<SubscriptionProvider>().Data = unit.Composition;
            go.AddComponent<FilterForNonWeaponCards>();
            var peers = go.AddComponent<PeerMultiSelect>();
            EngineLoop.Frame();
            // The peers include the unit itself and the relic beside it. The weapon 6 is filtered
            // out, and 7, under the player rather than the field, is not beside it.
            Assert.Equal(new[] { 4, 5 }, peers.Selections.Select(e => int.Parse(e.EntityID.ToString())));

            // a zone's peers are no cards
            go.GetComponent<SubscriptionProvider>().Data = entities.All[new EntityID(3)].Composition;
            EngineLoop.Frame();
            Assert.Empty(peers.Selections);
        }

        [Fact]
        public void TheSeasonsEndFromTheServerNamesItsRewardsForTheLeague()
        {
            // The rewards list holds one empty object, which is enough for one reward entry.
            var message = JsonFx.Json.JsonReader.Deserialize<LeagueSeasonComplete>(
                "{\"league\":\"Gold\",\"score\":12.5,\"rank\":\"Gold\",\"rewards\":[{}]}");
            Assert.Single(((IHasRewards)message).Rewards);
            Assert.Equal(12.5f, message.CurrentScore);
            // The shown name comes from a localization key that ends in the league name, Gold.
            Assert.Equal(L.LT("rewards.offertype.LeagueSeasonComplete.Gold"), ((IRewardsWithShownName)message).ShownName.DisplayText);
        }
    
        [Fact]
        public void ThePackAnimationIsTriggeredWhenThePlayerGetsMoreUnopenedPacks()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            const string pack = "9a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01";
            const string unit = "9a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02";
            var packAttributes = new MutableAttributes();
            // A product archetype of type Packs and a unit card, so counts for both can arrive in
            // one message.
            packAttributes.Update(new IAttribute[] { new ReadOnlyAttribute<ProductTypes?>(PhoenixAttributes.ProductType.Key, ProductTypes.Packs, ProductTypes.Packs, null) });
            var unitAttributes = new MutableAttributes();
            unitAttributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, CardTypes.Unit, CardTypes.Unit, null) });
            Create<Archetypes>().Set(new[] { PhoenixArchetypes.CreateArchetype(new ArchetypeID(pack), packAttributes), PhoenixArchetypes.CreateArchetype(new ArchetypeID(unit), unitAttributes) });
            var session = new AsyncWargSession();
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            Create<Collection>().SetSource(new WargCollectionSource(provider));
            // Sends a collection count with the given tradable numbers for the pack and the unit,
            // the pack always also having one non-tradable copy; two frames let the collection
            // take it in.
            System.Action<int, int> counts = (packs, units) =>
            {
                session.Receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[{\"archetypeID\":\"" + pack + "\",\"tradable\":" + packs +
                                ",\"nontradable\":1},{\"archetypeID\":\"" + unit + "\",\"tradable\":" + units + ",\"nontradable\":0}]}");
                EngineLoop.Frame();
                EngineLoop.Frame();
            };
            // Starting point: one tradable pack and three units, set before the trigger exists.
            counts(1, 3);

            var go = new GameObject("shop button");
            go.SetActive(false);
            go.AddComponent<DataForUnopenedPacks>();
            var animator = go.AddComponent<Animator>();
            var trigger = go.AddComponent<TriggerOnUnopenedPackChange>();
            set(trigger, "animator", animator);
            go.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            // The first counts the trigger sees do not fire it.
            Assert.False(animator.GetBool("PackPurchased"));

            // more cards are no packs; fewer packs (one opened) trigger nothing
            counts(1, 5);
            Assert.False(animator.GetBool("PackPurchased"));
            counts(0, 5);
            Assert.False(animator.GetBool("PackPurchased"));
            // Going from 0 to 2 tradable packs is a rise, which sets the animator's PackPurchased
            // bool.
            counts(2, 5);
            Assert.True(animator.GetBool("PackPurchased"));
        }
    
        [Fact]
        public void APlayersHealthShowsWhatTheServerLastSent()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 20, 20, null) });
            var go = new GameObject("health");
            // The renderer gets health from a CardStatsData over these attributes, handed to it
            // through the subscription provider.
            go.AddComponent<SubscriptionProvider>().Data = new DataComposition(new CardStatsData(attributes));
            var renderer = go.AddComponent<PlayerHealthRenderer>();
            EngineLoop.Frame();
            EngineLoop.Frame();
            // The text area is found on the object; the test never adds one.
            Assert.Equal("20", go.GetComponent<FreeTypePluginTextArea>().Text);

            // The first value, 17, is the one shown.
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 17, 20, null) });
            EngineLoop.Frame();
            Assert.Equal("17", go.GetComponent<FreeTypePluginTextArea>().Text);
        }

        [Fact]
        public void AScrollListStartsWhereItIsToldForItsFirstFramesThenFollowsThePlayer()
        {
            var go = new GameObject("list");
            go.SetActive(false);
            var scroll = go.AddComponent<ScrollRect>();
            var force = go.AddComponent<ForceScrollRectStartPosition>();
            set(force, "forceNormYPos", 1f);
            set(force, "numFramesToForce", 3);
            // Activated after wiring, with 1 as the target position and 3 as the frame count.
            go.SetActive(true);
            EngineLoop.Frame();
            Assert.Equal(1f, scroll.verticalNormalizedPosition);
            scroll.verticalNormalizedPosition = 0.5f;
            // The second frame still forces the list back to 1 over the 0.5 set in between.
            EngineLoop.Frame();
            Assert.Equal(1f, scroll.verticalNormalizedPosition);
            // From the third frame on, the player's 0.25 holds each time.
            for (int i = 0; i < 3; i++)
            {
                scroll.verticalNormalizedPosition = 0.25f;
                EngineLoop.Frame();
                Assert.Equal(0.25f, scroll.verticalNormalizedPosition);
            }
        }

        [Fact]
        public void DamageTextPlaysTheAnimationOfTheSideThatWasHit()
        {
            var go = new GameObject("damage");
            go.SetActive(false);
            var animator = go.AddComponent<Animator>();
            var text = go.AddComponent<FreeTypePluginTextArea>();
            var effect = go.AddComponent<DamageTextEffect>();
            set(effect, "TextArea", text);
            // False means the second player's entity was hit, so the animator's IsP2 bool is set
            // and the IsP1 bool cleared.
            effect.IsP1EntityDamaged = false;
            go.SetActive(true);
            effect.Text = "-3";
            EngineLoop.Frame();
            Assert.True(animator.GetBool("IsP2EntityDamaged"));
            Assert.False(animator.GetBool("IsP1EntityDamaged"));
            Assert.Equal("-3", text.Text);
            // The effect is not complete right after the text shows.
            Assert.False(effect.Complete);
        }

        [Fact]
        public void AFeatureListButtonIsLockedUntilTheServerOpensOneOfItsFeatures()
        {
            var session = new AsyncWargSession();
            var provider = Create<SessionProvider>();
            provider.Initialize(session);
            var switchboard = Create<solnerex.core.switchboard.FeatureSwitchboard>();
            // The switchboard asks for statuses before any arrive; the two FeatureStatuses
            // messages below answer it.
            switchboard.Request();
            var button = new GameObject("StoreButton");
            button.AddComponent<Button>();
            var lockout = new GameObject("Lockout");
            lockout.transform.SetParent(button.transform, false);
            var gate = button.AddComponent<phoenix.switchboard.DisableFeatureListBehavior>();
            set(gate, "Features", new[] { "Store", "Shop" });
            set(gate, "lockout", lockout);

            // Both listed features are closed, so the button is disabled and its lockout child
            // shown.
            session.Receive("{\"type\":\"FeatureStatuses\",\"features\":{\"Store\":false,\"Shop\":false}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.False(button.GetComponent<Button>().interactable);
            Assert.True(lockout.activeSelf);

            // Only Shop is mentioned, and it is open; one open feature from the list is enough to
            // unlock the button.
            session.Receive("{\"type\":\"FeatureStatuses\",\"features\":{\"Shop\":true}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(button.GetComponent<Button>().interactable);
            Assert.False(lockout.activeSelf);
        }
    }
}


