/*
 * Shows Root while the draft data is not loaded; when a shown dialog sees the data become loaded,
 * it hides Root one frame later instead of at once.
 */
using System.Collections;
using phoenix.data.draft;
using UnityEngine;

namespace phoenix.Draft
{
	public sealed class DraftDialogController : VersionedSubscriber<DraftData>
	{
		public GameObject Root;
		private bool dialogShown;

		protected override void dirtyUpdate()
		{
			if (Model.Loaded && dialogShown)
			{
				StartCoroutine(updateDialog());
			}
			else
			{
				Root.gameObject.SetActive(!Model.Loaded);
			}
			// Remembers whether the dialog was left visible, which decides between the delayed and
			// immediate paths on the next update.
			dialogShown = !Model.Loaded;
		}

		private IEnumerator updateDialog()
		{
			yield return null;
			Root.gameObject.SetActive(!Model.Loaded);
		}
	}
}
