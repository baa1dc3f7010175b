/*
 * Image lookup whose image name is the selected avatar name. Version starts at 0 and rises only
 * when a different name is assigned, so reassigning the same name changes nothing.
 */
using solnerex.core.data.composition;
using phoenix.data.Cards;
namespace phoenix.data.DeckEditor.composition.components
{
	public class SelectedAvatarDataComponent : ImageLookup
	{
		private ulong version = 0;
		private string selectedAvatarName = string.Empty;

		public string SelectedAvatarName
		{
			get
			{
				return selectedAvatarName;
			}
			set
			{
				if (this.selectedAvatarName != value)
				{
					this.selectedAvatarName = value;
					this.version++;
				}
			}
		}

		protected override string imageName() { return SelectedAvatarName; }

		public override ulong Version { get { return version; } }
	}
}
