/*
 * Selects the first active, interactable Selectable under the bound parent transform. It does this
 * one frame after the component is enabled and one frame after each change to the versioned
 * parent.
 */
using solnerex.core.input.compositeModule;
using solnerex.core.ui;
using solnerex.core.util;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.UI.itemlist
{
	[RequireComponent(typeof(VersionedParentTransform))]
	public class SimpleVersionedAutoSelector : VersionedView<VersionedParentTransform>
	{
		private void Awake()
		{
			// Binds the view to the VersionedParentTransform on the same object, which
			// RequireComponent guarantees is present.
			this.Model = this.GetComponent<VersionedParentTransform>();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			this.StartCoroutine(this.selectFirstInOneFrame());
		}

		protected override void dirtyUpdate()
		{
			this.StartCoroutine(this.selectFirstInOneFrame());
		}

		private IEnumerator selectFirstInOneFrame()
		{
			// Waits one frame so children added or activated in the current frame are included in
			// the search.
			yield return null;

			Selectable[] selectables = this.Model.GetComponentsInChildren<Selectable>();

			// Children are searched in hierarchy order, so the topmost qualifying child wins; if
			// none qualifies, the selection is left as it is.
			Selectable toSelect = selectables.FirstOrDefault(s => s.IsActive() && s.interactable);
			if (toSelect != null)
			{
				EventSystem.current.SelectIfAllowed(toSelect);
			}
		}
	}
}
