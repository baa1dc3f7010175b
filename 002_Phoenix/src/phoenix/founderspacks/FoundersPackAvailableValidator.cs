/*
 * Selectable validator that passes only if founder's packs existed when Start ran; the result is
 * not refreshed afterward.
 */
using UnityEngine;
using solnerex.core.ui;

namespace phoenix.founderspacks
{
	public class FoundersPackAvailableValidator : MonoBehaviour, ISelectableValidator 
	{
		private bool haveFoundersPacksAvailable;

		private void Start()
		{
			haveFoundersPacksAvailable = FoundersPackUtil.HaveFoundersPacks();
		}

		public bool Validate()
		{
			return haveFoundersPacksAvailable;
		}
	}
}
