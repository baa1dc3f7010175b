using System;
using phoenix.enums;

namespace phoenix.DeckEditor.select
{
	/// The header text (a localization key) the deck select shows for a game mode.
	[Serializable]
	public class DeckSelectModeHeader
	{
		public GameModes GameMode;
		/// <summary>
		/// A localization key, not display text.
		/// </summary>
		public string LocKey;
	}
}
