/*
 * A data-only client action read from JSON, with each field bound to its key by JsonName. It holds
 * entity IDs, an arrow handle, extra parameter text, a localizable label and a wait in
 * milliseconds.
 */
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.localization;
using solnerex.core.match;

namespace phoenix.eventTriggers.clientActions {
	public sealed class ShowArrowWhileAttacking : ClientAction {
		[JsonName("entityIDs")]
		public IList<EntityID> EntityIDs;
		[JsonName("handle")]
		public ArrowID Handle;
		[JsonName("additionalParams")]
		public string AdditionalParams;
		[JsonName("label")]
		public LocalizableText Label;
		[JsonName("waitMilliseconds")]
		public long WaitMilliseconds;
	}
}
