/*
 * A command that loads the store scene and can then open one store subsection. Because
 * subsectionTransition is an iterator, calling it here only creates it. Its body, including the
 * handler lookup, runs when the chain started with Then enumerates it.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using phoenix.store;
using phoenix.UI.globalNav;

namespace phoenix
{
	public class GoToStore : Command
	{
		public enum ShopState
		{
			None,
			BuyPacksButton,
			BuyTotemsButton,
			BuyGemsButton,
			BuyPromosButton,
			BuyFoundersButton
		}

		private readonly ShopState startingState;
		
		public GoToStore(ShopState state)
		{
			startingState = state;
		}

		protected override IEnumerator execute()
		{
			yield return
				new SceneTransition(PhxScenes.Store, string.Empty, string.Empty)
					.Then(subsectionTransition());
		}

		private IEnumerator subsectionTransition()
		{
			// None stops here, so the store opens without a subsection and no handler is needed in
			// the scene.
			if (startingState == ShopState.None)
			{
				yield break;
			}
			else
			{
				// FindOrThrow makes any state other than None fail when the loaded scene has no
				// OpenStoreSubsectionHandler.
				OpenStoreSubsectionHandler openStoreSubsectionHandler = Finder.FindOrThrow<OpenStoreSubsectionHandler>();
				yield return openStoreSubsectionHandler.OpenStoreSubsection(startingState);
			}
		}
	}
}
