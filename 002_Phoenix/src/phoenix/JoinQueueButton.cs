/*
 * Subscribes to the deck selector model. When clicked with a deck selected, it records the deck's
 * last-edited time and stores the deck's ID as the player's preferred deck. A click with no deck
 * selected does nothing.
 */
using solnerex.core;
using solnerex.core.data;
using solnerex.core.deck;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.session;
using solnerex.core.settings.playerPrefs.definitions;
using phoenix.data.deck;
using phoenix.data.events;
using phoenix.data.survival.messages;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using System.Linq;
using phoenix.DeckEditor.select;
using phoenix.preferences;

namespace phoenix
{

  public class JoinQueueButton : Subscriber<deckbuilder.DeckSelectorModel>
  {

    // Public API
    public JoinQueueButton()
    { }

    public void handleClick()
    {
      // With nothing selected there is no deck ID to record, so both preference updates are
      // skipped.
      if (Model.SelectedDeck == null)
      { return; }

      Finder.FindOrThrow<DeckLastEditedTimes>().SetTimeForDeck(Model.SelectedDeck.DeckID);
      // The preference holds the deck ID as its string form.
      Prefs.Instance.PreferredDeck.Set(Model.SelectedDeck.DeckID.ToString());

    }

    private void handleInvalidDeckForQueue(DeckNotValidForQueue msg)
    {
      var failureText = msg.Reason.Results.First().Explanation;
    }

    public void Error(SurvivalModeError msg)
    {
      var failureText = msg.Msg.DisplayText;
    }
    public void Error(MatchQueueJoinFailed msg)
    {
      var failureText = msg.Reason.DisplayText;
    }
  } // class

} // namespace
