/*
 * Opens the deck editor for the player's deck. It chooses the draft or collection builder mode
 * from the current game mode and passes a transition to the scene chosen by getSceneToGoTo.
 */
using phoenix.deckeditor.commands;
using phoenix.events;
using phoenix.UI.globalNav;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using phoenix.data;
using phoenix.DeckEditor.composition;
using phoenix.enums;

namespace phoenix.common
{
    internal class EditEventDeck : Subscriber<EventAvatarData>
    {
        public void Edit()
        {
            DeckComponent deckComp = Model.PlayerDeck.GetOne<DeckComponent>();

            GameModes mode = model.GetOne<GameModeData>().Mode;
            bool draftMode = mode == GameModes.Draft;
            // Any mode other than Draft, such as Ranked or Casual, maps to the collection builder.
            DeckBuilderConfig.Mode innerMode = draftMode ? DeckBuilderConfig.Mode.Draft : DeckBuilderConfig.Mode.Collection;
            DeckBuilderConfig conf = new DeckBuilderConfig(innerMode, deckComp);
            CommandUtil.Execute(new EditDeck(conf, new SceneTransition(getSceneToGoTo())));
        }

        private PhxScenes getSceneToGoTo()
        {
            // Defaults to the events scene. The landing scene is used only when a
            // QuitNoRewardEventOnSceneTransition can be found and reports that the event completed
            // with no rewards.
            PhxScenes sceneToGoTo = PhxScenes.Events;
            QuitNoRewardEventOnSceneTransition quitEventObject;
            if (Finder.TryFind(out quitEventObject))
            {
                if (quitEventObject.EventCompletedWithNoRewards())
                {
                    sceneToGoTo = PhxScenes.Landing;
                }
            }
            return sceneToGoTo;
        }
    }
}
