/*
 * Resolves cheat arguments that name a card archetype and supplies the current match's game ID to
 * the cheat system. An argument is first tried as a GUID and then as a loose, case-insensitive
 * name search over playable card archetypes. The archetype registry is looked up once, on first
 * use, and reused after that.
 */
using solnerex.core;
using solnerex.core.cheats;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.match;
using System;
using solnerex.core.data;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using solnerex.core.util;
using System.Linq;
using solnerex.core.data.composition;

namespace phoenix.cheats
{
    public class PhoenixCheatParser : ICheatParser
    {
        Archetypes archetypes;

        /// <summary>
        /// Returns the archetype ID as a string, or an empty string when neither the GUID form nor
        /// a name search matches.
        /// </summary>
        public string ParseArchetypeIDParam(string input,
            IEnumerable<Tuple<CheatArgumentDefinition, string>> args)
        {
            if (archetypes == null)
            {
                Finder.FindOrThrow(out archetypes);
            }

            ArchetypeID archetypeId;
            if(tryParseArchetypeId(input, out archetypeId))
                return archetypeId.ToString();
            if (tryParseArchetypeName(input, out archetypeId))
                return archetypeId.ToString();

            return string.Empty;
        }

        private bool tryParseArchetypeId(string cheatInput, out ArchetypeID archID)
        {
            // A GUID-shaped input is taken directly as an ID, without checking that such an
            // archetype exists.
            if (ConvertUtil.IsGuid(cheatInput))
            {
                archID = new ArchetypeID(cheatInput);
                return true;
            }
            archID = null;
            return false;
        }

        private bool tryParseArchetypeName(string cheatInput, out ArchetypeID archId)
        {
            var split = cheatInput.Split(' ');
            // The words are joined with ".+", so they must appear in order with at least one
            // character between them. For example, "fire drag" becomes "fire.+drag", which matches
            // "Fire Dragon". The input is used as a regex pattern without escaping.
            string delimiter = solnerex.core.util.StringUtil.JoinString(split, ".+");

            Regex regex = new Regex(delimiter, RegexOptions.IgnoreCase);

            // Only real card archetypes are searched. Invalid, deck-image, avatar and premium
            // entries are skipped.
            var matchingCardArchetypeComponents = archetypes.All
                .Where(x => x.Value.Has<CardTypeData>())
                .Where(x =>
                {
                    var cardTypeData = x.Value.GetOne<CardTypeData>();
                    return
                        cardTypeData.CardType != CardTypes.Invalid
                        && cardTypeData.CardType != CardTypes.DeckImage
                        && cardTypeData.CardType != CardTypes.Avatar
                        && !cardTypeData.IsPremium;
                });

            var names = matchingCardArchetypeComponents
                .Select(arch => arch.Value.GetOne<NameData>())
                .Where(arch =>
                {
                    var nameR = regex.Match(arch.Name);
                    return nameR.Success;
                });
            // The shortest matching name wins, so the closest match is preferred. OrderBy is
            // stable, so names of equal length keep their registry order.
            var sortedNames = names.OrderBy(arch => arch.Name.Length);
            
            NameData firstOrDefault = sortedNames.FirstOrDefault();
            archId = null;
            
            if(firstOrDefault != null)
            {
                // The name component is used to reach the archetype component of the same
                // archetype, which holds its ID.
                archId = firstOrDefault.GetOne<ArchetypeComponent>().ArchetypeID;
            }
            return archId != null;
        }

        /// <summary>
        /// The current match is looked up again on every call, not cached like the archetype
        /// registry.
        /// </summary>
        public solnerex.core.match.GameID GetGameID()
        {
            CurrentMatch match;
            Finder.FindOrThrow<CurrentMatch>(out match);
            return match.GameID;
        }
    }
}
