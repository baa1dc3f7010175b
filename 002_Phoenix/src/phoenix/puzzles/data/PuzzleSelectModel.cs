/*
 * Selection state for the puzzle select screen, made of a selected category and a selected puzzle,
 * both DataCompositions taken from PuzzleProvider. The constructor restores them from the
 * last-played ids in PuzzlesContext. SelectCategory jumps to the first incomplete puzzle of the
 * new category. Each real change calls markDirty so views bound to this model refresh.
 */
using System.Linq;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.campaign;
using phoenix.command;
using phoenix.data.context;
using phoenix.puzzles.commands;
using PuzzleSelectionModel = solnerex.core.data.composition.VersionedDataComponent;

namespace phoenix.puzzles.data
{

/// <summary>
/// Provide a persistent model for puzzle selection state.
/// </summary>
public class PuzzleSelectModel : PuzzleSelectionModel
{

    public int CategoryCount
    {
        get { return puzzleProvider.All.Count; }
    }

    /// <summary>
    /// Currently selected puzzle category.
    /// </summary>
    public DataComposition SelectedCategory { get; private set; }

    /// <summary>
    /// Currently selected puzzle.
    /// </summary>
    public DataComposition SelectedPuzzle { get; private set; }

    private PuzzleProvider puzzleProvider;

    /// <summary>
    /// Needs PuzzleProvider and the PuzzlesContext object to exist at construction. FindOrThrow
    /// throws when the provider is absent.
    /// </summary>
    public PuzzleSelectModel()
    {
        puzzleProvider = Finder.FindOrThrow<PuzzleProvider>();
        initializeSelected();
    }

    public void SelectCategory(DataComposition categoryData)
    {
        // Comparison is by reference. Reselecting the current category does nothing and does not
        // mark the model dirty.
        if (SelectedCategory == categoryData)
        {
            return; // selecting already selected category
        }

        SelectedCategory = categoryData;

        DataComposition nextPuzzleToSelect = null;

        // Given nodes [A complete, B incomplete, C incomplete] B is picked. If all are complete A
        // is picked. With no nodes, or a null category, the puzzle becomes null.
        if (SelectedCategory != null)
        {
            var testList = SelectedCategory.GetOne<PuzzleNodesData>().GetAllNodes().ToList();

            // find the next incomplete puzzle, otherwise just give the first puzzle
            nextPuzzleToSelect = testList.FirstOrDefault(a => !a.GetOne<IsCompleteData>().IsComplete)
                                 ?? testList.FirstOrDefault();
        }
        SelectedPuzzle = nextPuzzleToSelect;

        markDirty();
    }

    public void SelectPuzzle(DataComposition puzzleData)
    {
        if (SelectedPuzzle == puzzleData)
        {
            return; // selecting already selected puzzle
        }

        SelectedPuzzle = puzzleData;

        markDirty();
    }

    private void initializeSelected()
    {
        var puzzleContext = ContextObjectUtil.GetContextObjectByComponent<PuzzlesContext>(CreatePuzzlesContext.ContextName);
        if (puzzleContext.LastPlayedCategoryID == null || puzzleContext.LastPlayedPuzzleID == null)
        {
            SelectedCategory = null;
            SelectedPuzzle = null;
            return;
        }
        // The indexer throws if the last-played category is no longer in the provider.
        SelectedCategory = puzzleProvider.All[puzzleContext.LastPlayedCategoryID];
        
        var testList = SelectedCategory.GetOne<PuzzleNodesData>().GetAllNodes().ToList();
        var lastPlayedIndex = testList.FindIndex(a => a.GetOne<NodeData>().Node == puzzleContext.LastPlayedPuzzleID);

        // With 5 puzzles: a solved index 2 selects index 3, and a solved index 4 stays on 4
        // through the next branch. An unsolved index 0 falls to FirstOrDefault, which is the same
        // node. A missing node (-1) that was solved selects index 0.
        if (puzzleContext.SolvedLastPuzzle && lastPlayedIndex < testList.Count - 1)
        {
            SelectedPuzzle = testList[lastPlayedIndex + 1];
        }
        else if (lastPlayedIndex > 0)
        {
            SelectedPuzzle = testList[lastPlayedIndex];
        }
        else
        {
            SelectedPuzzle = testList.FirstOrDefault();
        }
    }
}

}
