/*
 * Builds the client-side draft model for a forge session and keeps it in step with server
 * draft-state messages. The constructor puts the DraftData, a drag state, deck stats over the same
 * data, a localized default deck name and a progress counter into one composition. It then
 * subscribes to DraftStateUpdated. Init applies any state the event already holds. Pick sends one
 * selection to the session. Kill must be called to drop the subscription.
 */
using System.Collections.Generic;

using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.draft.serialization;
using solnerex.core.session;

using phoenix.data;
using phoenix.data.basic;
using phoenix.data.draft;
using phoenix.data.draft.messages;
using phoenix.deckeditor.data;
using phoenix.enums;

namespace phoenix.Draft.forge
{
	public partial class ForgeProvider : IDraftProvider
	{
		protected readonly BasicProgress _progress;
		protected readonly DraftEvent _state;
		protected readonly DraftDeckStatsData deckStats;
		protected readonly SessionProvider session;
		private DraftUserState cachedState;
		protected DraftData data;

		public ForgeProvider(SessionProvider session, DraftEvent state)
		{
			_state = state;
			this.session = session;
			data = new DraftData();
			// The stats component reads this same DraftData instance, so it recounts whenever the
			// draft data's version changes.
			deckStats = new DraftDeckStatsData(data);
			_progress = new BasicProgress(0, 0);
			
			var components = new DataComposition(new DataComponent[0]);
			components.Add(data);
			components.Add(new ArchetypeDragState());
			components.Add(deckStats);
			components.Add(new DeckName(false){Name = L.LT("draft.forge.defaultDeckName")});
			components.Add(_progress);
			
			session.AddListener<solnerex.core.draft.messages.incoming.DraftStateUpdated>(handleResponse);
		}

		public void Init()
		{
			if(_state.CurrentState != null)
			{
				updateWithState(_state.CurrentState);
			}
		}

		private void handleResponse(solnerex.core.draft.messages.incoming.DraftStateUpdated msg)
		{
			updateWithState(msg.State);
		}

		public DraftData Data
		{
			get { return data; }
		}

		public virtual bool Pick(ArchetypeID selectedCard)
		{
			// Marks the data as not loaded and clears the collection source before sending. The
			// method returns true at once, without waiting for any server reply.
			data.Loaded = false;
			data.Clear(ArchetypeSourceData.Sources.Collection);
			session.Write(Outgoing.DraftSelection(_state.DraftId, new List<ArchetypeID>(){ selectedCard } ));
			return true;
		}

		public void Kill()
		{
			session.RemoveListener<solnerex.core.draft.messages.incoming.DraftStateUpdated>(handleResponse);
		}
	}
}
