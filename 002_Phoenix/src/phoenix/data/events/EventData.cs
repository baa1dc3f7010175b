using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using phoenix.command;
using phoenix.data.draft.forge;
using phoenix.Draft;
using phoenix.Draft.forge;
using phoenix.Draft.traditional;
using phoenix.enums;
using phoenix.match.commands;

namespace phoenix.data.events
{
    /// The event (draft, forge, gauntlet...) that its screen shows, by the GameModeData of its data: the mode's logic
    /// (its EventModeData, over the player's state in that mode) gives the run's cost, rewards, start, next game and
    /// resignation. PendingQuit tells once the player has asked to quit the event.
    public class EventData : Subscriber<GameModeData>
    {
        /// <summary>
        /// Mode logic, built once per mode and killed in onDestroy.
        /// </summary>
        private readonly Dictionary<GameModes, EventModeData> modes = new Dictionary<GameModes, EventModeData>();

        public bool PendingQuit { get; set; }

        public GameModes GameMode
        {
            get { return Model == null ? GameModes.None : Model.Mode; }
        }

        /// The logic of that mode, over the player's state in it; null for a mode that has none.
        public EventModeData GetModeData(GameModes mode)
        {
            EventModeData modeData;
            if (modes.TryGetValue(mode, out modeData)) return modeData;

            GameModeProvider gameModes;
            DraftManifest manifest;
            // Returns null without caching while either provider is missing, so a later call tries
            // again.
            if (!Finder.TryFind(out gameModes) || !Finder.TryFind(out manifest)) return null;
            var state = gameModes.GetStateForMode(mode);
            // A state of any other type gives null and is not cached.
            if (state is DraftEventState) modeData = new DraftMode(manifest, (DraftEventState)state);
            else if (state is DraftEvent) modeData = new ForgeMode(manifest, (DraftEvent)state);
            if (modeData != null) modes.Add(mode, modeData);
            return modeData;
        }

        public Command GetStartGameModeCommand(QueueName queueType, GameModes mode)
        {
            var modeData = GetModeData(mode);
            if (modeData != null) return modeData.GetStartGameCommand(mode);
            GameModeProvider gameModes;
            // Modes without logic here use the common launch command, with a null state when there
            // is no GameModeProvider.
            return CommonCommandsUtil.GenerateCommandForLaunchingGameMode(mode, Finder.TryFind(out gameModes) ? gameModes.GetStateForMode(mode) : null);
        }

        public int GetCost(EventButtonMode mode, QueueName queueType)
        {
            // Uses the current GameMode, whatever mode is passed. 0 when that mode has no logic.
            var modeData = GetModeData(GameMode);
            return modeData == null ? 0 : modeData.GetCost(mode, queueType);
        }

        /// The chests of each round of the run, in round order; null while the mode's rewards are not known.
        public IList<List<ChestRewardStates>> GetRewardData()
        {
            var modeData = GetModeData(GameMode);
            var rewards = modeData == null ? null : modeData.Rewards;
            // Ordered by key, so keys 9, 5, 7 come out as rounds 5, 7, 9.
            return rewards == null ? null : rewards.OrderBy(round => round.Key).Select(round => round.Value).ToList();
        }

        public void StartNextGame(SerializableDeck deck)
        {
            // Needs logic for the current GameMode; with none, GetModeData returns null and this
            // throws.
            CommandUtil.Execute(GetModeData(GameMode).GetRequestNextGameCommand(deck).ThenMaybe(new PlayMatch()));
        }

        public void QuitGame()
        {
            // Set before QuitMode, so it already reads true while quitting.
            PendingQuit = true;
            GetModeData(GameMode).QuitMode();
        }

        protected override void onDestroy()
        {
            foreach (var modeData in modes.Values)
            {
                modeData.Kill();
            }
        }
    }
}
