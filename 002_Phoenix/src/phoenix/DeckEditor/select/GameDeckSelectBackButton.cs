/*
 * Back button for the deck select screen. When the game mode data changes, it rebuilds a
 * mode-to-localization-key table from the serialized headers and writes the localized title to
 * every label. GoBack runs a command coroutine that first asks for the scene transition to be
 * endorsed. Only then does it execute a destination chosen from the current mode: the campaign or
 * tournament screen when its context is available, and the landing scene otherwise.
 */
using System.Collections.Generic;
using System.Collections;
using phoenix.data;
using UnityEngine.UI;
using UnityEngine;
using solnerex.core.commands;
using phoenix.command;
using phoenix.UI.globalNav;
using phoenix.enums;
using solnerex.core.asynctournament;
using phoenix.data.context;
using phoenix.advancedCampaign.command;
using phoenix.tournament.command;

namespace phoenix.DeckEditor.select
{
	public class GameDeckSelectBackButton : VersionedSubscriber<GameModeData>
	{
		[SerializeField]
		private DeckSelectModeHeader[] modeSelectHeaders;
		
		private Dictionary<GameModes, string> locKeyLookup;

	    [SerializeField]
	    [Tooltip("The text labels that should be updated based on the mode of the deck select.")]
	    private Text[] labels = new Text[0];

		public GameDeckSelectBackButton()
		{
		}

		protected override void dirtyUpdate()
		{
			createLocKeyLookup();
			// A mode without a header uses the None entry; if neither the mode nor None is
			// present, the indexer throws KeyNotFoundException.
			var locKey = locKeyLookup.ContainsKey(model.Mode) ? locKeyLookup[model.Mode] : locKeyLookup[GameModes.None];
			var displayText = L.LT (locKey);
            foreach (var label in labels)
            {
                if (null == label)
                {
                    Debug.LogErrorFormat("Missing serialized object on {0} on object {1}", GetType().Name, gameObject.name);
                    // A missing label is logged and skipped, so the remaining labels still update.
                    continue;
                }
                label.text = displayText;
            }
		}
			
		private void createLocKeyLookup()
		{
			locKeyLookup = new Dictionary<GameModes, string>();
			foreach (var item in modeSelectHeaders)
			{
				// Dictionary.Add throws ArgumentException if two headers share the same GameMode.
				locKeyLookup.Add(item.GameMode, item.LocKey);
			}
		}
	    public void GoBack()
	    {
	        CommandUtil.Execute(doSceneChange());
	    }

	    private IEnumerator doSceneChange()
	    {
	        var endorse = new EndorseSceneTransition();
	        yield return endorse;
	        // Nothing happens unless endorsement succeeded; the destination command is only built
	        // after this check.
	        if (endorse.Status().Succeeded)
	        {
	            CommandUtil.Execute(getSceneCommandFromMode());
	        }
	    }

	    private Command getSceneCommandFromMode()
	    {
	        // Landing is the fallback, used for any other mode or when the campaign or tournament
	        // context is missing.
	        var csc = new SceneTransition(PhxScenes.Landing).AsCommand();
            switch (Model.Mode)
            {
                case GameModes.Campaign:
                    var ctxc = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
                    if (ctxc != null)
                    {
                        csc = new EnterAdvancedCampaign(ctxc.CampaignID);
                    }
                    break;
                case GameModes.Event:
                    var cte = ContextObjectUtil.GetContextObjectByComponent<TournamentContext>("TournamentContext");
                    if (cte != null)
                    {
                        var atp = solnerex.core.Finder.FindOrThrow<AsyncTournamentsProvider>();
                        var participating = atp.IsParticipating(cte.TournamentID);
                        // The tournament is re-entered only while the player still participates in
                        // it; otherwise the landing fallback stands.
                        if (participating)
                        {
                            csc = new EnterTournament(cte.TournamentID);
                        }
                    }
                    break;
            }
	        return csc;
	    }

	}
}
