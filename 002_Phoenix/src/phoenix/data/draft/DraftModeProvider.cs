/*
 * Sets up and owns the draft session for the screen. It picks a Draft or Forge backend from the
 * context's game mode, publishes that backend's DraftData through the required
 * SubscriptionProvider, and applies picks and moves to it. Start must finish before SelectItem,
 * MoveItem or GetCount are called, because DraftData is assigned there. A pick updates DraftData
 * first and waits for the select effect when it targets the deck. It then asks the backend to
 * confirm the pick and removes the added card if the backend refuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using solnerex.core;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.session;
using solnerex.core.tips.behaviours;
using phoenix.command;
using phoenix.Draft;
using phoenix.Draft.forge;
using phoenix.Draft.traditional;
using phoenix.cards;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.events;
using phoenix.deckEditor;
using phoenix.enums;
using System.Collections;


namespace phoenix.data.draft
{
    [UnityEngine.RequireComponent(typeof(SubscriptionProvider))]
    public class DraftModeProvider : UnityEngine.MonoBehaviour
    {
        public DraftData DraftData;

        private SubscriptionProvider rootProvider;
        private IDraftProvider draftProvider;
        private SessionProvider session;

        /// <summary>
        /// The state stored for the mode is cast to DraftEvent, so a state of another type throws
        /// InvalidCastException.
        /// </summary>
        private DraftEvent getEventState(GameModes mode)
        {
            GameModeProvider gameModeProvider = Finder.FindOrThrow<GameModeProvider>();
            return (DraftEvent) gameModeProvider.GetStateForMode(mode);
        }

        private void Start()
        {
            rootProvider = GetComponent<SubscriptionProvider>();
            var contextMode = ContextObjectUtil.GetContextObjectByComponent<GameMode>("DraftContext");
			if (contextMode ==  null)
			{
				UnityEngine.Debug.LogError("TODO: contextMode is null but this should not be possible!");
			}
            // A missing context object falls back to Draft after the error is logged.
            GameModes mode = contextMode == null ? GameModes.Draft : contextMode.Mode;

            // The session must be found before initDraftProvider, because both backends are
            // constructed with it.
            session = Finder.FindOrThrow<SessionProvider>();
            initDraftProvider(mode);

            // The mode, rank and combined deck-and-sideboard source are added to the backend's
            // data before the composition is handed to subscribers.
            DraftData = draftProvider.Data;
            DraftData.Add<GameModeData>(new GameModeData(mode));
            DraftData.Add<phoenix.Draft.datacomponents.EventRank>(new phoenix.Draft.datacomponents.EventRank(mode));

            DeckSource deckSource = new DeckSource(DraftData.GetStack(ArchetypeSourceData.Sources.Deck));
            SideboardModeSource sideboardSource = new SideboardModeSource(DraftData.GetStack(ArchetypeSourceData.Sources.Sideboard));

            DraftData.Add(new global::deckeditor.data.DeckAndSideboardCards(new List<global::deckeditor.ICardSource> { deckSource, sideboardSource }, true));

            rootProvider.Data = DraftData.Composition;
        }

        private void initDraftProvider(GameModes mode)
        {
            TipProvider tipProvider = Finder.FindOrThrow<TipProvider>();

            // Only Draft and Forge are accepted; any other mode throws and leaves the component
            // without a backend.
            switch (mode)
            {
                case GameModes.Draft:
                    draftProvider = new DraftProvider(session, getEventState(mode));
                    tipProvider.Raise("player_begins_a_draft");
                    break;
                case GameModes.Forge:
                    draftProvider = new ForgeProvider(session, getEventState(mode));
                    tipProvider.Raise("player_begins_a_forge");
                    break;
                default:
                    throw new InvalidOperationException(string.Format("{0} is not supported as a Draft mode.", mode));
            }

            // Init runs once, after the backend is built and before Start reads its Data.
            draftProvider.Init();
        }

        public int GetCount(ArchetypeID archetype, ArchetypeSourceData.Sources area)
        {
            return DraftData.GetCount(area, archetype);
        }

        public void SelectItem(ArchetypeID archetype, ArchetypeSourceData.Sources target)
        {
            CommandUtil.Execute(selectItem(archetype, target));
        }

        /// <summary>
        /// Runs as a command so that the effect can be waited on. Clearing Collection empties the
        /// offered cards once one is chosen.
        /// </summary>
        private IEnumerator selectItem(ArchetypeID archetype, ArchetypeSourceData.Sources target)
        {
            DraftData.AddItem(target, archetype);
            DraftData.Clear(ArchetypeSourceData.Sources.Collection);

            if (target == ArchetypeSourceData.Sources.Deck)
            {
                ArchetypeSelectEffect selectEffect = Finder.FindOrThrow<ArchetypeSelectEffect>();
                yield return selectEffect.Pick(archetype);
            }

            // A rejected pick removes only the card added to target; Collection stays cleared.
            if (!draftProvider.Pick(archetype))
            {
                UnityEngine.Debug.LogWarningFormat("draftProvider.Pick returned false, removing card from DraftData");
                DraftData.RemoveItem(target, archetype);
            }
        }

        public void MoveItem(ArchetypeID archetypeID, ArchetypeSourceData.Sources target, ArchetypeSourceData.Sources source)
        {
            // The add happens only when the removal succeeded, so a card missing from source is
            // never duplicated into target.
            if (DraftData.RemoveItem(source, archetypeID))
            {
                DraftData.AddItem(target, archetypeID);
            }
            else
            {
                UnityEngine.Debug.LogWarningFormat("DraftData.RemoveItem returned false, not adding card to new target");
            }
        }
		
		/// <summary>
		/// Throws when no instance is present, like the other FindOrThrow lookups.
		/// </summary>
		public static DraftModeProvider Find()
        {
            return Finder.FindOrThrow<DraftModeProvider>();
        }
		
        private void OnDestroy()
        {
            draftProvider.Kill();
        }
    }
}
