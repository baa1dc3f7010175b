/*
 * Tests RandomTip, which rotates loading-screen tips from key prefixes. It is built with one
 * general prefix and a one-second rotation. The set of texts seen over a few seconds shows which
 * tips are drawn, and a RequestMatchContext holding a ranked game mode adds that mode's tips.
 * Contexts are removed before and after each test so that a mode left behind does not change the
 * tips.
 */
using System.Collections.Generic;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using phoenix.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Loading-screen tips: the general ones, and those of the game mode being started, in turn without repeats.
    public class RandomTipTests : UiTest
    {
        public RandomTipTests()
        {
            ContextObjectUtil.RemoveAllContexts();
        }

        public override void Dispose()
        {
            ContextObjectUtil.RemoveAllContexts();
            base.Dispose();
        }

        static RandomTip tip()
        {
            var go = new GameObject("tip");
            // Built inactive and activated after its fields are set, so it starts with them.
            go.SetActive(false);
            go.AddComponent<Text>();
            var tip = go.AddComponent<RandomTip>();
            Set(tip, "tipPrefixes", new[] { "tips.general" });
            Set(tip, "rotateDelay", 1f);
            go.SetActive(true);
            return tip;
        }

        static HashSet<string> shownOver(RandomTip tip, int seconds)
        {
            var shown = new HashSet<string>();
            var text = tip.GetComponent<Text>();
            // Samples the text on every frame until the given seconds pass; with a one-second
            // rotation, several tips go by.
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                shown.Add(text.text);
                EngineLoop.Frame();
            }
            return shown;
        }

        [Fact]
        public void TipsOfTheModeBeingStartedJoinTheGeneralOnes()
        {
            var general = shownOver(tip(), 4);
            // The general prefix yields exactly these two tips over four seconds.
            Assert.Equal(new HashSet<string> { "A deck needs at least forty cards.", "You may redraw your opening hand once." }, general);

            ContextObjectUtil.CreateContextObject("RequestMatchContext").Add(new GameMode { Mode = GameModes.Ranked });
            var ranked = shownOver(tip(), 3);
            // Over three seconds, exactly three different tips appear, so none repeats; one of
            // them comes from the ranked mode, and the listed tip is not among them.
            Assert.Equal(3, ranked.Count);
            Assert.Contains("Winning streaks raise your league rank faster.", ranked);
            Assert.DoesNotContain("Pick cards of two colors at most.", ranked);
        }
    }
}
