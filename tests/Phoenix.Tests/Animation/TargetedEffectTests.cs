using System.Collections.Generic;
using System.IO;
using System.Linq;
using phoenix.animation.effects.targeted;
using phoenix.attributes;
using phoenix.data.audio;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Animation
{
    /// An ability's effect from the local player's unit 6 to the opponent's unit 7: its source, its projectile and its hit,
    /// each loaded from Resources/StackEffects and placed at the cards, with the ability's sounds.
    public class TargetedEffectTests : TestEngine
    {
        /// <summary>
        /// The card positions the Layout gives; each effect instance is expected at one of these
        /// plus the requester's heightOffset.
        /// </summary>
        static readonly Vector3 at6 = new Vector3(0, 0, -3), at7 = new Vector3(4, 0, 3);

        class Layout : RenderRequester
        {
            public override int Layer { get { return 0; } }

            protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
            {
                var entities = AnimationMatchData.Find().Entities;
                setVisibility(cards, entities.All[new EntityID(6)].Composition, new GlobalTransform(at6, Vector3.one, Quaternion.identity), true);
                setVisibility(cards, entities.All[new EntityID(7)].Composition, new GlobalTransform(at7, Vector3.one, Quaternion.identity), true);
            }
        }

        /// <summary>
        /// Writes the text to a file under Resources in the data folder, making its folders first.
        /// </summary>
        static void resource(string name, string text)
        {
            var file = Path.Combine(Application.dataPath, "Resources", name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        /// <summary>
        /// Instantiated copies are named after their prefab with (Clone) appended.
        /// </summary>
        static GameObject instance(string name) { return GameObject.Find(name + "(Clone)"); }

        static bool playing(string sound)
        {
            // Looks among AudioController's children, inactive ones included, and every
            // AudioSource found, for one of that name that is playing.
            return AudioController.Instance.GetComponentsInChildren<AudioSource>(true).Concat(Object.FindObjectsOfType<AudioSource>())
                .Any(a => a.name == sound && a.isPlaying);
        }

        [Fact]
        public void TheSourceThenTheProjectileThenTheHitAreShownAtTheCardsWithTheAbilitysSounds()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            resource("StackEffects/stackFX_ember_cast.prefab", "");
            resource("StackEffects/stackFX_emberP1.prefab", "");
            resource("StackEffects/stackFX_ember_hit.prefab", "");
            foreach (var sound in new[] { "sfx.cast", "sfx.whoosh", "sfx.boom" }) resource(sound + ".ogg", "5");
            // Entity 1 is the root with no owner; 2 and 3 hang under it and each later id under id
            // minus 2, so 6 sits under 4 and 7 under 5; even ids belong to 1001, odd to 2002.
            var entities = PhoenixEntities.Create(new AccountID("1001"), new AccountID("2002"), new[] { 1, 2, 3, 4, 5, 6, 7 }.Select(id => new SerializedEntity
            {
                EntityID = new EntityID(id),
                ParentID = id == 1 ? null : new EntityID(id < 4 ? 1 : id - 2),
                OwningPlayerID = id == 1 ? null : new AccountID(id % 2 == 0 ? "1001" : "2002"),
            }).ToArray());
            Create<AnimationMatchData>().Initialize(new GameID("g1"), entities);
            Create<RendererManager>();
            Create<Layout>();
            var requester = Create<TargetEffectRequester>();
            // The private effects field is pointed at the requester, wiring the two without the
            // editor.
            typeof(TargetedEffects).GetField("effects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(Create<TargetedEffects>(), requester);
            EngineLoop.Frame();
            // Two frames let the managers and the layout start before the effect is made.
            EngineLoop.Frame();
            var lift = new Vector3(0, requester.heightOffset, 0);

            var effect = TargetedEffects.Find().CreateEffect(entities.All[new EntityID(6)].Composition, entities.All[new EntityID(7)].Composition,
                "ember_cast", "ember", "ember_hit", new AbilitySoundFXValues { SourceSound = "sfx.cast", ProjectileSound = "sfx.whoosh", ResolutionSound = "sfx.boom" });
            EngineLoop.Frame();
            Assert.Equal(at6 + lift, instance("stackFX_ember_cast").transform.position);
            Assert.True(playing("sfx.cast"));
            Assert.Equal(at7 + lift, instance("stackFX_emberP1").transform.position);
            Assert.True(playing("sfx.whoosh"));
            // After one frame the projectile already stands at unit 7 and is no longer in flight,
            // while the effect still blocks.
            Assert.False(effect.InFlight);
            Assert.True(effect.Blocking);

            // Resolving removes the source and shows the hit at unit 7 with its sound.
            TargetedEffects.Find().ResolveEffect(effect);
            EngineLoop.Frame();
            Assert.Null(instance("stackFX_ember_cast"));
            Assert.Equal(at7 + lift, instance("stackFX_ember_hit").transform.position);
            Assert.True(playing("sfx.boom"));
            Assert.True(effect.Resolved);
        }
    }
}
