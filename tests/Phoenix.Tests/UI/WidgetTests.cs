using phoenix.UI;
using phoenix.UI.tooltips;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Small shared widgets: a UnityEvent on the server's MatchRequested, and a tooltip that shows once its layout is stable.
    public class WidgetTests : UiTest
    {
        [Fact]
        public void AMatchRequestFromTheServerFiresTheEventWhileEnabled()
        {
            var session = Create<SessionProvider>();
            var warg = new AsyncWargSession();
            session.Initialize(warg);
            var listener = Create<EventOnMatchRequested>();
            int fired = 0;
            ((UnityEngine.Events.UnityEvent)Get(listener, "onMatchRequested")).AddListener(() => fired++);

            warg.Receive("{\"type\":\"MatchRequested\"}");
            EngineLoop.Frame();
            Assert.Equal(1, fired);

            listener.enabled = false;
            warg.Receive("{\"type\":\"MatchRequested\"}");
            EngineLoop.Frame();
            Assert.Equal(1, fired);
        }

        /// A tooltip whose text sets its size.
        public class SizedTooltip : TooltipItem
        {
            protected override void updateTooltip()
            {
                var text = TooltipData as string;
                RectTransform.sizeDelta = new Vector2(text == null ? 0 : text.Length * 10, 30);
            }
        }

        [Fact]
        public void ATooltipShowsOnlyOnceItsSizeHasSettled()
        {
            var go = new GameObject("tooltip", typeof(RectTransform), typeof(CanvasGroup));
            var tooltip = go.AddComponent<SizedTooltip>();
            var group = go.GetComponent<CanvasGroup>();
            tooltip.TooltipData = "Silver league: 2 packs";
            EngineLoop.Frame();
            Assert.Equal(0f, group.alpha);
            Frames(2);
            Assert.Equal(1f, group.alpha);

            tooltip.TooltipData = "Gold league: 3 packs and a rare";
            EngineLoop.Frame();
            Assert.Equal(0f, group.alpha);
            Frames(2);
            Assert.Equal(1f, group.alpha);
        }

        [Fact]
        public void ANumberCountsUpToItsNewValueAfterTheDelay()
        {
            var label = Create<FreeTypePluginTextArea>();
            var number = label.gameObject.AddComponent<AnimatedNumericText>();
            Set(number, "intPerSecond", 100f);
            Set(number, "delay", 0.5f);
            EngineLoop.Frame();
            number.SetValue(1000, true);
            Assert.Equal(1000.ToString("N0"), label.Text);

            number.SetValue(1200, false);
            float start = Time.time;
            var seen = new System.Collections.Generic.List<string>();
            Assert.True(EngineLoop.RunUntil(() => { seen.Add(label.Text); return label.Text == 1200.ToString("N0"); }));
            Assert.InRange(Time.time - start, 2.4f, 2.7f);
            Assert.Contains(1100.ToString("N0"), seen);
        }

        [Fact]
        public void AnItemShowsTheSpriteOfItsIndexWrappingAroundTheList()
        {
            var gold = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            var silver = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            var item = Create<SubscriptionProvider>();
            var image = new GameObject("rank").AddComponent<UnityEngine.UI.Image>();
            image.transform.SetParent(item.transform, false);
            var setter = image.gameObject.AddComponent<phoenix.ui.SetSpriteFromIndex>();
            Set(setter, "listSprites", new[] { new phoenix.ui.SpriteForIndex { ListIndex = 0, Sprite = gold }, new phoenix.ui.SpriteForIndex { ListIndex = 1, Sprite = silver } });

            item.Data = new solnerex.core.data.composition.DataComposition(new phoenix.ui.SpriteIndexData(3));
            Frames(2);
            Assert.Same(silver, image.sprite);

            item.Data = new solnerex.core.data.composition.DataComposition(new phoenix.ui.SpriteIndexData(4));
            Frames(2);
            Assert.Same(gold, image.sprite);
        }
    }
}
