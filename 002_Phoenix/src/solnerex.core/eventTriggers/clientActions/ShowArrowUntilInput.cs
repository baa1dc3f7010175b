/*
 * Client action data, read from JSON, for an arrow that waits for input. The entity ID array stays
 * private and is exposed only through a ReadOnlyCollection built in the constructor. That
 * collection wraps the same array and throws ArgumentNullException if the array is null.
 * AdditionalParams maps to the additionalHighlight key.
 */
using System.Collections.ObjectModel;
using solnerex.core.match;
using solnerex.core.eventTriggers;
using JsonFx.Json;
using solnerex.core;
using solnerex.core.localization;

namespace solnerex.core.eventTriggers.clientActions
{
	public sealed class ShowArrowUntilInput : ClientAction
	{
		
		[JsonName("entityIDs")]
		private readonly EntityID[] entityIDs;
		public readonly ReadOnlyCollection<EntityID> EntityIDs;
		
		[JsonName("handle")]
		public readonly ArrowID Handle;

		[JsonName("additionalHighlight")]
		public string AdditionalParams;

		[JsonName("label")]
		public readonly LocalizableText Label;
        
        [JsonName("waitMilliseconds")]
        public long WaitMilliseconds;
		
		public ShowArrowUntilInput(EntityID[] entityIDs, ArrowID handle, string additionalParams, LocalizableText label, long waitMilliseconds)
		{
			this.entityIDs = entityIDs;
			EntityIDs = new ReadOnlyCollection<EntityID>(this.entityIDs);
			Handle = handle;
			AdditionalParams = additionalParams;
			Label = label;
            WaitMilliseconds = waitMilliseconds;
		}
	}
}
