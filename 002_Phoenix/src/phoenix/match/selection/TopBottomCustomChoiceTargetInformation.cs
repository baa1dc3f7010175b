/*
 * Adds a Random flag, read from the JSON key "random", to custom choices.
 */
using solnerex.core.match.selection;
using JsonFx.Json;

namespace phoenix.match.selection
{
	public class TopBottomCustomChoiceTargetInformation : CustomChoiceTargetInformation
	{
		[JsonName("random")]
		public bool Random; 
	}
}
