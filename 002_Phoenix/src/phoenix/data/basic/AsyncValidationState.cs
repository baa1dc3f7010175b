/*
 * A ValidationState that can also be awaiting validation. While it is awaiting, Validated reads
 * false whatever the base value, and setting AwaitingValidation marks the state dirty.
 */
namespace phoenix.data.basic{
	public class AsyncValidationState : ValidationState
	{
		protected bool awaitingValidation;

		public AsyncValidationState()
		{

		}
		public AsyncValidationState( bool validated ) : base(validated)
		{
		}
		public AsyncValidationState( bool validated, bool awaitingValidation ) : base(validated)
		{
			// Going through the setter means this constructor also calls markDirty.
			AwaitingValidation = awaitingValidation;
		}

		public override bool Validated
		{
			get
			{
				if( AwaitingValidation )
					return false;
				return base.Validated;
			}
		}
		public virtual bool AwaitingValidation
		{
			get
			{
				return awaitingValidation;
			}
			set
			{
				awaitingValidation = value;
				markDirty();
			}
		}
	}
}
