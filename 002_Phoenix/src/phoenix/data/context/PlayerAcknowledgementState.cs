/*
 * A data component carrying one public Acknowledged flag, false by default.
 */
using solnerex.core.data.composition;

namespace phoenix.data.context{
	public class PlayerAcknowledgementState : DataComponent
	{
		public bool Acknowledged = false;
	}
}
