/*
 * A command that names an unnamed deck after its threshold colors; a deck that already has a name
 * is left alone. No colors gives the default deck name. One to three colors fill the matching
 * localized template with the localized color names, in the order GetThresholdColors returns them.
 * More than three colors gives the multi-faction name.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using phoenix.data;
using phoenix.deckeditor.data;
using phoenix.enums;

namespace phoenix.DeckEditor.exitFlow
{
    public class CheckDefaultDeckName : Command
    {
        /// <summary>
        /// Maps each of the five colors to the localization key for its name. A color not listed
        /// here would make the lookups below throw.
        /// </summary>
        readonly Dictionary<Colors, string> colorStrings = new Dictionary<Colors, string>(ColorsComparer.Default)
        {
            {Colors.Fire, "tooltips.deckbuilder.sigilRed"},
            {Colors.Time, "tooltips.deckbuilder.sigilYellow"},
            {Colors.Justice, "tooltips.deckbuilder.sigilGreen"},
            {Colors.Primal, "tooltips.deckbuilder.sigilBlue"},
            {Colors.Shadow, "tooltips.deckbuilder.sigilPurple"}
        };

        const string noFaction = "deck.defaultname";
        const string multifaction = "deckbuilder.autoname.multi";
        const string autoNamedDeckLoc1 = "deckbuilder.autoname.one";
        const string autoNamedDeckLoc2 = "deckbuilder.autoname.two";
        const string autoNamedDeckLoc3 = "deckbuilder.autoname.three";
        
        protected override IEnumerator execute()
        {

            // Throws if there is no DeckEditScene.
            var scene = solnerex.core.Finder.FindOrThrow<DeckEditScene>();
            var nameData = scene.Model.Composition.GetOne<phoenix.deckeditor.data.DeckName>();
            var deckArea = scene.Model.Composition.GetOne<global::deckeditor.data.DeckAndSideboardCards>();

            if (nameData.IsUnnamed())
            {
                // Only Item1, the list of colors, is used.
                var threeHighestColors = deckArea.GetThresholdColors();
                List<Colors> colorsList = threeHighestColors.Item1;

                if (colorsList.Count == 0)
                {
                    nameData.Name = L.LT(noFaction);
                    yield break;
                }
                
                if (colorsList.Count == 1)
                {
                    // For example, a single Fire color formats the one-color template with the
                    // localized text of tooltips.deckbuilder.sigilRed.
                    nameData.Name = string.Format(L.LT(autoNamedDeckLoc1), L.LT(colorStrings[colorsList[0]]));
                    yield break;
                }

                if (colorsList.Count == 2)
                {
                    nameData.Name = string.Format(L.LT(autoNamedDeckLoc2), L.LT(colorStrings[colorsList[0]]), L.LT(colorStrings[colorsList[1]]));
                    yield break;
                }

                if (colorsList.Count == 3)
                {
                    nameData.Name = string.Format(L.LT(autoNamedDeckLoc3), L.LT(colorStrings[colorsList[0]]), L.LT(colorStrings[colorsList[1]]), L.LT(colorStrings[colorsList[2]]));
                    yield break;
                }

                else if (colorsList.Count > 3)
                {
                    // This last branch ends the coroutine by falling through instead of by yield
                    // break.
                    nameData.Name = L.LT(multifaction);
                }
            }
        }
    }
}
