/*
 * Extension helpers used by game code: entity ID and archetype checks, child reshuffling, parsing
 * effect-type strings, ranking match hints and target strengths for sorting, a depth-first search
 * for a command in nested sequences, and mapping match game options to a game mode. The methods do
 * not depend on each other, except that both GetGameMode overloads share one private lookup over
 * the options dictionary.
 */
using solnerex.core.switchboard;
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.util;
using phoenix;
using solnerex.core.archetypes;
using solnerex.core.match;
using solnerex.core.match.effects;
using solnerex.core.match.selection.messages;
using phoenix.enums;
using solnerex.core.commands;
using solnerex.core.match.sequence.commands;
using solnerex.core.matchmaking.messages.incoming;
using proto.match.enums;
using UnityEngine;
using solnerex.core.session;

using solnerex.core.events;
using solnerex.core.input.click;
using solnerex.core.commerce;
using solnerex.core.data.composition;
using phoenix.commerce;
using phoenix.attributes;
using deckeditor.data;



public static class PhoenixExtensions
{
    private static Dictionary<string, int> bde;

    public static bool IsEmptyGUID(this EntityID thisID)
    {
        // The null check comes first, so ToString is never called on a null ID; otherwise the ID's
        // text is compared with the text of Guid.Empty.
        return ReferenceEquals(thisID, null) || thisID.ToString().Equals(Guid.Empty.ToString());
    }

    public static void ShuffleChildren(this EntityComponent thisParentEntity)
    {
        // Copy the children before removing them so the loop does not walk a collection it is
        // changing.
        var children = thisParentEntity.Children.ToList();
        foreach (var child in children)
        {
            thisParentEntity.RemoveChild(child);
        }

        ListUtil.Shuffle(children);

        // Adding the children back in their shuffled sequence is what changes their order under
        // the parent.
        foreach (var child in children)
        {
            thisParentEntity.AddChild(child);
        }
    }

    public static IEnumerable<TSource> ReversedOrder<TSource>(this IEnumerable<TSource> source)
    {
        // This always uses LINQ's Reverse, which buffers the whole source when enumerated, so a
        // List caller gets a new reversed sequence rather than an in-place reversal.
        return source.Reverse();
    }

    public static bool IsChest(this ArchetypeID id, Archetypes archetypes)
    {
        ArchetypeComponent a;
        ProductData c;
        // True only when the archetype is found and has ProductData of type Trophy; an unknown ID
        // or an archetype without product data gives false.
        if (archetypes.All.TryGetValue(id, out a) && a.TryGetOne(out c))
        {
            return c.ProductType == ProductTypes.Trophy;
        }
        return false;
    }


    /// <summary>
    /// A null or empty EffectType yields null instead of a parsed value; any other string goes to
    /// EnumUtil.Parse.
    /// </summary>
    public static CombatEffectType? GetCombatEffectType(this AttackEffect thisEffect)
    {
        return string.IsNullOrEmpty(thisEffect.EffectType)
            ? (CombatEffectType?)null
            : EnumUtil.Parse<CombatEffectType>(thisEffect.EffectType);
    }

    /// <summary>
    /// Same null-or-empty rule as the AttackEffect overload.
    /// </summary>
    public static CombatEffectType? GetCombatEffectType(this DefendEffect thisEffect)
    {
        return string.IsNullOrEmpty(thisEffect.EffectType)
            ? (CombatEffectType?)null
            : EnumUtil.Parse<CombatEffectType>(thisEffect.EffectType);
    }

    public static CombatEffectType? GetCombatEffectType(this ClearAttackEffect thisEffect)
    {
        return string.IsNullOrEmpty(thisEffect.EffectType)
            ? (CombatEffectType?)null
            : EnumUtil.Parse<CombatEffectType>(thisEffect.EffectType);
    }

    public static CombatEffectType? GetCombatEffectType(this ClearDefendEffect thisEffect)
    {
        return string.IsNullOrEmpty(thisEffect.EffectType)
            ? (CombatEffectType?)null
            : EnumUtil.Parse<CombatEffectType>(thisEffect.EffectType);
    }
    
    /// <summary>
    /// Compares this MatchHint to another MatchHint, with the following results:
    /// -1: The second hint is more important
    ///  0: Hints are equal
    ///  1: The first hint is more important (Select outranks Unselect)
    /// </summary>
    public static int Compare(this MatchHint lhs, MatchHint rhs)
    {
        // Example: Select against Unselect compares 2 with 1 and gives a positive result; NONE
        // against itself gives 0.
        return lhs.GetCompareValue().CompareTo(rhs.GetCompareValue());
    }

    /// <summary>
    /// Converts a MatchHint into a number suitable for sorting
    /// that will make the hint with the highest ID (ie, Select)
    /// the most important
    /// </summary>
    public static int GetCompareValue(this MatchHint hintType)
    {
        switch (hintType)
        {
            case MatchHint.NONE:
                return 0;
            case MatchHint.Unselect:
                return 1;
            case MatchHint.Select:
                return 2;
            default:
                // Any hint outside the three known values throws instead of getting a rank.
                throw new ArgumentOutOfRangeException("hintType");
        }
    }

    /// <summary>
    /// Compares this TargetStrength to another TargetStrength, with the following results:
    /// -1: The second strength is more important
    ///  0: Strengths are equal
    ///  1: The first strength is more important
    /// </summary>
    public static int Compare(this TargetStrength lhs, TargetStrength rhs)
    {
        return lhs.GetCompareValue().CompareTo(rhs.GetCompareValue());
    }

    /// <summary>
    /// Converts a TargetStrength into a number suitable for sorting
    /// that will make the strength with the highest ID (ie, High Strength Select)
    /// the most important
    /// </summary>
    public static int GetCompareValue(this TargetStrength hintStrength)
    {
        // Ranks run from LOW_NEGATIVE at 0 up to STRENGTH at 5, with NONE in the middle at 3; for
        // example, NEGATIVE against POSITIVE compares 2 with 4 and gives a negative result.
        switch (hintStrength)
        {
            case TargetStrength.LOW_NEGATIVE:
                return 0;

            case TargetStrength.LOW_STRENGTH:
                return 1;

            case TargetStrength.NEGATIVE:
                return 2;

            case TargetStrength.NONE:
                return 3;

            case TargetStrength.POSITIVE:
                return 4;

            case TargetStrength.STRENGTH:
                return 5;

            default:
                throw new ArgumentOutOfRangeException("hintStrength");
        }
    }

    /// <summary>
    /// Searches depth-first in sequence order and returns the first T found, or null for an empty
    /// sequence or when nothing matches.
    /// </summary>
    public static T FindCommandRecursive<T>(this IEnumerable<Command> sequence) where T : Command
    {
        foreach (var command in sequence)
        {
            var sequenceCommand = command as SequenceCommand;
            if (sequenceCommand != null)
            {
                // A nested sequence is searched before the SequenceCommand itself is tested, so
                // when T also matches SequenceCommand, an inner match wins over the outer one.
                var result = FindCommandRecursive<T>(sequenceCommand.Sequence);
                if (result != null)
                {
                    return result;
                }
            }
            var castCommand = command as T;
            if (castCommand != null)
            {
                return castCommand;
            }
        }
        return null;
    }

    public static GameModes GetGameMode(this MatchFound thisMatchFoundMsg)
    {
        return getGameModeFromGameOptionsDict(thisMatchFoundMsg.GameOptions);
    }

    public static GameModes GetGameMode(this solnerex.core.match.messages.SerializedGameState thisGameState)
    {
        return getGameModeFromGameOptionsDict(thisGameState.GameOptions);
    }

    private static GameModes getGameModeFromGameOptionsDict(IDictionary<string, string> gameOptions)
    {
        string gameModeType;
        // A missing ClientGameMode key, or a null or empty value, gives None.
        if (!gameOptions.TryGetValue("ClientGameMode", out gameModeType))
        {
            return GameModes.None;
        }

        if(string.IsNullOrEmpty(gameModeType))
            return GameModes.None;
        
        // String matching is exact and case-sensitive, and some option names map to differently
        // named modes, such as Survival to Gauntlet and MicroCampaign to Story.
        switch (gameModeType)
        {
            case "Campaign":
                return GameModes.Campaign;
            case "Versus":
                string gameModeDetails;
                // Versus is Casual only when GameModeDetails is present and equals Casual exactly;
                // otherwise, including when the key is missing, it is Ranked.
                if (gameOptions.TryGetValue("GameModeDetails", out gameModeDetails) &&
                    gameModeDetails.Equals("Casual"))
                {
                    return GameModes.Casual;
                }
                return GameModes.Ranked;
            case "Survival":
                return GameModes.Gauntlet;
            case "Forge":
                return GameModes.Forge;
            case "Draft":
                return GameModes.Draft;
            case "Demo":
                return GameModes.Demo;
            case "MicroCampaign":
                return GameModes.Story;
            case "Event":
                return GameModes.Event;
            case "Puzzle":
                return GameModes.Puzzle;
            // Any unrecognized mode string also gives None.
            default:
                return GameModes.None;
        }
    }
}
