/*
 * Extends custom choice target data with a Random flag read from the JSON key "random".
 */
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.rendererManagement;
using UnityEngine;
using JsonFx.Json;
using phoenix.UI.globalNav;

namespace phoenix.match.selection
{
	public class RuneCustomChoiceTargetInformation: CustomChoiceTargetInformation
	{
		[JsonName("random")]
		public bool	Random;
	}
}
