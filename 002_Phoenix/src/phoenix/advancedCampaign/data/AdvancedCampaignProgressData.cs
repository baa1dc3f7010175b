/*
 * Versioned component holding a campaign's progress status. Setting a new status calls markDirty,
 * and Clone returns a new component with the same status.
 */
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.enums;
using UnityEngine;

namespace phoenix.advancedCampaign.data
{
	public class AdvancedCampaignProgressData : VersionedDataComponent
	{
		CampaignProgressStatus status;

		public AdvancedCampaignProgressData(CampaignProgressStatus status)
		{
			this.status = status;
		}

		public CampaignProgressStatus Status
		{
			get { return status; }
			set
			{
				// Assigning an equal status leaves the dirty state untouched.
				if (status != value)
				{
					status = value;
					markDirty();
				}
			}
		}

		public override string ToString()
		{
			return string.Format("{0} - Status: {1}", base.ToString(), status);
		}

		public override DataComponent Clone()
		{
			return new AdvancedCampaignProgressData(status);
		}
	}
}
