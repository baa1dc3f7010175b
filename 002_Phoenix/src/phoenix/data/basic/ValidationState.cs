using solnerex.core.data.composition;

namespace phoenix.data.basic {
	/// <summary>
	/// this component is used to set up states in which views aren't supposed to do much
	/// </summary>
	public class ValidationState : VersionedDataComponent {
		public ValidationState()
        {
            Validated = false;
        }

        public ValidationState(bool validated) {
			Validated = validated;
        }
        protected bool validated;

		public virtual bool Validated {
			get {
				return validated;
			}
			
			// Every assignment marks the component dirty, even when the value is unchanged.
			set {
				this.validated = value;
				markDirty();
			}
		}
	}
}
