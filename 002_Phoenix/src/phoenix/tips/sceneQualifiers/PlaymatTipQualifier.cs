/*
 * Evaluates scene-state tip qualifiers against the current match's solitaire ID, supporting in and
 * not-in conditions over the qualifier's values. Unknown conditions log an error and qualify as
 * true.
 */
using solnerex.core;
using solnerex.core.data;
using solnerex.core.tips.network.jsonTypes;
using solnerex.core.match;
using phoenix.data;
using UnityEngine;
using System.Linq;

namespace phoenix.tips.sceneQualifiers
{
	public static class PlaymatTipQualifier
	{
		public static bool Qualify(SceneStateTipQualifier qualifier)
		{
			bool result = true;
			if (qualifier.condition == "solitaireID_notIn")
			{
				result = !PlaymatTipQualifier.solitaireIdMatchFound(qualifier.values);
			}
			else if (qualifier.condition == "solitaireID_in")
			{
				result = PlaymatTipQualifier.solitaireIdMatchFound(qualifier.values);
			}
			else
			{
				Debug.LogError(string.Format("No handler for qualifier type '{0}'", qualifier.condition));
			}
			return result;
		}

		private static bool solitaireIdMatchFound(string[] ids)
		{
			bool result = false;
			CurrentMatch currentMatch;
			// Without a current match or solitaire ID nothing matches, so solitaireID_notIn
			// qualifies and solitaireID_in does not.
			if (Finder.TryFind<CurrentMatch>(out currentMatch) && currentMatch.SolitaireID != null)
			{
				result = ids.Contains(currentMatch.SolitaireID.ToString());
			}
			return result;
		}
	}
}
