/*
 * Declares one AttributeDefinition per attribute. Each pairs a numeric id, a name string equal to
 * the field's own name, and a value type. The static Definitions array gathers them all for code
 * that walks every definition. Literal ids cover 100 to 236, 240 to 243 and 260 to 263. The five
 * currency definitions take their ids from CurrencyTypes values cast to int. Static readonly
 * fields are initialized in textual order, so Definitions must stay below every field it lists.
 */
using System.Collections.Generic;
using solnerex.core.abilities;
using solnerex.core.achievements;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.ids;
using solnerex.core.localization;
using solnerex.core.match;
using solnerex.core.products;
using solnerex.core.timers;
using solnerex.core.wargServer;
using phoenix.campaign.data;
using phoenix.commerce;
using phoenix.enums;

namespace phoenix.attributes
{
    /// The attributes the game server gives cards, accounts, decks and match entities; the currencies' keys are their CurrencyTypes.
    public static class PhoenixAttributes
    {
        /// <summary>
        /// From AbilityDefs (100) to ParentAchievement (189), each line's id is one more than the
        /// line above. Later lines break that pattern, so find a definition by its id value, not by
        /// its position. For example, MainPhaseNumber (263) is declared directly before Phase
        /// (190).
        /// </summary>
        public static readonly AttributeDefinition<AbilityID[]> AbilityDefs = new AttributeDefinition<AbilityID[]>(100, "AbilityDefs");
        /// <summary>
        /// AccountSettings is a string-to-string dictionary. Arrays, strings and dictionaries are
        /// reference types, so these definitions admit null without a question mark.
        /// </summary>
        public static readonly AttributeDefinition<Dictionary<string, string>> AccountSettings = new AttributeDefinition<Dictionary<string, string>>(101, "AccountSettings");
        /// <summary>
        /// Value types are declared nullable (int?, bool?, long?, float?, enum? and WargTime?), so
        /// each such definition's type admits null as well as real values. For example,
        /// AchievementPoints can hold null as well as 0, and a bool? flag can be null, true or
        /// false.
        /// </summary>
        public static readonly AttributeDefinition<int?> AchievementPoints = new AttributeDefinition<int?>(102, "AchievementPoints");
        public static readonly AttributeDefinition<bool?> AdvancedMana = new AttributeDefinition<bool?>(103, "AdvancedMana");
        public static readonly AttributeDefinition<bool?> AllowReplay = new AttributeDefinition<bool?>(104, "AllowReplay");
        /// <summary>
        /// ArchID and AvatarID hold one ArchetypeID each, while ArchetypesHanger holds an array of
        /// them. PlayerDoodad, PremiumID and DeckDefinitionID use the same single ArchetypeID type.
        /// </summary>
        public static readonly AttributeDefinition<ArchetypeID> ArchID = new AttributeDefinition<ArchetypeID>(105, "ArchID");
        public static readonly AttributeDefinition<ArchetypeID[]> ArchetypesHanger = new AttributeDefinition<ArchetypeID[]>(106, "ArchetypesHanger");
        public static readonly AttributeDefinition<int?> Armor = new AttributeDefinition<int?>(107, "Armor");
        public static readonly AttributeDefinition<string> AudioItem = new AttributeDefinition<string>(108, "AudioItem");
        public static readonly AttributeDefinition<ArchetypeID> AvatarID = new AttributeDefinition<ArchetypeID>(109, "AvatarID");
        public static readonly AttributeDefinition<bool?> CampaignComplete = new AttributeDefinition<bool?>(110, "CampaignComplete");
        public static readonly AttributeDefinition<string> CampaignNodeStyle = new AttributeDefinition<string>(111, "CampaignNodeStyle");
        public static readonly AttributeDefinition<bool?> CanSpamPurchase = new AttributeDefinition<bool?>(112, "CanSpamPurchase");
        public static readonly AttributeDefinition<bool?> CannotCloneDeck = new AttributeDefinition<bool?>(113, "CannotCloneDeck");
        public static readonly AttributeDefinition<bool?> CannotDeleteDeck = new AttributeDefinition<bool?>(114, "CannotDeleteDeck");
        public static readonly AttributeDefinition<bool?> CannotEditDeck = new AttributeDefinition<bool?>(115, "CannotEditDeck");
        public static readonly AttributeDefinition<bool?> CannotRenameDeck = new AttributeDefinition<bool?>(116, "CannotRenameDeck");
        /// <summary>
        /// CantBuyReason and CantSellReason are LocalizableText, the same type as Name,
        /// Description, FlavorText, GameText, DeckName and CostSuffix. Their values are localizable
        /// text, not raw strings like CardImage or GameImage.
        /// </summary>
        public static readonly AttributeDefinition<LocalizableText> CantBuyReason = new AttributeDefinition<LocalizableText>(117, "CantBuyReason");
        public static readonly AttributeDefinition<LocalizableText> CantSellReason = new AttributeDefinition<LocalizableText>(118, "CantSellReason");
        public static readonly AttributeDefinition<string> CardImage = new AttributeDefinition<string>(119, "CardImage");
        public static readonly AttributeDefinition<int?> CardNumber = new AttributeDefinition<int?>(120, "CardNumber");
        /// <summary>
        /// CardType holds CardTypes? from phoenix.enums, which is the parameter type of
        /// DeckbuilderUtil.IsCardType. A null read here can be passed there as it is: IsCardType
        /// maps null to Invalid and returns false.
        /// </summary>
        public static readonly AttributeDefinition<CardTypes?> CardType = new AttributeDefinition<CardTypes?>(121, "CardType");
        public static readonly AttributeDefinition<Dictionary<string, int>> ChestOffersReceived = new AttributeDefinition<Dictionary<string, int>>(122, "ChestOffersReceived");
        /// <summary>
        /// ColorCost and ColorList are both Colors[]. UnlockedRunesList (225) uses the same array
        /// type.
        /// </summary>
        public static readonly AttributeDefinition<Colors[]> ColorCost = new AttributeDefinition<Colors[]>(123, "ColorCost");
        public static readonly AttributeDefinition<Colors[]> ColorList = new AttributeDefinition<Colors[]>(124, "ColorList");
        /// <summary>
        /// Constructed definitions (125 to 131) and Draft definitions (145 to 149) form parallel
        /// sets with matching types. FriendMasterIndex, LastLeagueSeasonPosition,
        /// LastLeagueSeasonTier and LeagueScore are int?, and LastLeagueSeasonLeague is string.
        /// Only the Constructed set also has LeagueCurrentSeason and Pointing.
        /// </summary>
        public static readonly AttributeDefinition<int?> ConstructedFriendMasterIndex = new AttributeDefinition<int?>(125, "ConstructedFriendMasterIndex");
        public static readonly AttributeDefinition<string> ConstructedLastLeagueSeasonLeague = new AttributeDefinition<string>(126, "ConstructedLastLeagueSeasonLeague");
        public static readonly AttributeDefinition<int?> ConstructedLastLeagueSeasonPosition = new AttributeDefinition<int?>(127, "ConstructedLastLeagueSeasonPosition");
        public static readonly AttributeDefinition<int?> ConstructedLastLeagueSeasonTier = new AttributeDefinition<int?>(128, "ConstructedLastLeagueSeasonTier");
        public static readonly AttributeDefinition<int?> ConstructedLeagueCurrentSeason = new AttributeDefinition<int?>(129, "ConstructedLeagueCurrentSeason");
        public static readonly AttributeDefinition<int?> ConstructedLeagueScore = new AttributeDefinition<int?>(130, "ConstructedLeagueScore");
        public static readonly AttributeDefinition<int?> ConstructedPointing = new AttributeDefinition<int?>(131, "ConstructedPointing");
        public static readonly AttributeDefinition<int?> Cost = new AttributeDefinition<int?>(132, "Cost");
        public static readonly AttributeDefinition<LocalizableText> CostSuffix = new AttributeDefinition<LocalizableText>(133, "CostSuffix");
        public static readonly AttributeDefinition<int?> CurrentAttackerAmount = new AttributeDefinition<int?>(134, "CurrentAttackerAmount");
        public static readonly AttributeDefinition<AchievementID[]> CurrentDailyQuests = new AttributeDefinition<AchievementID[]>(135, "CurrentDailyQuests");
        public static readonly AttributeDefinition<bool?> DailyQuest = new AttributeDefinition<bool?>(136, "DailyQuest");
        /// <summary>
        /// DailyThemeDeckQuestGrant and DeckInteractedCount are long?, a 64-bit type. Values stored
        /// here can exceed the int? range used by the other counters.
        /// </summary>
        public static readonly AttributeDefinition<long?> DailyThemeDeckQuestGrant = new AttributeDefinition<long?>(137, "DailyThemeDeckQuestGrant");
        public static readonly AttributeDefinition<string> DeathInfoAttr = new AttributeDefinition<string>(138, "DeathInfoAttr");
        public static readonly AttributeDefinition<ArchetypeID> DeckDefinitionID = new AttributeDefinition<ArchetypeID>(139, "DeckDefinitionID");
        public static readonly AttributeDefinition<long?> DeckInteractedCount = new AttributeDefinition<long?>(140, "DeckInteractedCount");
        public static readonly AttributeDefinition<LocalizableText> DeckName = new AttributeDefinition<LocalizableText>(141, "DeckName");
        public static readonly AttributeDefinition<string[]> DeckTags = new AttributeDefinition<string[]>(142, "DeckTags");
        public static readonly AttributeDefinition<LocalizableText> Description = new AttributeDefinition<LocalizableText>(143, "Description");
        public static readonly AttributeDefinition<bool?> DontShowPowerInfluence = new AttributeDefinition<bool?>(144, "DontShowPowerInfluence");
        public static readonly AttributeDefinition<int?> DraftFriendMasterIndex = new AttributeDefinition<int?>(145, "DraftFriendMasterIndex");
        public static readonly AttributeDefinition<string> DraftLastLeagueSeasonLeague = new AttributeDefinition<string>(146, "DraftLastLeagueSeasonLeague");
        public static readonly AttributeDefinition<int?> DraftLastLeagueSeasonPosition = new AttributeDefinition<int?>(147, "DraftLastLeagueSeasonPosition");
        public static readonly AttributeDefinition<int?> DraftLastLeagueSeasonTier = new AttributeDefinition<int?>(148, "DraftLastLeagueSeasonTier");
        public static readonly AttributeDefinition<int?> DraftLeagueScore = new AttributeDefinition<int?>(149, "DraftLeagueScore");
        /// <summary>
        /// DraftPvPLastPlayedTime, FirstWinAvailableTime and RankedLastPlayedTime are the only
        /// WargTime? definitions. Each can be null as well as a time value.
        /// </summary>
        public static readonly AttributeDefinition<WargTime?> DraftPvPLastPlayedTime = new AttributeDefinition<WargTime?>(150, "DraftPvPLastPlayedTime");
        public static readonly AttributeDefinition<string> EnergyMod = new AttributeDefinition<string>(151, "EnergyMod");
        public static readonly AttributeDefinition<WargTime?> FirstWinAvailableTime = new AttributeDefinition<WargTime?>(152, "FirstWinAvailableTime");
        public static readonly AttributeDefinition<LocalizableText> FlavorText = new AttributeDefinition<LocalizableText>(153, "FlavorText");
        /// <summary>
        /// ForgePvEStars, GauntletStars and SortOrder are float?, so they can carry fractions.
        /// ProductSortOrder is int?, so the two sort-order definitions do not share a value type.
        /// </summary>
        public static readonly AttributeDefinition<float?> ForgePvEStars = new AttributeDefinition<float?>(154, "ForgePvEStars");
        public static readonly AttributeDefinition<string> GameImage = new AttributeDefinition<string>(155, "GameImage");
        public static readonly AttributeDefinition<LocalizableText> GameText = new AttributeDefinition<LocalizableText>(156, "GameText");
        public static readonly AttributeDefinition<float?> GauntletStars = new AttributeDefinition<float?>(157, "GauntletStars");
        public static readonly AttributeDefinition<bool?> GuestAccount = new AttributeDefinition<bool?>(158, "GuestAccount");
        /// <summary>
        /// HasDynamicCost is typed LocalizableText, not bool? like HasNotBeatenGauntlet below it.
        /// Read its value as text.
        /// </summary>
        public static readonly AttributeDefinition<LocalizableText> HasDynamicCost = new AttributeDefinition<LocalizableText>(159, "HasDynamicCost");
        public static readonly AttributeDefinition<bool?> HasNotBeatenGauntlet = new AttributeDefinition<bool?>(160, "HasNotBeatenGauntlet");
        public static readonly AttributeDefinition<int?> Health = new AttributeDefinition<int?>(161, "Health");
        public static readonly AttributeDefinition<bool?> Hidden = new AttributeDefinition<bool?>(162, "Hidden");
        public static readonly AttributeDefinition<string[]> HighlightList = new AttributeDefinition<string[]>(163, "HighlightList");
        /// <summary>
        /// IABOfferID and IAPOfferID are plain strings. They do not use an ID type such as
        /// ArchetypeID or AchievementID.
        /// </summary>
        public static readonly AttributeDefinition<string> IABOfferID = new AttributeDefinition<string>(164, "IABOfferID");
        public static readonly AttributeDefinition<string> IAPOfferID = new AttributeDefinition<string>(165, "IAPOfferID");
        public static readonly AttributeDefinition<bool?> InPlay = new AttributeDefinition<bool?>(166, "InPlay");
        public static readonly AttributeDefinition<bool?> InvisibleNode = new AttributeDefinition<bool?>(167, "InvisibleNode");
        public static readonly AttributeDefinition<bool?> IsPremium = new AttributeDefinition<bool?>(168, "IsPremium");
        /// <summary>
        /// KeywordList, StatusList, SubtypeList, SupertypeList and SuppressEffectList each hold an
        /// array of their own enum. KeywordsAndGameTermsHanger holds plain strings instead.
        /// </summary>
        public static readonly AttributeDefinition<Keywords[]> KeywordList = new AttributeDefinition<Keywords[]>(169, "KeywordList");
        public static readonly AttributeDefinition<string[]> KeywordsAndGameTermsHanger = new AttributeDefinition<string[]>(170, "KeywordsAndGameTermsHanger");
        public static readonly AttributeDefinition<bool?> LifeforceActive = new AttributeDefinition<bool?>(171, "LifeforceActive");
        public static readonly AttributeDefinition<int?> Mana = new AttributeDefinition<int?>(172, "Mana");
        public static readonly AttributeDefinition<int?> ManaSurgeBaseCost = new AttributeDefinition<int?>(173, "ManaSurgeBaseCost");
        public static readonly AttributeDefinition<int?> MaxMana = new AttributeDefinition<int?>(174, "MaxMana");
        public static readonly AttributeDefinition<int?> MaximumNumberOfPurchases = new AttributeDefinition<int?>(175, "MaximumNumberOfPurchases");
        /// <summary>
        /// MicroCampaign definitions appear here at ids 176 to 181. MicroCampaignParent (230),
        /// OverrideMicroCampaignParent (233) and CompletedMicroCampaigns (234) are declared much
        /// lower down and are typed CampaignID, not string or int.
        /// </summary>
        public static readonly AttributeDefinition<bool?> MicroCampaignDeckSelect = new AttributeDefinition<bool?>(176, "MicroCampaignDeckSelect");
        public static readonly AttributeDefinition<string> MicroCampaignPageImage = new AttributeDefinition<string>(177, "MicroCampaignPageImage");
        public static readonly AttributeDefinition<string> MicroCampaignRewardDisplay = new AttributeDefinition<string>(178, "MicroCampaignRewardDisplay");
        public static readonly AttributeDefinition<int?> MicroCampaignWing = new AttributeDefinition<int?>(179, "MicroCampaignWing");
        public static readonly AttributeDefinition<string> MicroCampaignWingImage = new AttributeDefinition<string>(180, "MicroCampaignWingImage");
        public static readonly AttributeDefinition<int?> MicroCampaignWingSort = new AttributeDefinition<int?>(181, "MicroCampaignWingSort");
        public static readonly AttributeDefinition<string> MovieToPlay = new AttributeDefinition<string>(182, "MovieToPlay");
        public static readonly AttributeDefinition<LocalizableText> Name = new AttributeDefinition<LocalizableText>(183, "Name");
        public static readonly AttributeDefinition<bool?> NeedToBuy = new AttributeDefinition<bool?>(184, "NeedToBuy");
        public static readonly AttributeDefinition<AchievementID> NextDailyThemeDeckQuestAchievementID = new AttributeDefinition<AchievementID>(185, "NextDailyThemeDeckQuestAchievementID");
        public static readonly AttributeDefinition<int?> OnboardingQuestNumber = new AttributeDefinition<int?>(186, "OnboardingQuestNumber");
        public static readonly AttributeDefinition<bool?> PVPOnly = new AttributeDefinition<bool?>(187, "PVPOnly");
        /// <summary>
        /// Parent is the only WrappedID definition. ParentAchievement uses AchievementID, the same
        /// type as NextDailyThemeDeckQuestAchievementID and the array CurrentDailyQuests.
        /// </summary>
        public static readonly AttributeDefinition<WrappedID> Parent = new AttributeDefinition<WrappedID>(188, "Parent");
        public static readonly AttributeDefinition<AchievementID> ParentAchievement = new AttributeDefinition<AchievementID>(189, "ParentAchievement");
        /// <summary>
        /// MainPhaseNumber has id 263, the highest literal id here, yet it sits between ids 189 and
        /// 190. Definitions keeps it at the same spot, so array order does not follow id order.
        /// </summary>
        public static readonly AttributeDefinition<int?> MainPhaseNumber = new AttributeDefinition<int?>(263, "MainPhaseNumber");
        public static readonly AttributeDefinition<phoenix.enums.Phases?> Phase = new AttributeDefinition<phoenix.enums.Phases?>(190, "Phase");
        /// <summary>
        /// The id is the CurrencyTypes value cast to int, so the currency's enum value and its
        /// attribute id are the same number. Casting a CurrencyTypes value to int gives that
        /// definition's id. Changing the enum's value also changes the attribute id.
        /// </summary>
        public static readonly AttributeDefinition<int?> PhoenixBux = new AttributeDefinition<int?>((int)CurrencyTypes.PhoenixBux, "PhoenixBux");
        public static readonly AttributeDefinition<int?> PhoenixDraftTicket = new AttributeDefinition<int?>((int)CurrencyTypes.PhoenixDraftTicket, "PhoenixDraftTicket");
        public static readonly AttributeDefinition<int?> PhoenixForgeTicket = new AttributeDefinition<int?>((int)CurrencyTypes.PhoenixForgeTicket, "PhoenixForgeTicket");
        /// <summary>
        /// PhoenixFreeTotemChoice sits between the currency definitions but uses the literal id
        /// 191, which continues the run started by Phase (190).
        /// </summary>
        public static readonly AttributeDefinition<bool?> PhoenixFreeTotemChoice = new AttributeDefinition<bool?>(191, "PhoenixFreeTotemChoice");
        /// <summary>
        /// PhoenixStones is the fourth definition keyed by CurrencyTypes. RealCurrency below is the
        /// fifth.
        /// </summary>
        public static readonly AttributeDefinition<int?> PhoenixStones = new AttributeDefinition<int?>((int)CurrencyTypes.PhoenixStones, "PhoenixStones");
        public static readonly AttributeDefinition<bool?> PlayImmediately = new AttributeDefinition<bool?>(192, "PlayImmediately");
        public static readonly AttributeDefinition<bool?> PlayedNonCampaignMode = new AttributeDefinition<bool?>(193, "PlayedNonCampaignMode");
        public static readonly AttributeDefinition<bool?> PlayerCanAttack = new AttributeDefinition<bool?>(194, "PlayerCanAttack");
        public static readonly AttributeDefinition<bool?> PlayerCanDefend = new AttributeDefinition<bool?>(195, "PlayerCanDefend");
        public static readonly AttributeDefinition<ArchetypeID> PlayerDoodad = new AttributeDefinition<ArchetypeID>(196, "PlayerDoodad");
        public static readonly AttributeDefinition<string> PlaymatAmbience = new AttributeDefinition<string>(197, "PlaymatAmbience");
        public static readonly AttributeDefinition<bool?> PremiumBuySellIfMaxRegular = new AttributeDefinition<bool?>(198, "PremiumBuySellIfMaxRegular");
        public static readonly AttributeDefinition<ArchetypeID> PremiumID = new AttributeDefinition<ArchetypeID>(199, "PremiumID");
        /// <summary>
        /// Price holds an array of IAttribute&lt;int?&gt;, so one price can carry several int?
        /// amounts. int? is also the value type of all five currency definitions.
        /// </summary>
        public static readonly AttributeDefinition<IAttribute<int?>[]> Price = new AttributeDefinition<IAttribute<int?>[]>(200, "Price");
        public static readonly AttributeDefinition<int?> ProductSortOrder = new AttributeDefinition<int?>(201, "ProductSortOrder");
        public static readonly AttributeDefinition<string[]> ProductTags = new AttributeDefinition<string[]>(202, "ProductTags");
        /// <summary>
        /// ProductType and Rarity hold single nullable enums (ProductTypes? and Rarities?). A null
        /// means no value, not a default enum member.
        /// </summary>
        public static readonly AttributeDefinition<ProductTypes?> ProductType = new AttributeDefinition<ProductTypes?>(203, "ProductType");
        public static readonly AttributeDefinition<bool?> Purchaseable = new AttributeDefinition<bool?>(204, "Purchaseable");
        public static readonly AttributeDefinition<WargTime?> RankedLastPlayedTime = new AttributeDefinition<WargTime?>(205, "RankedLastPlayedTime");
        public static readonly AttributeDefinition<Rarities?> Rarity = new AttributeDefinition<Rarities?>(206, "Rarity");
        /// <summary>
        /// RealCurrency is the last definition whose id comes from CurrencyTypes, not from a
        /// literal.
        /// </summary>
        public static readonly AttributeDefinition<int?> RealCurrency = new AttributeDefinition<int?>((int)CurrencyTypes.RealCurrency, "RealCurrency");
        /// <summary>
        /// RelicAbilitySources (262) is declared between RealCurrency and ReferredCount (207). It
        /// maps each AbilityID to one EntityID, so an ability has at most one entry.
        /// </summary>
        public static readonly AttributeDefinition<Dictionary<AbilityID, EntityID>> RelicAbilitySources = new AttributeDefinition<Dictionary<AbilityID, EntityID>>(262, "RelicAbilitySources");
        public static readonly AttributeDefinition<int?> ReferredCount = new AttributeDefinition<int?>(207, "ReferredCount");
        public static readonly AttributeDefinition<int?> ReferredUnclaimed = new AttributeDefinition<int?>(208, "ReferredUnclaimed");
        public static readonly AttributeDefinition<string> ReplacementDeathAnimation = new AttributeDefinition<string>(209, "ReplacementDeathAnimation");
        public static readonly AttributeDefinition<bool?> Replayable = new AttributeDefinition<bool?>(210, "Replayable");
        /// <summary>
        /// ScreenName and ScreenNameID are both plain strings with consecutive ids 211 and 212.
        /// </summary>
        public static readonly AttributeDefinition<string> ScreenName = new AttributeDefinition<string>(211, "ScreenName");
        public static readonly AttributeDefinition<string> ScreenNameID = new AttributeDefinition<string>(212, "ScreenNameID");
        public static readonly AttributeDefinition<bool?> Sellable = new AttributeDefinition<bool?>(213, "Sellable");
        public static readonly AttributeDefinition<int?> SellbackThreshold = new AttributeDefinition<int?>(214, "SellbackThreshold");
        public static readonly AttributeDefinition<int?> SetNumber = new AttributeDefinition<int?>(215, "SetNumber");
        public static readonly AttributeDefinition<string> SolitaireGameType = new AttributeDefinition<string>(216, "SolitaireGameType");
        public static readonly AttributeDefinition<float?> SortOrder = new AttributeDefinition<float?>(217, "SortOrder");
        public static readonly AttributeDefinition<bool?> Sparked = new AttributeDefinition<bool?>(218, "Sparked");
        public static readonly AttributeDefinition<Statuses[]> StatusList = new AttributeDefinition<Statuses[]>(219, "StatusList");
        public static readonly AttributeDefinition<bool?> SteamAchievement = new AttributeDefinition<bool?>(220, "SteamAchievement");
        public static readonly AttributeDefinition<int?> SteamItemID = new AttributeDefinition<int?>(221, "SteamItemID");
        /// <summary>
        /// SteamPrice is a string-to-int dictionary. It is separate from Price and has a different
        /// value type.
        /// </summary>
        public static readonly AttributeDefinition<Dictionary<string, int>> SteamPrice = new AttributeDefinition<Dictionary<string, int>>(222, "SteamPrice");
        public static readonly AttributeDefinition<Subtypes[]> SubtypeList = new AttributeDefinition<Subtypes[]>(223, "SubtypeList");
        /// <summary>
        /// SuppressEffectList (261) is declared between SubtypeList (223) and SupertypeList (224).
        /// It is another id that breaks the ascending order.
        /// </summary>
        public static readonly AttributeDefinition<SuppressEffects[]> SuppressEffectList = new AttributeDefinition<SuppressEffects[]>(261, "SuppressEffectList");
        public static readonly AttributeDefinition<Supertypes[]> SupertypeList = new AttributeDefinition<Supertypes[]>(224, "SupertypeList");
        /// <summary>
        /// Timers (260) is declared right after SupertypeList (224). Its elements are NamedTimer.
        /// </summary>
        public static readonly AttributeDefinition<NamedTimer[]> Timers = new AttributeDefinition<NamedTimer[]>(260, "Timers");
        public static readonly AttributeDefinition<Colors[]> UnlockedRunesList = new AttributeDefinition<Colors[]>(225, "UnlockedRunesList");
        public static readonly AttributeDefinition<ArchetypeID[]> UnlockedSigilsIDs = new AttributeDefinition<ArchetypeID[]>(226, "UnlockedSigilsIDs");
        public static readonly AttributeDefinition<string[]> VfxTags = new AttributeDefinition<string[]>(227, "VfxTags");
        public static readonly AttributeDefinition<bool?> WasDeckManaWizardOpen = new AttributeDefinition<bool?>(228, "WasDeckManaWizardOpen");
        /// <summary>
        /// Strength is 229. From MicroCampaignParent (230) to GuestRegistrationRequired (236), the
        /// ids rise by one per line again.
        /// </summary>
        public static readonly AttributeDefinition<int?> Strength = new AttributeDefinition<int?>(229, "Strength");
        public static readonly AttributeDefinition<CampaignID> MicroCampaignParent = new AttributeDefinition<CampaignID>(230, "MicroCampaignParent");
        public static readonly AttributeDefinition<CampaignID> PlayableWhenCampaignCompleted = new AttributeDefinition<CampaignID>(231, "PlayableWhenCampaignCompleted");
        /// <summary>
        /// Rewards is declared here with id 232, but Definitions lists it last, after
        /// ControllingPlayer (243). Code that walks Definitions in order meets Rewards at the end.
        /// </summary>
        public static readonly AttributeDefinition<RewardDefinition[]> Rewards = new AttributeDefinition<RewardDefinition[]>(232, "Rewards");
        public static readonly AttributeDefinition<CampaignID> OverrideMicroCampaignParent = new AttributeDefinition<CampaignID>(233, "OverrideMicroCampaignParent");
        public static readonly AttributeDefinition<CampaignID[]> CompletedMicroCampaigns = new AttributeDefinition<CampaignID[]>(234, "CompletedMicroCampaigns");
        public static readonly AttributeDefinition<SolitaireID> SoliID = new AttributeDefinition<SolitaireID>(235, "SoliID");
        /// <summary>
        /// No literal id here lies in 237 to 239 or 244 to 259. The currency ids come from
        /// CurrencyTypes, so check that enum before giving one of these numbers to a new
        /// definition.
        /// </summary>
        public static readonly AttributeDefinition<bool?> GuestRegistrationRequired = new AttributeDefinition<bool?>(236, "GuestRegistrationRequired");
        public static readonly AttributeDefinition<bool?> IsMicroSet = new AttributeDefinition<bool?>(240, "IsMicroSet");
        public static readonly AttributeDefinition<ArchetypeID[]> PurchaseIDs = new AttributeDefinition<ArchetypeID[]>(241, "PurchaseIDs");
        /// <summary>
        /// SetNumbers is an int[] holding several set numbers, while SetNumber (215) holds one
        /// int?.
        /// </summary>
        public static readonly AttributeDefinition<int[]> SetNumbers = new AttributeDefinition<int[]>(242, "SetNumbers");
        /// <summary>
        /// ControllingPlayer (243) is the highest id in the run starting at IsMicroSet (240). It
        /// holds one EntityID.
        /// </summary>
        public static readonly AttributeDefinition<EntityID> ControllingPlayer = new AttributeDefinition<EntityID>(243, "ControllingPlayer");

        /// <summary>
        /// Holds each field above in declaration order, except that Rewards comes last. Being
        /// declared last means every field is already set when this array is built; moved higher,
        /// it would hold nulls for the fields below it. A new definition must also be added here,
        /// or code that walks this array never sees it.
        /// </summary>
        public static readonly IAttributeDefinition[] Definitions =
        {
            AbilityDefs,
            AccountSettings,
            AchievementPoints,
            AdvancedMana,
            AllowReplay,
            ArchID,
            ArchetypesHanger,
            Armor,
            AudioItem,
            AvatarID,
            CampaignComplete,
            CampaignNodeStyle,
            CanSpamPurchase,
            CannotCloneDeck,
            CannotDeleteDeck,
            CannotEditDeck,
            CannotRenameDeck,
            CantBuyReason,
            CantSellReason,
            CardImage,
            CardNumber,
            CardType,
            ChestOffersReceived,
            ColorCost,
            ColorList,
            ConstructedFriendMasterIndex,
            ConstructedLastLeagueSeasonLeague,
            ConstructedLastLeagueSeasonPosition,
            ConstructedLastLeagueSeasonTier,
            ConstructedLeagueCurrentSeason,
            ConstructedLeagueScore,
            ConstructedPointing,
            Cost,
            CostSuffix,
            CurrentAttackerAmount,
            CurrentDailyQuests,
            DailyQuest,
            DailyThemeDeckQuestGrant,
            DeathInfoAttr,
            DeckDefinitionID,
            DeckInteractedCount,
            DeckName,
            DeckTags,
            Description,
            DontShowPowerInfluence,
            DraftFriendMasterIndex,
            DraftLastLeagueSeasonLeague,
            DraftLastLeagueSeasonPosition,
            DraftLastLeagueSeasonTier,
            DraftLeagueScore,
            DraftPvPLastPlayedTime,
            EnergyMod,
            FirstWinAvailableTime,
            FlavorText,
            ForgePvEStars,
            GameImage,
            GameText,
            GauntletStars,
            GuestAccount,
            HasDynamicCost,
            HasNotBeatenGauntlet,
            Health,
            Hidden,
            HighlightList,
            IABOfferID,
            IAPOfferID,
            InPlay,
            InvisibleNode,
            IsPremium,
            KeywordList,
            KeywordsAndGameTermsHanger,
            LifeforceActive,
            Mana,
            ManaSurgeBaseCost,
            MaxMana,
            MaximumNumberOfPurchases,
            MicroCampaignDeckSelect,
            MicroCampaignPageImage,
            MicroCampaignRewardDisplay,
            MicroCampaignWing,
            MicroCampaignWingImage,
            MicroCampaignWingSort,
            MovieToPlay,
            Name,
            NeedToBuy,
            NextDailyThemeDeckQuestAchievementID,
            OnboardingQuestNumber,
            PVPOnly,
            Parent,
            ParentAchievement,
            MainPhaseNumber,
            Phase,
            PhoenixBux,
            PhoenixDraftTicket,
            PhoenixForgeTicket,
            PhoenixFreeTotemChoice,
            PhoenixStones,
            PlayImmediately,
            PlayedNonCampaignMode,
            PlayerCanAttack,
            PlayerCanDefend,
            PlayerDoodad,
            PlaymatAmbience,
            PremiumBuySellIfMaxRegular,
            PremiumID,
            Price,
            ProductSortOrder,
            ProductTags,
            ProductType,
            Purchaseable,
            RankedLastPlayedTime,
            Rarity,
            RealCurrency,
            RelicAbilitySources,
            ReferredCount,
            ReferredUnclaimed,
            ReplacementDeathAnimation,
            Replayable,
            ScreenName,
            ScreenNameID,
            Sellable,
            SellbackThreshold,
            SetNumber,
            SolitaireGameType,
            SortOrder,
            Sparked,
            StatusList,
            SteamAchievement,
            SteamItemID,
            SteamPrice,
            SubtypeList,
            SuppressEffectList,
            SupertypeList,
            Timers,
            UnlockedRunesList,
            UnlockedSigilsIDs,
            VfxTags,
            WasDeckManaWizardOpen,
            Strength,
            MicroCampaignParent,
            PlayableWhenCampaignCompleted,
            OverrideMicroCampaignParent,
            CompletedMicroCampaigns,
            SoliID,
            GuestRegistrationRequired,
            IsMicroSet,
            PurchaseIDs,
            SetNumbers,
            ControllingPlayer,
            Rewards
        };
    }
}
