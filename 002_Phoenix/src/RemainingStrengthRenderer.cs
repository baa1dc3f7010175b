using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;
using phoenix.data;
using phoenix.match.data;
using phoenix.match.effects;

/// <summary>
/// Shows player 1's current attack amount with an icon on a multiblocked entity once it has been
/// picked in the active entity list selection, and clears both otherwise. The match and selection
/// are found once in start and read on every update.
/// </summary>
public class RemainingStrengthRenderer : Subscriber<EntityComponent>
{
    private AnimationMatchData match;

    [SerializeField]
    private FreeTypePluginTextArea TextArea;

    [SerializeField]
    private GameObject Icon;
    private Selection selection;

    protected override void start()
    {
        base.start();
        Finder.TryFind<AnimationMatchData>(out match);
        Finder.TryFind<Selection>(out selection);
        TextArea.Text = string.Empty;
    }

    protected override void update()
    {
        if (model != null)
        {
            var entity = model;
            //Only show the opponent's remaining strength.
            if (!entity.ControlledByPlayer1(match))
                return;
            var player1 = match.Entities.Player1.Player;
            var currentSelection = selection.CurrentOffer as IEntityListSelection;
            var data = player1.GetOne<PlayerGameStateData>();

            if (match.AttackEffects.IsMultiblocked(entity.EntityID))
            {
                // Example: with an attack amount of 3, a multiblocked entity already in
                // PreviousSelections shows 3; with 0, a null amount or another kind of offer it
                // falls through and is cleared.
                if (data.AttackAmount.HasValue && data.AttackAmount.Value > 0 && currentSelection != null && 
                    currentSelection.PreviousSelections.Contains(entity.EntityID))
                {
                    TextArea.Text = data.AttackAmount.Value.ToString();
                    Icon.SetActive(true);
                    return;
                }
            }
            TextArea.Text = string.Empty;
            Icon.SetActive(false);
        }
    }
}
