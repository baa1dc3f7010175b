/*
 * Button handlers that send the player to the store at the serialized shop state, either right
 * away once the scene-transition check's Status passes, or later as the state the parent product
 * renderer restores.
 */
using solnerex.core.commands;
using phoenix.UI.globalNav;
using phoenix.commerce.external;
using UnityEngine;

namespace phoenix.store
{
	public class OpenShopButton : MonoBehaviour
	{
		[SerializeField]
		private GoToStore.ShopState returnState;

		public void SetReturnState()
		{
			this.GetComponentInParent<ExternalProductRenderer>().SetRestoreState(new GoToStore(this.returnState));
		}

		public void OpenShopAtSubsection()
		{
			CommandUtil.Execute(new EndorseSceneTransition().Validate<EndorseSceneTransition>(delegate(EndorseSceneTransition a)
			{
				return a.Status();
			}).ThenMaybe(new GoToStore(this.returnState)));
		}
	}
}
