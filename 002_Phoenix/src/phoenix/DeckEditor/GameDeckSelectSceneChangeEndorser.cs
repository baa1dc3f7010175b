/*
 * Vetoes scene changes while matchmaking is in progress: the request is denied when a
 * MatchmakingProvider is found and its Current is set, and otherwise left untouched.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core;
using solnerex.core.matchmaking;

namespace phoenix.DeckEditor
{
	public class GameDeckSelectSceneChangeEndorser : scenes.SceneChangeHandler
	{
        protected override IEnumerator handle (scenes.SceneChangeRequest request)
        {
            var matchmakingProvider = Finder.TryFind<MatchmakingProvider>();
            if (matchmakingProvider != null && matchmakingProvider.Current != null)
            {
                request.Deny();
            }
            yield break;
        }
	}
}
