/*
 * Writes the selected category's name into the attached Text on each dirty update, or empties it
 * when no category is selected.
 */
using solnerex.core.data.composition;
using phoenix.puzzles.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.puzzles.subscribers
{
    [RequireComponent(typeof(Text))]
    public class SelectedPuzzleCategoryNameRenderer : VersionedSubscriber<PuzzleSelectModel>
    {
        protected override void dirtyUpdate()
        {
            GetComponent<Text>().text = model.SelectedCategory != null ? model.SelectedCategory.GetOne<NameLookup>().Name : string.Empty;
        }
    }
}
