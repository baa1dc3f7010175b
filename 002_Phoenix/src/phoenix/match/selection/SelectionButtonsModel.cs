/*
 * Holds the enabled state and label for the cancel, confirm and pass buttons of a selection as six
 * versioned properties. Each property is built with the model's markDirty callback, so changes
 * register with the VersionedModel base. Callers set the flags and labels for each selection and
 * call Reset to turn everything off again.
 */
using solnerex.core.data.composition;
namespace phoenix.match.selection
{
    public class SelectionButtonsModel : VersionedModel, ISelectionPermissions
	{
		private readonly VersionedProperty<bool> _AllowCancel;
		private readonly VersionedProperty<SelectionLabels> _CancelLabel;
		private readonly VersionedProperty<bool> _AllowConfirm;
		private readonly VersionedProperty<SelectionLabels> _ConfirmLabel;
		private readonly VersionedProperty<bool> _AllowPass;
		private readonly VersionedProperty<SelectionLabels> _PassLabel;

		public SelectionButtonsModel()
		{
			_AllowCancel = new VersionedProperty<bool>(markDirty);
			_CancelLabel = new VersionedProperty<SelectionLabels>(markDirty);
			_AllowConfirm = new VersionedProperty<bool>(markDirty);
			_ConfirmLabel = new VersionedProperty<SelectionLabels>(markDirty);
			_AllowPass = new VersionedProperty<bool>(markDirty);
			_PassLabel = new VersionedProperty<SelectionLabels>(markDirty);
		}

		public bool AllowCancel
		{
			get { return _AllowCancel.Value; }
			set { _AllowCancel.Value = value; }
		}

		public SelectionLabels CancelLabel
		{
			get { return _CancelLabel.Value; }
			set { _CancelLabel.Value = value; }
		}

		public bool AllowConfirm
		{
			get { return _AllowConfirm.Value; }
			set { _AllowConfirm.Value = value; }
		}

		public SelectionLabels ConfirmLabel
		{
			get { return _ConfirmLabel.Value; }
			set { _ConfirmLabel.Value = value; }
		}

		public bool AllowPass
		{
			get { return _AllowPass.Value; }
			set { _AllowPass.Value = value; }
		}

		public SelectionLabels PassLabel
		{
			get { return _PassLabel.Value; }
			set { _PassLabel.Value = value; }
		}


		/// <summary>
		/// Disables all three buttons and clears their labels to NONE. Each assignment goes through
		/// a property setter, so dirty tracking applies to these writes as to any other. The method
		/// is virtual so subclasses can clear extra state.
		/// </summary>
		public virtual void Reset()
		{
			AllowCancel = false;
			AllowConfirm = false;
			AllowPass = false;
			CancelLabel = SelectionLabels.NONE;
			ConfirmLabel = SelectionLabels.NONE;
			PassLabel = SelectionLabels.NONE;
		}
	}
}
