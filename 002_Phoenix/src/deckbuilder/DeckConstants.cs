/*
 * Holds three fixed rule sets for deck building, Campaign, Default and Draft, as static instances
 * whose values can only be set inside the class. It also holds shared constants for pile key
 * names, the deck name length and cost filtering. Campaign and Default differ in size bounds and
 * in per-card copy limits. Draft allows five colors, raises the copy limit to eight and drops the
 * ownership requirement.
 */
namespace deckbuilder
{
    public class DeckConstants
    {
        /// <summary>
        /// Campaign never sets ManaWizardMinDeckCount, so it stays at the int default of zero.
        /// </summary>
        public static DeckConstants Campaign = new DeckConstants()
        { MinDeckCount = 30, MaxDeckCount = 45, MaxSideboardCount = 15, MaxCardInstancesDefault = 3, 
            MaxCardInstancesUnique = 1, MaxDeckColors = 2, MaxDeckListCount = 80, MinManaRatio = 0.33f, MaxManaRatio = 0.67f, DefaultManaToAdd = 30, MinimumManaAmount = 25, RequiredOwned = true};

        public static DeckConstants Default = new DeckConstants()
        { MinDeckCount = 75, ManaWizardMinDeckCount = 50, MaxDeckCount = 150, MaxSideboardCount = 15, MaxCardInstancesDefault = 4, 
            MaxCardInstancesUnique = 1, MaxDeckColors = 2, MaxDeckListCount = 80, MinManaRatio = 0.33f, MaxManaRatio = 0.67f, DefaultManaToAdd = 30, MinimumManaAmount = 25, RequiredOwned = true };

        public static DeckConstants Draft = new DeckConstants()
        { MinDeckCount = 45, ManaWizardMinDeckCount = 30, MaxDeckCount = 150, MaxSideboardCount = 15, MaxCardInstancesDefault = 8, 
            MaxCardInstancesUnique = 1, MaxDeckColors = 5, MaxDeckListCount = 80, MinManaRatio = 0.33f, MaxManaRatio = 0.67f, DefaultManaToAdd = 18, MinimumManaAmount = 15, RequiredOwned = false };

        public int MinDeckCount { get; private set; }
        public int ManaWizardMinDeckCount { get; private set; }
        public int MaxDeckCount { get; private set; }
        public int MaxSideboardCount { get; private set; }
        public int MaxCardInstancesDefault { get; private set; }
        public int MaxCardInstancesUnique { get; private set; }
        public int MaxDeckColors { get; private set; }
        public int MaxDeckListCount { get; private set; }
        public float MinManaRatio { get; private set; }
        public float MaxManaRatio { get; private set; }
        public bool RequiredOwned { get; private set; }
        public int DefaultManaToAdd { get; private set; }
        public int MinimumManaAmount { get; private set; }

        public const int DeckNameCharacterLimit = 30;
        /// <summary>
        /// These strings are the keys used to look up piles in a deck's pile dictionary. The editor
        /// also builds validation input with the same text written out literally, so a change here
        /// must be matched there.
        /// </summary>
        public const string GENERAL_PILE = "GeneralPile";
        public const string SIDEBOARD_PILE = "SideboardPile";
        public const string AVATAR_PILE = "AvatarPile";

        public const int ARBITRARY_MANA_MAX = 200;

        public const int MAX_COST_FILTERED = 6;
    }
}
