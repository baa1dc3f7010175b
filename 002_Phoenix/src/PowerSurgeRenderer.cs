using UnityEngine;
using phoenix.cards.renderComponents;

/** Renders the cards powersurge adornments when appropriate
 * 
 * Shows the powersurge object when the card has the
 * Powersurge keyword
 */
public sealed class PowerSurgeRenderer : PowersurgeComponent
{
	protected override void dirtyUpdate()
	{
		bool hasSurge = hasPowerSurge();

		// The object is hidden whenever hasPowerSurge returns false, and shown otherwise.
		powerSurgeObject.SetActive( hasSurge );
	}

	public PowerSurgeRenderer()
	{}

	[SerializeField]
	private GameObject powerSurgeObject;
}
