using solnerex.core;
using solnerex.core.deck;
using solnerex.core.match.selection;
using solnerex.core.session;
using phoenix.match.messages;
using phoenix.selection.node;

namespace phoenix.match.selection.node
{
	/// The offer to sideboard between the games of a match; the sideboarding screen (StartingSideboard) reads its message
	/// and sends the deck the player keeps (SelectDeck), which the server answers with SideboardSaved or SideboardSaveFailed.
	/// The loser of the last game may choose to go first or not; the choice goes with the deck.
	internal class PhoenixSideboardSelectionNode : ISelectionRoot, ISideboardChoice
	{
		public PhoenixSideboardSelectionNode(PhoenixSideboardSelectionRequired message, ISelectionNodeFactory factory)
		{
			Message = message;
			// By default the loser of the last game goes first. The winner starts with false and
			// CanChooseOrder keeps the choice away from them.
			GoingFirst = message.Loser;
		}

		public PhoenixSideboardSelectionRequired Message { get; private set; }

		/// <summary>
		/// This node is its own root and its own current choice, with no parent.
		/// </summary>
		public ISelectionNode Parent { get { return null; } }

		public bool MayCancel { get { return false; } }

		public ISelectionNode Current { get { return this; } }

		public bool IsReady { get; private set; }

		public bool CanChooseOrder { get { return Message.Loser; } }

		public bool GoingFirst { get; private set; }

		public void SelectDeck(SerializableDeck deck)
		{
			// Sends the GoingFirst value held at the time of the call, so ChooseTurnOrder has to
			// come before SelectDeck. GameID and Counter are taken from the request this node
			// answers.
			Finder.FindOrThrow<SessionProvider>().Write(new PhoenixSideboardSelectionMade(Message.GameID, Message.Counter, deck, GoingFirst));
		}

		public void Ready()
		{
			IsReady = true;
		}

		public void Unready()
		{
			IsReady = false;
		}

		public void ChooseTurnOrder(bool goFirst)
		{
			GoingFirst = goFirst;
		}

		/// <summary>
		/// Advance and Cancel do nothing. The answer goes out only through SelectDeck, and
		/// MayCancel is false.
		/// </summary>
		public void Advance()
		{
		}

		public void Cancel()
		{
		}
	}
}
