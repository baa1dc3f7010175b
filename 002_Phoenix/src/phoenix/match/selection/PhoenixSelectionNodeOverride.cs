using UnityEngine;
using solnerex.core.match.selection;

namespace phoenix.match.selection
{
	// This replaces solnerex's own internal SelectionOverride with our own class.
	// Therefore, Selection.OffersMap will contain phoenix class instances instead of solnerex class instances.
	// This effects what gets done when a user makes a selection, and what gets done when a GUI is told to
	// initialize itself.
	[RequireComponent(typeof(Selection))]
	internal class PhoenixSelectionNodeOverride : MonoBehaviour
	{
		/// <summary>
		/// RequireComponent guarantees a Selection here. From Start onward, selection nodes are
		/// built by the phoenix factory.
		/// </summary>
		private void Start()
		{
			GetComponent<Selection>().OverrideFactory(new node.SelectionNodeFactory());
		}
	}
}
