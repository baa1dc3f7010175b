/*
 * Enables or disables a Selectable each update according to the entity it is bound to. The
 * condition flags choose the tests. With EntitySelection, the entity is selectable when its ID is
 * among the current entity-list choice's available or previous selections. With Children, it is
 * selectable when any child is a card.
 */
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.data;
using UnityEngine;
using UnityEngine.UI;
using System;
using solnerex.core.util;

namespace phoenix.match.data
{
  /// <summary>
  /// EntitySelectable subscriber.
  /// </summary>
  [RequireComponent(typeof(Selectable))]
  public class EntitySelectable : Subscriber<EntityComponent>
  {
    [Flags]
    private enum SelectableCondition
    {
      EntitySelection = 1 << 0, // reflects as state within selection
      Children = 1 << 1, // if any child is a card
    }

    /// <summary>
    /// Flags combine. With both set, the object is selectable if either test passes, because the
    /// children test can only set the state to true.
    /// </summary>
    [SerializeField, EnumFlags] private SelectableCondition condition = SelectableCondition.EntitySelection;

    private Selectable selectable;
    private Selection selection;

    protected override void start()
    {
      this.selection = Finder.FindOrThrow<Selection>();
      this.selectable = GetComponent<Selectable>();
    }

    protected override void update()
    {
      // With no model bound, the Selectable is left as it is.
      if (model != null)
      {
        bool newState = false;
        bool entitySelectable = (condition & SelectableCondition.EntitySelection) == SelectableCondition.EntitySelection;
        bool childrenSelectable = (condition & SelectableCondition.Children) == SelectableCondition.Children;

        var entitySelection = this.selection.CurrentChoice as IEntityListSelection;
        // When the current choice is not an entity list, this test leaves the state false.
        if (entitySelection != null && entitySelectable)
        {
          for (int i = 0; i < entitySelection.AvailableSelections.Count; i++)
          {
            newState = entitySelection.AvailableSelections[i] == model.EntityID;
            if (newState)
              break;
          }

          if (!newState)
          {
            for (int i = 0; i < entitySelection.PreviousSelections.Count; i++)
            {
              newState = entitySelection.PreviousSelections[i] == model.EntityID;
              if (newState)
                break;
            }
          }
        }

        if (childrenSelectable)
        {
          for (int i = 0; i < model.Children.Count; i++)
          {
            if (EntityUtil.IsCard(model.Children[i]))
            {
              newState = true;
              break;
            }
          }
        }
        // Writes only when the value differs. With no flags set, the Selectable ends up disabled.
        if (selectable.enabled != newState)
        {
          selectable.enabled = newState;
        }
      }
    }
  }

}
