/*
 * Holds the client's state for the match in progress: its game ID, settings parsed from the
 * match-found options, end-of-game messages, player IDs and the entities used for animation.
 * MatchFound starts a match by reading GameOptions into properties and clearing the last game's
 * results. GameInitialized then stores the game state and builds the entities on its first call;
 * later calls only reinitialize them. Listeners registered in Start record GameEnded,
 * StoppedObserving and PhoenixGameCompleted messages, and MatchAnimationEnded tears the match
 * down. Methods given a game ID act only when it equals the stored one.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.messages.outgoing;
using solnerex.core.match.selection;
using solnerex.core.match.sequence.messages;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.tournament;
using solnerex.core.session;
using phoenix.attributes;
using phoenix.enums;
using phoenix.match;
using phoenix.match.commands;
using phoenix.match.commands.message;
using phoenix.match.notifications;
using phoenix.projects.phoenix.data.social;
using phoenix.data.social;
using phoenix.ui;
using phoenix.advancedCampaign.messages;

namespace phoenix.data
{
    public class CurrentMatch : MonoBehaviour
    {
        /// <summary>
        /// Set by AdvancedCampaignGameWon without any game ID check, and cleared by ClearData.
        /// </summary>
        public MicroCampaignGameWon AdvancedCampaignNotification;

        /// <summary>
        /// Taken from the "CurrentTurnPlayer" option; null when that option is absent.
        /// </summary>
        public AccountID ReconnectCurrentTurnPlayerID;

        public GameID GameID { get { return _gameID; } }
        /// <summary>
        /// Written only by MatchFound; every game ID comparison in this class is made against this
        /// value.
        /// </summary>
        private GameID _gameID;

        public AccountID AccountToObservePostGame;

        /// <summary>
        /// Reset to false by MatchFound, so the next GameInitialized builds fresh entities instead
        /// of reinitializing the old ones.
        /// </summary>
        private bool initialized;
        public SolitaireID SolitaireID { get; private set; }

        public GameEnded EndMsg { get; private set; }

        public PhoenixGameCompleted EndNotification { get; private set; }

        public StoppedObserving ObservingMsg { get; private set; }

        public bool InMatch { get; private set; }

        /// <summary>
        /// Resign checks this so that no ResignGame is sent once either end message has arrived.
        /// </summary>
        public bool ReceivedMatchEndMessage { get { return EndNotification != null || EndMsg != null; } }

        public bool Reconnecting { get; private set; }

        public bool Sidedecking { get; private set; }

        public bool MatchAnimationCompleted { get; private set; }

        public bool Resigned { get; private set; }

        public bool IsReplay { get; private set; }

        public TournamentID TournamentID { get; private set; }

        public bool ShowVictoryScreen { get; private set; }

        public bool ShowDefeatScreen { get; private set; }

        public string AlternateVictoryAnimation { get; private set; }

        public string AlternateDefeatAnimation { get; private set; }

        public bool ShowTutorialHangers { get; private set; }

        /// <summary>
        /// -1 means no override, which is what MatchFound stores when "ModifyBigHitNumber" is
        /// missing or empty.
        /// </summary>
        public int AlternateLargeDamageThreshold { get; private set; }
        
        public PhoenixEntities AnimationEntities { get; private set; }

        public DataComposition SidedeckData { get; private set; }

        /// <summary>
        /// Set from the "GameNumber" option in MatchFound and again in GameInitialized, or by
        /// GameStarted; Resign sends it with ResignGame.
        /// </summary>
        public int GameNumber
        {
            get { return _gameNumber; }
            private set { _gameNumber = value; }
        }
        private int _gameNumber;
        
        public bool MultigameMatch { get; private set; }

        public GameModes Mode { get; private set; }

        public string OpponentImage;

        public string OpponentName;

        public string AlternateMusicTrackName;

        public bool LocalizePlayer1Name { get; private set; }

        public bool IsPVPGame;

        public SerializedGameState GameState { get; private set; }

        /// <summary>
        /// Reads through GameState, so it throws while GameState is null: before GameInitialized,
        /// or after ClearData, StartSideboarding or ResetCurrentMatch.
        /// </summary>
        public IDictionary<string, string> Options { get { return GameState.GameOptions; } }

        public void Resign()
        {
            // Resigned makes this run at most once per game. With no end or observing message yet,
            // a ResignGame is sent to the server. Otherwise, if the local user is only watching,
            // the match is ended locally. In any other case only the flag is set.
            if (GameID != null && !Resigned)
            {
                Resigned = true;

                if (!ReceivedMatchEndMessage && ObservingMsg == null)
                {
                    Finder.FindOrThrow<SessionProvider>().Write(new ResignGame(GameID, GameNumber));
                }
                else if (IsObserving)
                {
                    MatchAnimationEnded(GameID);
                }
            }
        }

        void Start()
        {
            // Start registers four session listeners, and OnDestroy removes the same four.
            Mode = GameModes.None;
            Reconnecting = false;

            SessionProvider session = Finder.FindOrThrow<SessionProvider>();
            session.AddListener<MicroCampaignGameWon>(AdvancedCampaignGameWon);
            session.AddListener<SequenceMessage>(SequenceRecieved);
            session.AddListener<PhoenixGameCompleted>(GameCompleted);
            session.AddListener<StoppedObserving>(StoppedObserving);
        }

        void OnDestroy()
        {
            SessionProvider session;
            // TryFind lets teardown go ahead quietly when no SessionProvider can be found.
            if (Finder.TryFind(out session))
            {
                session.RemoveListener<MicroCampaignGameWon>(AdvancedCampaignGameWon);
                session.RemoveListener<SequenceMessage>(SequenceRecieved);
                session.RemoveListener<PhoenixGameCompleted>(GameCompleted);
                session.RemoveListener<StoppedObserving>(StoppedObserving);
            }
        }

        private void SequenceRecieved(SequenceMessage msg)
        {
            // Sequence messages carry other payloads too; only GameEnded payloads are handled
            // here, and the rest are ignored.
            var payload = msg.Msg as GameEnded;
            if (payload != null)
            {
                GameEnded(payload);
            }
        }

        private void GameEnded(GameEnded msg)
        {
            if (msg.GameID == GameID)
            {
                EndMsg = msg;
                // EndMsg is what DidLocalPlayerWin reads, and any pending selection offer is
                // closed.
                Finder.FindOrThrow<Selection>().EndOffer();
            }
            else
            {
                Debug.LogWarningFormat("Recieved GameEnded for a match we were not in! {0}", msg.GameID);
            }
        }

		private void StoppedObserving(StoppedObserving msg)
		{
			if (msg.GameID == GameID)
			{
				ObservingMsg = msg;
                // Marking the game resigned makes a later Resign call do nothing.
                Resigned = true;
				CommandUtil.Execute(new EndGame(msg));
			}
			else
			{
				Debug.LogWarningFormat("Recieved StoppedObserving for a match we were not in! {0}", msg.GameID);
			}
		}

        private void GameCompleted(PhoenixGameCompleted msg)
        {
            if (msg.gameID == GameID)
            {
                EndNotification = msg;
                Finder.FindOrThrow<Selection>().EndOffer();
                // The message is stored and the selection offer closed before the command runs.
                CommandUtil.Execute(new PhoenixGameCompletedCommand(msg));
            }
            else if (msg.Rewards != null && msg.Rewards.Count > 0)
            {
                // A mismatched completion that carries rewards is logged as an error because those
                // rewards are dropped here.
                Debug.LogErrorFormat("Received PhoenixGameCompleted for a match we were not in that has rewards and we are ignoring it! {0}", msg);
            }
            else
            {
                Debug.LogWarningFormat("Received PhoenixGameCompleted for a match we were not in! {0}", msg);
            }
        }

        public void AdvancedCampaignGameWon(MicroCampaignGameWon msg)
        {
            AdvancedCampaignNotification = msg;
        }

        public void MatchFound(MatchFound message)
        {
           _gameID = message.GameID;



            // MatchFound has to run before GameInitialized for a new game, since clearing this
            // flag is what makes the entities get rebuilt.
            initialized = false;
            MatchAnimationCompleted = false;
            InMatch = true;
            // Game number parsing happens here and again in GameInitialized, from the game state's
            // own options.
            this.parseGameNumber(message.GameOptions);

            string solData;
            message.GameOptions.TryGetValue("SolitaireID", out solData);
            this.SolitaireID = solData != null ? new SolitaireID(solData) : null;

            string playerData;
            message.GameOptions.TryGetValue("CurrentTurnPlayer", out playerData);
            this.ReconnectCurrentTurnPlayerID = playerData != null ? new AccountID(playerData) : null;

            string reconData;
            message.GameOptions.TryGetValue("Reconnecting", out reconData);
            bool reconBool = false;
            // A missing or unparsable value leaves false, so Reconnecting is true only for text
            // such as "true" or "True".
            Boolean.TryParse(reconData, out reconBool);
            this.Reconnecting = reconBool;
            
            string replayData;
            message.GameOptions.TryGetValue("IsReplay", out replayData);
            bool replayBool = false;
            Boolean.TryParse(replayData, out replayBool);
            this.IsReplay = replayBool;

            string sideData;
            message.GameOptions.TryGetValue("Sideboarding", out sideData);
            bool sideBool = false;
            // Unlike Reconnecting, Sidedecking keeps its previous value when the option is missing
            // or unparsable.
            if (Boolean.TryParse(sideData, out sideBool))
            {
                this.Sidedecking = sideBool;
            }
            
            string tournamentData;
            message.GameOptions.TryGetValue("tournamentDefID", out tournamentData);
            TournamentID = tournamentData != null ? new TournamentID(tournamentData) : null;

            // Each MatchFound builds a new sidedeck composition, and MatchAnimationEnded sets it
            // to null again.
            SidedeckData = new DataComposition(new SidedeckReadyData(), new SidedeckTimerData(), new WinLossData());

            string VictoryScreenData;
            message.GameOptions.TryGetValue("ShowVictoryScreen", out VictoryScreenData);
            // A missing or empty option means true, "false" gives false, and any other text makes
            // Boolean.Parse throw a FormatException.
            ShowVictoryScreen = string.IsNullOrEmpty(VictoryScreenData) || Boolean.Parse(VictoryScreenData);

            string DefeatScreenData;
            message.GameOptions.TryGetValue("ShowDefeatScreen", out DefeatScreenData);
            ShowDefeatScreen = string.IsNullOrEmpty(DefeatScreenData) || Boolean.Parse(DefeatScreenData);
            
            string endAnimData;
            message.GameOptions.TryGetValue("EndingAnimation", out endAnimData);
            // An empty string, never null, means no alternate animation.
            AlternateVictoryAnimation = !string.IsNullOrEmpty(endAnimData) ? endAnimData : string.Empty;

            string endDefeatData;
            message.GameOptions.TryGetValue("DefeatAnimation", out endDefeatData);
            AlternateDefeatAnimation = !string.IsNullOrEmpty(endDefeatData) ? endDefeatData : string.Empty;

            string showTutParams;
            message.GameOptions.TryGetValue("ShowTutorialHangers", out showTutParams);
            // Defaults to false when the option is missing; unlike the screen flags above, empty
            // text gives false, not true.
            ShowTutorialHangers = !String.IsNullOrEmpty(showTutParams) && Boolean.Parse(showTutParams);

            string modifyBigHitNumData;
            message.GameOptions.TryGetValue("ModifyBigHitNumber", out modifyBigHitNumData);
            // For example, "25" gives 25 and a missing option gives -1; non-numeric text throws a
            // FormatException.
            AlternateLargeDamageThreshold = !string.IsNullOrEmpty(modifyBigHitNumData) ? Int32.Parse(modifyBigHitNumData) : -1;

            string playerWins;
            message.GameOptions.TryGetValue("PlayerWonList", out playerWins);
            if (!String.IsNullOrEmpty(playerWins))
            {
                object accountIDStrings = JSON.Deserialize(playerWins);

                // The option is expected to deserialize to a string array of account IDs, which is
                // handed to WinLossData.UpdateWinners.
                string[] jsArray = (string[])accountIDStrings;

                var idList = jsArray.Select(id => new AccountID(id));

                SidedeckData.GetOne<WinLossData>().UpdateWinners(idList);
            }

            string multiGameData;
            message.GameOptions.TryGetValue("2outof3Game", out multiGameData);
            bool multiGameBool;
            // MultigameMatch keeps its previous value when "2outof3Game" is missing or unparsable.
            if (Boolean.TryParse(multiGameData, out multiGameBool))
            {
                this.MultigameMatch = multiGameBool;
            }

            string participantData = null;

            // With participant data, the opponent is whichever participant is not the signed-in
            // account, so if Player1 is the local user, Player2's image and name are shown.
            if (message.GameOptions.TryGetValue("participantData", out participantData))
            {
                var participants = new phoenix.data.events.ParticipantsData(participantData);
                var oppData = participants.Player1.AccountID == 
                              Finder.FindOrThrow<AccountProvider>().Account.AccountID ? 
                              participants.Player2 : 
                              participants.Player1;

                OpponentImage = oppData.Image;
                OpponentName = oppData.Username;
            }
            else
            {
                // Without participant data, the separate options are used, and each is left null
                // when missing.
                message.GameOptions.TryGetValue("OpponentImage", out OpponentImage);
                message.GameOptions.TryGetValue("OpponentName", out OpponentName);
            }

            string LocalizePlayer1NameData;
            message.GameOptions.TryGetValue("LocalizePlayerName", out LocalizePlayer1NameData);
            bool LocalizePlayer1NameBool = false;
            if (Boolean.TryParse(LocalizePlayer1NameData, out LocalizePlayer1NameBool))
            {
                this.LocalizePlayer1Name = LocalizePlayer1NameBool;
            }
            // Left null when there is no "MusicTrack" option.
            message.GameOptions.TryGetValue("MusicTrack", out AlternateMusicTrackName);

            string gameHandler;
            message.GameOptions.TryGetValue("gameHandler", out gameHandler);
            // Known handler names choose PVP or solitaire, and an unknown name throws. A missing
            // name falls back to PVP and logs an error.
            if(gameHandler != null)
            {
                switch(gameHandler)
                {
                    case "PhoenixVersus":
                    case "PhoenixOneVsOne":
                        IsPVPGame = true;
                        break;
                    case "Solitaire":
                    case "PhoenixSolitaire":
                        IsPVPGame = false;
                        break;
                    default:
                        throw new NotImplementedException("Unhandled gameHandler value: " + gameHandler);
                }
            }
            else
            {
                IsPVPGame = true;
                Debug.LogErrorFormat("gameHandler value not present on GameOptions! Cannot determine whether this is a PVP game, so we will assume that this is {0}", IsPVPGame);
            }
            Mode = message.GetGameMode();

            // Passing the ID just stored makes ClearData's check succeed, clearing the previous
            // game's results and state.
            ClearData(GameID);
        }

        public void ClearData(GameID gameID)
        {
            // Only per-game results and state are cleared; IDs, option-derived flags and
            // SidedeckData are left as they are.
            if (GameID == gameID)
            {
                Resigned = false;
                GameState = null;
                EndMsg = null;
                ObservingMsg = null;
                EndNotification = null;
                AdvancedCampaignNotification = null;
                AnimationEntities = null;
            }
        }

        public void StartEndingAnimation()
        {
            // EndAnimating stops a second coroutine from starting while one is still waiting.
            if (!EndAnimating)
            {
                StartCoroutine(startEndingAnimation());
            }
        }

        private System.Collections.IEnumerator startEndingAnimation()
        {
            EndAnimating = true;

            // Waits one frame at a time until the scene is no longer the playmat or GameState has
            // been cleared, for example by StartSideboarding or ResetCurrentMatch.
            while (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat && GameState != null)
            {
                yield return null;
            }
            EndAnimating = false;
        }

        public bool EndAnimating { get; private set; }

        public void MatchAnimationEnded(GameID gameID)
        {
            if (gameID == GameID)
            {
                // Resets command timing, marks the match finished, drops the sidedeck state and
                // clears the entities registered in GameInitialized.
                TemporallyEnforcedCommand.Reset();
                MatchAnimationCompleted = true;
                InMatch = false;
                SidedeckData = null;
                Sidedecking = false;
                Finder.FindOrThrow<EntitiesProvider>().Clear();
            }
            else
            {
                Debug.LogWarningFormat("Could not end the match, current game {0} does not match: {1}", GameID, gameID);
            }
        }

        public void StartSideboarding()
        {
            // Clearing GameState ends the wait loop in startEndingAnimation and makes Options
            // throw until the next GameInitialized.
            GameState = null;
        }

        public void GameStarted(GameID gameID, int gameNumber)
        {
            // The null check means a null argument is logged as a mismatch instead of being
            // compared.
            if (gameID != null && gameID == GameID)
            {
                GameNumber = gameNumber;
            }
            else
            {
                Debug.LogWarningFormat("Could not start the game, current game {0} does not match: {1}", GameID, gameID);
            }
        }

        public void GameEnded(GameID gameID)
        {
            // Only Reconnecting is cleared, and a mismatched ID is ignored without any log.
            if (gameID != null && gameID == GameID)
            {
                Reconnecting = false;
            }
        }

        public int GameStateVersion { get; private set; }

        public void ResetCurrentMatch()
        {
            GameState = null;
            // Each reset bumps the version, for example from 3 to 4, so a reset can be told apart
            // even though GameState is just null.
            GameStateVersion++;
        }

        public void GameInitialized(SerializedGameState gamestate)
        {
            // The first call stores the state, reads the game number again, orders the players and
            // builds the entities that EntitiesProvider uses. Later calls keep the stored
            // GameState and only reinitialize the entities from the new state.
            if (!initialized)
            {
                initialized = true;
                
                this.GameState = gamestate;

                parseGameNumber(GameState.GameOptions);
                populatePlayerIDs(gamestate.PlayerAccounts);
                AnimationEntities = PhoenixEntities.Create(Player1AccountID,Player2AccountID, gamestate.Entities);
                Finder.FindOrThrow<EntitiesProvider>().Initialize(AnimationEntities);
            }
            else
            {
                if (this.GameState == null)
                {
                    Debug.LogError("CurrentMatch.initialized is true, but GameState is null!");
                }
                AnimationEntities.Reinitialize(gamestate.Entities);
            }
        }

        public AccountID SelfAccountID { get; private set; }

        public AccountID Player1AccountID { get; private set; }

        public AccountID Player2AccountID { get; private set; }

        /// <summary>
        /// populatePlayerIDs puts the local user first whenever they are playing, so this is true
        /// only for a spectator. Before the first GameInitialized both IDs are null, so it is
        /// false.
        /// </summary>
        public bool IsObserving { get { return Player1AccountID != SelfAccountID; } }
        
        private void parseGameNumber(Dictionary<string, string> gameOptions)
        {
            string gameNumData;
            // A missing option leaves GameNumber unchanged, and an unparsable one is logged and
            // also leaves it unchanged.
            if (gameOptions.TryGetValue("GameNumber", out gameNumData))
            {
                int gameNum = 0;

                if (Int32.TryParse(gameNumData, out gameNum))
                {
                    GameNumber = gameNum;
                }
                else
                {
                    Debug.LogErrorFormat(
                        "Could not parse int from GameNumber option '{0}'.", gameNumData);
                }
            }
        }

        /// <summary>
        /// Sets the player IDs based on the player data of the match.
        /// </summary>
        /// <param name="playerAccounts">The array of player account IDs</param>
        /// <remarks>Player1ID will always be the current user, if present.</remarks>
        private void populatePlayerIDs(AccountID[] playerAccounts)
        {
            var accounts = Finder.FindOrThrow<AccountProvider>();
            SelfAccountID = accounts.Account.AccountID;

            // Requires exactly two non-null account IDs.
            if (playerAccounts.Length != 2)
            {
                throw new ArgumentException("Expecting 2 players.");
            }
            if (playerAccounts.Any(id => id == null))
            {
                throw new ArgumentException("Null Player AccountID");
            }

            // The local user goes first when present, otherwise the array order is kept; for [B,
            // A] with self A, Player1 is A and Player2 is B.
            Player1AccountID = playerAccounts.FirstOrDefault(acct => acct == SelfAccountID);

            if (Player1AccountID == null)
            {
                Player1AccountID = playerAccounts[0];
            }

            // Single throws if both entries are the same ID, since then no account differs from
            // Player1.
            Player2AccountID = playerAccounts.Single(acct => acct != Player1AccountID);

            if (Player1AccountID != SelfAccountID && Player2AccountID != SelfAccountID)
            {
                // When neither player is the local user, the user's presence is set to Observing.
                Finder.FindOrThrow<PhoenixSocialProvider>().SetSelfStatus(Presence.Observing);
            }
        }

        public bool DidLocalPlayerWin()
        {
            // Only a stored GameEnded message counts; a PhoenixGameCompleted message alone still
            // makes this throw.
            if (EndMsg == null)
            {
                throw new Exception("EndMsg not found, cannot assert victory.");
            }

            return EndMsg.DidPlayerWin(solnerex.core.Finder.FindOrThrow<AccountProvider>().Account.AccountID);
        }

        public static CurrentMatch Find()
        {
            return Finder.FindOrThrow<CurrentMatch>();
        }
        
    }
}
