/*
 * Mirrors the deck selector's mode onto Animator bools. On each change, Clone and Delete are first
 * cleared and then the one matching SelectMode is set, so at most one is true and any other mode
 * leaves both false.
 */
using solnerex.core.animation;
using phoenix.DeckEditor.select;
using deckbuilder;

namespace phoenix.data.DeckEditor
{
	using UnityEngine;

	public	sealed class DeckSelectModeDisplay : VersionedSubscriber<DeckSelectorModel>
	{
	    private Animator animator;
		
		public DeckSelectModeDisplay()
		{
		}
	    
		protected override void start()
		{
            base.start();
	        animator = GetComponent<Animator>();
		}
	    
	    protected override void dirtyUpdate()
		{
	        animator.SetBool("Clone", false);
            animator.SetBool("Delete", false);
	        if (Model.SelectMode == DeckSelectAction.Clone)
	        {
	            animator.SetBool("Clone", true);
	        }
            if (Model.SelectMode == DeckSelectAction.Delete)
	        {
	            animator.SetBool("Delete", true);
	        }
		}
	}	
}
