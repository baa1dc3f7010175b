/*
 * Builds the client's account component from the serialized server account and attaches the
 * Phoenix data objects to it. Each of those objects starts from one or more account attributes.
 * The interface method forwards to the static Create, so both paths give the same result.
 * SessionOptions must be registered with Finder, or creation throws before any data is built.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.achievements.dailyQuests;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.data.league;
using phoenix.data.social;
using phoenix.profile;
using phoenix.totems;
using solnerex.core.settings.serverSettings;

namespace phoenix.data
{
    public class PhoenixAccount : IAccountFactory
    {
        AccountComponent IAccountFactory.Create(SerializableAccount account)
        {
            return Create(account);
        }

        public static AccountComponent Create(SerializableAccount account)
        {
            var comp = new AccountComponent(account);
            var options = Finder.FindOrThrow<SessionOptions>();
            // Attributes are read through the read-only view of the new component, so each data
            // object starts from the values just deserialized.
            var attributes = (solnerex.core.attributes.ReadOnlyAttributes)comp;
            
            // The composition is built but not stored in a variable that is used later. The caller
            // gets only comp.
            var data = new DataComposition
            {
                comp
            ,   new DailyQuests(attributes.GetAttribute(PhoenixAttributes.CurrentDailyQuests))
            ,   new LeagueData(
                    attributes.GetAttribute(PhoenixAttributes.ConstructedLeagueScore)
                ,   attributes.GetAttribute(PhoenixAttributes.ConstructedLeagueCurrentSeason))
                        
            ,   new ProfileData(attributes.GetAttribute(PhoenixAttributes.ChestOffersReceived))
            ,   new ScreenNameData(attributes.GetAttribute(PhoenixAttributes.ScreenName)
                ,   attributes.GetAttribute(PhoenixAttributes.ScreenNameID))
                ,   new ServerSettingsData(attributes.GetAttribute(PhoenixAttributes.AccountSettings))
            ,   new GuestData(attributes.GetAttribute(PhoenixAttributes.GuestAccount))
            ,   new TotemData(attributes.GetAttribute(PhoenixAttributes.PlayerDoodad))
            ,   new ThemeDeckData(attributes.GetAttribute(PhoenixAttributes.DailyThemeDeckQuestGrant), options.TimeBetweenThemeDeckGrants, attributes.GetAttribute(PhoenixAttributes.NextDailyThemeDeckQuestAchievementID))
            };
            
            return comp;


        }
    }
}
