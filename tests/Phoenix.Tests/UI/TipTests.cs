/*
 * Drives the tip provider, its dialog and the tip glossary from a fixed JSON tip set and checks
 * what each one shows. The constructor builds an inactive dialog with an icon display, then a tip
 * provider whose holder stays inactive until its definitions and dialog are set. Each test raises
 * events or builds a glossary, advances engine frames, and reads back the current tip, the
 * dialog's data and sprite, or the glossary's children. A tip matches by event name and, where the
 * JSON gives predicates, by the raised data. The tests also expect that a tip already shown is not
 * shown again.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.enums;
using phoenix.tips;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.tips.behaviours;
using solnerex.core.tips.data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// The tips the game's registry resolves when an event is raised, shown in the tip dialog, and the glossary listing them.
    public class TipTests : UiTest
    {
        /// <summary>
        /// Four tips: "never" waits for an event named "none" that no test raises; "draft" needs a
        /// draft event whose prefabName is "draft"; "flying" needs a viewed card whose attribute
        /// mask matches the Flying value; "deck" fires when a new deck is opened. Only "flying" and
        /// "deck" are in the keywords category that the glossary test lists.
        /// </summary>
        const string Tips = "[" +
            "{\"id\":\"never\",\"category\":\"modes\",\"title\":\"tips.ranked.league\",\"body\":\"tips.ranked.league\",\"event\":{\"name\":\"none\"}}," +
            "{\"id\":\"draft\",\"category\":\"modes\",\"title\":\"tips.draft.pick\",\"body\":\"tips.general.deck\",\"event\":{\"name\":\"player_begins_a_draft\",\"predicates\":{\"prefabName\":\"draft\"}}}," +
            "{\"id\":\"flying\",\"category\":\"keywords\",\"title\":\"tips.general.mulligan\",\"body\":\"tips.general.deck\",\"event\":{\"name\":\"view_card\"," +
            "\"predicates\":{\"attributePredicates\":[{\"attributeMask\":{\"key\":169,\"values\":[\"Flying\"]}}]}}}," +
            "{\"id\":\"deck\",\"category\":\"keywords\",\"title\":\"tips.general.deck\",\"body\":\"tips.general.deck\",\"event\":{\"name\":\"player_opens_a_new_deck\"}}" +
            "]";

        readonly TipProvider tips;
        readonly SubscriptionProvider dialog;
        readonly Image icon;
        /// <summary>
        /// Two separate sprite instances, so Assert.Same can tell by reference which one the icon
        /// display picked.
        /// </summary>
        readonly Sprite draftSprite = new Sprite();
        readonly Sprite defaultSprite = new Sprite();

        public TipTests()
        {
            // The dialog starts inactive, so the later activeSelf check shows that raising a tip
            // is what opened it.
            dialog = new GameObject("TipDialog").AddComponent<SubscriptionProvider>();
            dialog.gameObject.SetActive(false);
            var display = dialog.gameObject.AddComponent<DisplayCurrentTipDialogIcon>();
            icon = Child<Image>(dialog.gameObject, "Icon");
            // Private serialized fields are filled by name. Only the name "draft" has its own
            // icon, so the flying tip is expected to fall back to defaultSprite.
            Set(display, "tipImage", icon);
            Set(display, "defaultTipSprite", defaultSprite);
            Set(display, "namedTipIcons", new[] { new TipIcon { Name = "draft", Sprite = draftSprite } });

            // The holder stays inactive while the TipProvider is added, so its Awake does not run
            // before tipDefinitions and tipDialog are set; activating it at the end triggers that
            // setup.
            var holder = new GameObject("Tips");
            holder.SetActive(false);
            tips = holder.AddComponent<TipProvider>();
            Set(tips, "tipDefinitions", new TextAsset(Tips));
            Set(tips, "tipDialog", dialog);
            holder.SetActive(true);
            EngineLoop.Frame();
        }

        /// <summary>
        /// Builds a card's data whose keyword-list attribute holds the given keywords, which is
        /// what the flying tip's attribute predicate is matched against.
        /// </summary>
        static DataComposition card(params Keywords[] keywords)
        {
            var entity = new EntityComponent(new EntityID(40));
            entity.Attributes.GetAttribute(PhoenixAttributes.KeywordList).Value = keywords;
            return new DataComposition(entity);
        }

        [Fact]
        public void ARaisedEventShowsTheTipItsResolverMeetsInTheDialogWithItsIcon()
        {
            // Two frames let the dialog open and the icon display pick its sprite before the
            // asserts.
            tips.Raise(PhoenixTipRegistry.Player_Begins_A_Draft);
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.Equal("draft", tips.CurrentTip.ID);
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("tips.draft.pick", dialog.Data.GetOne<TipData>().Title);
            Assert.Same(draftSprite, icon.sprite);
        }

        [Fact]
        public void AViewedCardShowsTheTipWhoseAttributesItHoldsOnlyOnce()
        {
            // A card holding only Killer fails the Flying predicate, so no tip becomes current.
            tips.Raise("view_card", card(Keywords.Killer));
            Assert.Null(tips.CurrentTip);

            // Flying among other keywords is enough to match.
            tips.Raise("view_card", card(Keywords.Killer, Keywords.Flying));
            Assert.Equal("flying", tips.CurrentTip.ID);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Same(defaultSprite, icon.sprite);

            // Draft replaces the current tip. Raising view_card for Flying again leaves draft
            // current and RaisedData empty, so the already-shown tip is neither shown nor queued.
            tips.Raise(PhoenixTipRegistry.Player_Begins_A_Draft);
            Assert.Equal("draft", tips.CurrentTip.ID);
            tips.Raise("view_card", card(Keywords.Flying));
            Assert.Equal("draft", tips.CurrentTip.ID);
            Assert.Empty(tips.RaisedData);
        }

        [Fact]
        public void TheGlossaryListsTheTipsOfItsCategoriesByTitleAndJumpsToOne()
        {
            // The glossary stays inactive until all its fields are wired, so its setup sees the
            // full hierarchy.
            var glossaryObject = new GameObject("Glossary");
            glossaryObject.SetActive(false);
            var glossary = glossaryObject.AddComponent<TipGlossaryProvider>();
            var scroll = new GameObject("Body", typeof(RectTransform)).AddComponent<ScrollRect>();
            scroll.transform.SetParent(glossaryObject.transform, false);
            scroll.content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            scroll.content.SetParent(scroll.transform, false);
            scroll.verticalScrollbar = Child<Scrollbar>(glossaryObject, "Scrollbar");
            var selection = new GameObject("Selection").transform;
            // Only the keywords category is listed, which leaves the "deck" and "flying" tips.
            Set(glossary, "categories", new List<string> { "keywords" });
            Set(glossary, "selectionArrayTransform", selection);
            Set(glossary, "bodyScrollRect", scroll);
            Set(glossary, "bodyEntryPrefabLeft", entry<TipGlossaryBodyText>("Left"));
            Set(glossary, "bodyEntryPrefabRight", entry<TipGlossaryBodyText>("Right"));
            Set(glossary, "itemPrefab", entry<TipGlossaryTitleText>("Title"));
            glossaryObject.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();

            // The titles sort by their displayed text: "A deck needs…" (the deck tip) comes before
            // "You may redraw…" (the flying tip).
            Assert.Equal(2, selection.childCount);
            Assert.Equal(new[] { "A deck needs at least forty cards.", "You may redraw your opening hand once." },
                Enumerable.Range(0, 2).Select(i => selection.GetChild(i).GetComponent<Text>().text));
            // The deck tip's body entry comes first. The flying tip's body uses the same
            // localization key as the deck tip's title, so the second entry reads "A deck needs at
            // least forty cards."
            Assert.Equal(2, scroll.content.childCount);
            Assert.Equal("deck", scroll.content.GetChild(0).GetComponent<SubscriptionProvider>().Data.GetOne<TipData>().ID);
            Assert.Equal("A deck needs at least forty cards.", scroll.content.GetChild(1).GetComponent<Text>().text);

            // Selecting the second title sets Active on the matching body entry's animator and
            // clears it on the other entry.
            selection.GetChild(1).GetComponent<TipGlossarySelectionArrayEntry>().SelectEntry();
            Assert.True(scroll.content.GetChild(1).GetComponent<Animator>().GetBool("Active"));
            Assert.False(scroll.content.GetChild(0).GetComponent<Animator>().GetBool("Active"));
        }

        /// A prefab as an asset: active itself, kept out of the live scene under an inactive holder.
        static GameObject entry<T>(string name) where T : Component
        {
            // An inactive holder keeps the prefab's own active flag true while stopping any
            // component callbacks until the glossary instantiates copies. Every entry carries all
            // components, so the same builder serves for titles and bodies.
            var assets = new GameObject("assets");
            assets.SetActive(false);
            var prefab = new GameObject(name, typeof(RectTransform));
            prefab.transform.SetParent(assets.transform, false);
            prefab.AddComponent<SubscriptionProvider>();
            prefab.AddComponent<Animator>();
            prefab.AddComponent<T>();
            prefab.AddComponent<TipGlossarySelectionArrayEntry>();
            return prefab;
        }
    }
}
