using solnerex.core;
using solnerex.core.commands;
using phoenix.UI.globalNav;
using System.Collections;

namespace phoenix.cinematics.commands
{
	public class PlayCinematic : Command
	{
		private readonly string cinematicName;

		public PlayCinematic(string cinematicName)
		{
			this.cinematicName = cinematicName;
		}

		/// <summary>
		/// The scene transition must finish first, since CinematicProvider is looked up only
		/// afterwards.
		/// </summary>
		protected override IEnumerator execute()
		{
			//Switch to the cinematic scene so we can play the cinematic.
			yield return new SceneTransition(PhxScenes.Cinematic, string.Empty, string.Empty);

			//Play the cinematic.
			var cinematicProvider = Finder.FindOrThrow<CinematicProvider>();
			// If no cinematic is found, IsPlayingCinematic stays false and the wait below ends at
			// once.
			cinematicProvider.PlayCinematic(cinematicName);

			//Wait for cinematic to end
			yield return new While(() => cinematicProvider.IsPlayingCinematic);
		}
	}
}
