/*
 * Checks PhoenixExtensions on values built directly in the test. These are MatchFound messages
 * whose game options are filled from key/value pairs, the Compare ranking of selection hints and
 * target strengths, and shuffling a hand of ten child entities.
 */
using System.Linq;
using phoenix.enums;
using proto.match.enums;
using solnerex.core.match;
using solnerex.core.match.selection.messages;
using solnerex.core.matchmaking.messages.incoming;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// PhoenixExtensions as the program uses it: the game mode CurrentMatch reads from a MatchFound's options,
    /// the order of selection hints, and shuffling an entity's children.
    public class PhoenixExtensionsTests : TestEngine
    {
        /// <summary>
        /// The arguments alternate key, value. An odd count makes options[i + 1] run past the end
        /// of the array and throw.
        /// </summary>
        static MatchFound found(params string[] options)
        {
            var message = new MatchFound();
            for (var i = 0; i < options.Length; i += 2)
            {
                message.GameOptions[options[i]] = options[i + 1];
            }
            return message;
        }

        [Theory]
        [InlineData("Versus", "Casual", GameModes.Casual)]
        [InlineData("Versus", "Ranked", GameModes.Ranked)]
        [InlineData("Survival", "", GameModes.Gauntlet)]
        [InlineData("MicroCampaign", "", GameModes.Story)]
        [InlineData("Unknown", "", GameModes.None)]
        public void GameModeComesFromTheClientGameModeOption(string clientMode, string details, GameModes expected)
        {
            // Only "Versus" uses GameModeDetails, to choose Casual or Ranked. The other modes are
            // passed empty details.
            Assert.Equal(expected, found("ClientGameMode", clientMode, "GameModeDetails", details).GetGameMode());
        }

        [Fact]
        public void AMatchWithoutAClientGameModeHasNone()
        {
            // The first call has no ClientGameMode key at all; the second has one with an empty
            // value.
            Assert.Equal(GameModes.None, found("handler", "phoenix").GetGameMode());
            Assert.Equal(GameModes.None, found("ClientGameMode", "").GetGameMode());
        }

        [Fact]
        public void SelectOutranksUnselectAndStrengthOutranksNegative()
        {
            // Compare returns 1 when the receiver ranks higher and -1 when it ranks lower.
            Assert.Equal(1, MatchHint.Select.Compare(MatchHint.Unselect));
            Assert.Equal(-1, MatchHint.NONE.Compare(MatchHint.Unselect));
            Assert.Equal(1, TargetStrength.STRENGTH.Compare(TargetStrength.POSITIVE));
            Assert.Equal(-1, TargetStrength.LOW_NEGATIVE.Compare(TargetStrength.NONE));
        }

        [Fact]
        public void ShufflingKeepsEveryChildUnderItsParent()
        {
            var hand = new EntityComponent(new EntityID(100));
            var cards = Enumerable.Range(0, 10).Select(i => new EntityComponent(new EntityID(i))).ToList();
            cards.ForEach(hand.AddChild);

            hand.ShuffleChildren();

            // Both sides are sorted by ID first, so only membership is compared; the order the
            // shuffle produced does not matter.
            Assert.Equal(cards.OrderBy(c => c.EntityID), hand.Children.OrderBy(c => c.EntityID));
            Assert.All(hand.Children, c => Assert.Same(hand, c.Parent));
        }
    }
}
