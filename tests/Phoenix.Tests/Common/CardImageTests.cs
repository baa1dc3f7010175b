/*
 * Runs CardImageGenerator over four archetypes: a plain unit, a plain spell, a premium spell and a
 * card with no card type. On the first frame after Save, a single card is shown at the target
 * position and progress is counted out of 2. The test then waits for two files and checks their
 * names, the PNG signature, and a size matching the 64 by 96 render texture.
 */
using System.IO;
using System.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.data;
using phoenix.enums;
using phoenix.tools;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.localization;
using solnerex.core.rendererManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// The card image tool: each card in turn shown at the target and its camera's picture saved under the card's name.
    public class CardImageTests : TestEngine
    {
        static ArchetypeComponent archetype(string id, string name, CardTypes? type, bool premium = false)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, type, type, null),
                new ReadOnlyAttribute<LocalizableText>(PhoenixAttributes.Name.Key, name, name, null),
                new ReadOnlyAttribute<bool?>(PhoenixAttributes.IsPremium.Key, premium, premium, null),
            });
            return PhoenixArchetypes.CreateArchetype(new ArchetypeID(id), attributes);
        }

        [Fact]
        public void EveryCardThatIsNotPremiumIsShownAtTheTargetAndSavedUnderItsName()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            // The name contains a colon and quotes, and the saved file is named Fire- Dragon;
            // likewise Bolt! is saved as Bolt.
            var dragon = archetype("6b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01", "Fire: \"Dragon\"", CardTypes.Unit);
            Create<Archetypes>().Set(new[]
            {
                dragon,
                archetype("6b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02", "Bolt!", CardTypes.Spell),
                archetype("6b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03", "Shiny Bolt", CardTypes.Spell, premium: true),
                archetype("6b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d04", "Booster", null),
            });
            var manager = Create<RendererManager>();
            // The trailing slash lets the test append file names to the folder directly.
            var folder = Path.Combine(Application.persistentDataPath, "images") + "/";
            var go = new GameObject("generator");
            var camera = new GameObject("camera").AddComponent<Camera>();
            // The camera renders into a 64 by 96 texture, and the PNG header must repeat that
            // size.
            camera.targetTexture = new RenderTexture(64, 96, 24);
            var target = new GameObject("target").transform;
            // The shown card's transform must match this position.
            target.position = new Vector3(3, 4, 5);
            var tool = go.AddComponent<CardImageGenerator>();
            tool.RenderCamera = camera;
            tool.TargetPosition = target;
            tool.ProgressLabel = go.AddComponent<Text>();
            tool.Path = folder;
            EngineLoop.Frame();

            tool.Save();
            EngineLoop.Frame();
            var shown = manager.GetCards(int.MaxValue);
            // Only one card is on show at a time.
            var first = Assert.Single(shown);
            Assert.Equal(new Vector3(3, 4, 5), first.Value.Transform.position);
            Assert.True(first.Value.Show);
            // While the first of the two cards is shown, the label ends with /2.
            Assert.EndsWith("/2", tool.ProgressLabel.text);
            Assert.True(EngineLoop.RunUntil(() => Directory.GetFiles(folder).Length == 2, 2f));

            var files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "Bolt.png", "Fire- Dragon.png" }, files);
            var png = File.ReadAllBytes(folder + "Bolt.png");
            // These are the first four bytes of the signature every PNG file starts with.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
            // Width and height are big-endian 32-bit values at offsets 16 and 20, inside the IHDR
            // chunk that follows the 8-byte signature.
            Assert.Equal(64, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.Equal(96, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
            // The label reads 2/2 once both images have been saved.
            Assert.Equal("2/2", tool.ProgressLabel.text);
        }
    }
}
