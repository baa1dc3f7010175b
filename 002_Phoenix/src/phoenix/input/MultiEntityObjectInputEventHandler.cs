using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.data;
using phoenix.match;
using phoenix.util;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix.input
{
  /// <summary>
  /// Handles input for a group of entities, using an IMultiSelect as a target object.
  /// </summary>
  [RequireComponent(typeof(IMultiSelect))]
  sealed class MultiEntityObjectInputEventHandler : MonoBehaviour, ISubmitHandler, ICancelHandler
  {
    private MatchQueues matchQueues;
    private RevealDialogInstantiator revealDialogInstantiator;
    private Selection selection;

    private IMultiSelect multiSelect;

    void Start()
    {
      matchQueues = Finder.FindOrThrow<MatchQueues>();
      revealDialogInstantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
      selection = Finder.FindOrThrow<Selection>();
      multiSelect = GetComponent<IMultiSelect>();
    }

    public void OnSubmit(BaseEventData eventData)
    {
      if (multiSelect.Selections.IsEmpty()) return;

      // Multi selection is only used for selecting attackers currently, but it could be extended
      // by checking what the selection type is rather then just assuming its an attack selection type
      var entitySelection = selection.CurrentChoice as IEntityListSelection;
      if (entitySelection == null) return;

      // Only the multi-selected entities that are still available in the current choice count.
      IEnumerable<EntityComponent> entities = multiSelect.Selections.Where(entity => entitySelection.AvailableSelections.Contains(entity.EntityID));
      // This is a lazy query. Any, Count and First each re-run it against AvailableSelections.
      if (!entities.Any()) return;

      // Several candidates open a reveal dialog to choose from, while a single one is submitted
      // directly.
      if (entities.Count() > 1) 
      { 
        displayReveal(entities.Select(entity => entity.EntityID));
      } 
      else
      {
        ISimpleUnitInputEventHandler handler;
        // If no unit handler is found, the submit is dropped.
        if (Finder.TryFind(out handler))
        {
          handler.HandleSubmitOnUnit(entities.First(), eventData);
        }
      }
    }

    public void OnCancel(BaseEventData eventData)
    {
      if (multiSelect.Selections.IsEmpty()) return;

      // Multi selection is only used for selecting attackers currently, but it could be extended
      // by checking what the selection type is rather then just assuming its an attack selection type
      IEnumerable<EntityComponent> entities = Enumerable.Empty<EntityComponent>();
      var entitySelection = selection.CurrentChoice as IEntityListSelection;
      if (entitySelection != null)
      {
        // Cancel targets the selected entities that were already picked in this selection.
        entities = multiSelect.Selections.Where(entity => entitySelection.PreviousSelections.Contains(entity.EntityID));
      }

      ISimpleUnitInputEventHandler handler;
      if (Finder.TryFind(out handler))
      {
        // If no previous selections, tell all selected entities to cancel
        SOLNEREXLinq.ForEach((entities.Any() ? entities : multiSelect.Selections), entity =>
        {
          handler.HandleCancelOnUnit(entity, eventData);
        });
      }
    }

    private void displayReveal(IEnumerable<EntityID> selectableEntityIDs)
    {
      // Ids are resolved on the selection timeline, and non-card entities are left out of the
      // dialog.
      var selectableEntities = selectableEntityIDs.Select(x => matchQueues.GetSelectionTimeline().Entities[x])
                                                  .Where(EntityUtil.IsCard);

      revealDialogInstantiator.OpenRevealDialog(selectableEntities, true);
    }
  }
}
