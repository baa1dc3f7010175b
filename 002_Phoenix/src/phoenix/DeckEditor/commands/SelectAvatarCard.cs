/*
 * A command that, when executed, has the deck edit scene's model select this archetype's ID as the
 * avatar, passing false, and then finishes after a single yield.
 */
using System.Collections;
using solnerex.core.archetypes;
using solnerex.core.commands;

namespace phoenix.deckeditor.commands
{
	public class SelectAvatarCard : Command
	{
		private readonly DeckEditScene scene;

		private readonly ArchetypeComponent archetype;

		public SelectAvatarCard(DeckEditScene scene, ArchetypeComponent archetype)
		{
			this.scene = scene;
			this.archetype = archetype;
		}

		protected override IEnumerator execute()
		{
			scene.Model.SelectAvatar(this.archetype.ArchetypeID, false);
			yield return null;
		}
	}
}
