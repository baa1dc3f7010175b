/*
 * Sets up the deck selection screen for a game. On start it wraps the parent deck list in a
 * selector model. It then publishes that model, the context's game mode and an empty selection
 * through the sibling subscription provider, and sets the model to select mode. For as long as the
 * object lives, it listens on the session for failed match-queue joins and shows each failure
 * reason in an OK prompt.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.session;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.DeckEditor.select;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;

namespace phoenix
{
  [RequireComponent(typeof(SubscriptionProvider))]
  public class GameDeckSelector:MonoBehaviour
  {
    private deckbuilder.DeckSelectorModel model;
    private DeckBuilderModel dbModel;

    public GameDeckSelector()
    { }

    private void Start()
    {
      model 		  = new deckbuilder.DeckSelectorModel(GetComponentInParent<DeckListModel>());
      var gameMode = ContextObjectUtil.GetContextObjectByComponent<GameMode>("DeckSelectContext");

      // Subscribers below this provider read the selector model, game mode and selection from this
      // composition; the selection starts as null.
      GetComponent<SubscriptionProvider>().Data = new DataComposition(
        model,
        new GameModeData(gameMode.Mode),
	      new SelectedData(null)
      );

      model.SelectMode = DeckSelectAction.Select;

      // This lookup is allowed to fail quietly, unlike the session lookup below, which throws when
      // no session provider exists.
      Finder.TryFind(out dbModel);

      Finder.FindOrThrow<SessionProvider>().AddListener<MatchQueueJoinFailed>(JoinFail);
    }

    private void OnDestroy()
    {
      SessionProvider session;
      // The session may already be gone at teardown, so removal is skipped rather than failing.
      if (Finder.TryFind (out session)){
        session.RemoveListener<MatchQueueJoinFailed>(JoinFail);
      }
   }
 
    private void JoinFail(MatchQueueJoinFailed msg)
    {
      CommandUtil.Execute( new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession,new OkPrompt(L.LT(msg.Reason), null)));
    }

    private void onBackClicked()
    {
      dbModel.ReturnToScene = null;
	  	dbModel.SelectedDeck = null;
    }
  }
} // namespace
