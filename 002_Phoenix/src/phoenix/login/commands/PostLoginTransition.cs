/*
 * Decides where the player goes right after login and runs the steps to get there. execute
 * resolves the campaign, account and reconnect state, then checks reconnecting, demo mode and the
 * campaign and registration rules in a fixed order, with each path ending in a scene change.
 * firstLandingTransition holds the shared league, reward and design-change steps shown before the
 * landing scene.
 */
using System.Collections;

using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.settings.serverSettings;

using phoenix.advancedCampaign;
using phoenix.advancedCampaign.command;
using phoenix.analytics;
using phoenix.attributes;
using phoenix.avatarChoice.commands;
using phoenix.league.commands;
using phoenix.preferences;
using phoenix.totems.commands;
using phoenix.UI.globalNav;
using phoenix.rewards.commands;
using phoenix.account.commands;
using phoenix.demoMode;
using phoenix.events.data;
using phoenix.reconnect;

namespace phoenix.login.commands {
    class PostLoginTransition : Command {
        public PostLoginTransition() {}

        protected override IEnumerator execute() {
            var campaign = Finder.FindOrThrow<AdvancedCampaignProvider>();
            var account = Finder.FindOrThrow<AccountProvider>();
            // True only when the reconnect status reports that a match is in progress.
            var reconnecting = Finder.FindOrThrow<ReconnectStatus>().Status == ReconnectStatus.MatchStatus.InProgress;

            if( campaign.NeedsToSeeLandingAutoTransition ) {
                Prefs.Instance.HasSeenLandingAutoTransition.Set(false);
            }

            // A match in progress takes priority over everything else, including the totem
            // preference reset below.
            if( reconnecting ) {
                yield return new SceneTransition( PhxScenes.Reconnect, string.Empty, string.Empty );
                yield break;   
            }

            resetTotemTransformPrefsIfNeeded();

            if(DemoMode.Activated) {
                yield return new GoToLanding();
                yield break;
            }

            yield return new PresentAllPendingRewardsToPlayer( true );
            
            // A missing attribute counts as false through GetValueOrDefault. Branch order matters:
            // a player who has played a non-campaign mode and is out of the tutorial goes straight
            // to landing, even if the intro campaigns are incomplete or registration is required.
            if( account.Account.GetAttribute<bool?>( PhoenixAttributes.PlayedNonCampaignMode ).Value.GetValueOrDefault() && !campaign.InTutorial ) {
                yield return firstLandingTransition();
            } else if( campaign.InTutorial ) {
                if( campaign.FirstTutorialNodeIncomplete ) {
                    AnalyticsManager.LogSceneChangeMessage( "StartNewUserName" );
                }
                yield return new EnterAdvancedCampaign( campaign.FirstIncompleteIntroCampaign );
            } else if( account.Account.IsGuest() && account.Account.IsRequiredToRegister()) {
                yield return 
                    new SceneTransition( PhxScenes.CampaignSelect, string.Empty, string.Empty ).Then( _ => new ShowRegistrationUpSellPrompt() );
            } else if( !campaign.IntroCampaignsComplete ) {
                yield return new EnterAdvancedCampaign( campaign.FirstIncompleteIntroCampaign );
            } else {
                if(campaign.IntroCampaignsComplete) {
                    yield return new PresentPendingAvatarChoice();
                    yield return new PresentPendingTotemChoice();
                }
                yield return firstLandingTransition();
            }
        }

        /// <summary>
        /// Writes only to a preference that currently holds a value, leaving preferences that are
        /// already empty untouched.
        /// </summary>
        private static void resetTotemTransformPrefsIfNeeded() {
            if( !string.IsNullOrEmpty( Prefs.Instance.LastPlayer1TotemStateTrigger ) ) {
                Prefs.Instance.LastPlayer1TotemStateTrigger.Set( string.Empty );
            }

            if( !string.IsNullOrEmpty( Prefs.Instance.LastPlayer2TotemStateTrigger ) ) {
                Prefs.Instance.LastPlayer2TotemStateTrigger.Set( string.Empty );
            }
        }

        /// <summary>
        /// Shared ending for the first and last branches of execute, so players on those paths pass
        /// through PresentAllPendingRewardsToPlayer twice, once before the branch and once here.
        /// </summary>
        private static IEnumerator firstLandingTransition() {
            yield return new PresentAnyPendingLeagueRankUpToPlayer();
            yield return new PresentAllPendingRewardsToPlayer( true );
            if( !Prefs.Instance.SkipOpening.Get().Get() ) {
                yield return new cardChanges.ShowDesignChanges();
            }
            yield return new GoToLanding();
        }
    }
}
