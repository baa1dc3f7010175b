/*
 * Registers the local cheat definitions autodraft, kill and showtimers. Each has an empty string
 * array, no argument definitions and the "clientOnly" flag. autodraft and kill match the names in
 * their cheat command constructors.
 */
using solnerex.core.cheats;
using System.Collections.Generic;
using solnerex.core.data.composition;

namespace phoenix.cheats {
	public class PhoenixCheatDefinitionSource : LocalCheatDefinitionSource {
		protected override void setupLocalDefinitions(List<CheatDefinition> definitions) {
            definitions.Add(new CheatDefinition("autodraft", new string[]{}, new CheatArgumentDefinition[]{}, "clientOnly"));
            definitions.Add(new CheatDefinition("kill", new string[]{}, new CheatArgumentDefinition[]{}, "clientOnly"));
            definitions.Add(new CheatDefinition("showtimers", new string[]{}, new CheatArgumentDefinition[]{}, "clientOnly"));

		}
	}
}
