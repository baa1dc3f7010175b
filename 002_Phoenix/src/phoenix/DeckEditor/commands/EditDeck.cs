/*
 * Command that opens the deck builder scene for a config and waits until editing ends. It first
 * endorses the scene transition and stops if that is refused or another transition is running. It
 * then hands the config and the unsaved flag to EditDeckProvider, creates the DeckEditContext
 * context object and changes scene. Each frame it checks whether the scene was left or the edit
 * completed. A completed edit must pass another endorsement unless skipping is forced. Without an
 * interrupt, it ends by cleaning up the context and running the save continuation.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using deckeditor.data;
using phoenix;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.DeckEditor;
using phoenix.DeckEditor.composition;
using phoenix.UI.globalNav;

namespace phoenix.deckeditor.commands
{
	public class EditDeck : Command, IReceivesInterrupt
	{
		/// <summary>
		/// Name of the context object created on start and removed by cleanup.
		/// </summary>
		public const string ContextName = "DeckEditContext";

		private readonly DeckBuilderConfig config;
		private readonly IEnumerator onArrival;
		private readonly IEnumerator onDeckSave;
		private DataComposition contextObject;
	    private bool interrupted;

	    private bool unsavedChanges;

		public EditDeck(DeckBuilderConfig config, IEnumerator onDeckSave, IEnumerator onArrival = null, bool unsavedChanges = false)
	    {
	        this.config = config;
	        this.onDeckSave = onDeckSave;
	        this.onArrival = onArrival;
	        this.unsavedChanges = unsavedChanges;
	    }

        /// <summary>
        /// An interrupt removes the context at once and sets the flag that stops the normal ending
        /// from cleaning up again or running the save continuation.
        /// </summary>
        public void Interrupted()
	    {
	        this.interrupted = true;
	       
	        this.cleanup();
	    }

	    protected override IEnumerator execute ()
		{
			var mutex = Finder.FindOrThrow<TransitionMutex>();
            var allowSceneTransition = new EndorseSceneTransition();
            yield return allowSceneTransition;
            if (!allowSceneTransition.Status().Succeeded || mutex.Transitioning)
            {
                yield break;
            }

	        var provider = Finder.FindOrThrow<EditDeckProvider>();
	        // The config must be set before the scene loads, because DeckEditScene reads it in
	        // Awake and then clears it.
	        provider.Config = this.config;
		    provider.UnsavedChanges = this.unsavedChanges;

			// add context
			this.contextObject = ContextObjectUtil.CreateContextObject(ContextName);
            var editContext = contextObject.Add(new DeckEditContext(config.IsNewDeck));
            var interruptableContext = contextObject.Add(new InterruptableContext());
            interruptableContext.Interruptable = this.WithInterrupt();
		    

			// perform scene transition
			yield return new SceneTransition(PhxScenes.DeckBuilder, string.Empty, string.Empty);
			// Once the scene exists, its DeckSave gets the same unsaved flag that was given to the
			// provider.
			Finder.FindOrThrow<DeckEditScene>().Model.Composition.GetOne <DeckSave>().UnsavedChanges = this.unsavedChanges;
			if (onArrival != null)
			{
			    yield return CommandUtil.Execute(onArrival);
			}

            var localDeckListViewState = Finder.FindOrThrow<LocalDeckListViewState>();
            if (config.DeckToLoad != null)
            {
                localDeckListViewState.SetDeckEverSeen(config.DeckToLoad.DeckID);
            }

            // wait for deckbuilder to signal completion
		    var resolved = false;
            while (!resolved)
            {
				// if we are not in the DeckBuilderScene, then someone has forcefully exited the DeckBuilderScene
				// we need to honor the exit, but then cleanup our context
				if (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.DeckBuilder)
				{
					UnityEngine.Debug.LogWarning("Deckbuilder has exited, tearing down context manually.");
					resolved = true;
                    editContext.Complete(true);
		            this.cleanup();
					yield break;
				}

                if (editContext.Completed)
                {
                    if (!editContext.ForceSkipSceneChangeEndorsement)
                    {
                        var endorse = new EndorseSceneTransition();
                        yield return endorse;
                        resolved = endorse.Status().Succeeded;
                        // A refused endorsement resets the edit, so the loop keeps waiting.
                        if (endorse.Status().Failed)
                        {
                            editContext.Reset();
                        }
                        else
                        {
                            contextObject.GetOne<DeckEditContext>().Complete(true);
                        }
                     } else {
                         resolved = true;
                        }
                }

                // While sidedecking, a resolved edit is reset and the loop goes on, so it ends
                // only when the scene changes.
                if (resolved && DeckEditScene.Sidedecking)
                {
	                editContext.Reset();
                    resolved = false;
                }
                yield return null;
            }

			// Skipped after an interrupt, because Interrupted has already cleaned up.
			if (!this.interrupted)
			{
	            this.cleanup();
			    CommandUtil.Execute(onDeckSave);
			}

        
	    }

	    private void cleanup()
	    {
            ContextObjectUtil.CleanupContextObject(ContextName, false); 
	    }
	}
}
