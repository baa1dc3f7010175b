using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.localization;
using solnerex.core.match;

namespace phoenix.eventTriggers.clientActions {
	/// The tutorial points at a unit for as long as it does not attack.
	public sealed class ShowArrowWhileNotAttacking : ClientAction {
		/// <summary>
		/// Units the arrow may point at.
		/// </summary>
		[JsonName("entityIDs")]
		public IList<EntityID> EntityIDs;
		[JsonName("handle")]
		public ArrowID Handle;
		[JsonName("label")]
		public LocalizableText Label;
		/// <summary>
		/// Delay before the arrow shows, in milliseconds.
		/// </summary>
		[JsonName("waitMilliseconds")]
		public long WaitMilliseconds;
	}
}
