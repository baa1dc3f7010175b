/*
 * A back button handler that completes the deck edit context, found by name, passing false to
 * Complete.
 */
using phoenix;
using UnityEngine;
using UnityEngine.UI;
using phoenix.command;

namespace phoenix.DeckEditor.composition.renderer
{
	[RequireComponent(typeof(Button))]
	class DeckbuilderBackButton : MonoBehaviour
	{
		public void GoBack()
		{
			var editContext = ContextObjectUtil.GetContextObjectByComponent<DeckEditContext>("DeckEditContext");
			editContext.Complete(false);
		}
	}
}
