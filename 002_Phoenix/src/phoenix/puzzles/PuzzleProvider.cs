/*
 * Holds one DataComposition per puzzle category, keyed by CampaignID. Start waits in a coroutine
 * for the archetypes to initialize, then builds the map from every campaign archetype flagged as a
 * puzzle campaign, attaches an empty PuzzleNodesData to each and calls Initialize.
 * MicroCampaignStatus messages from the session run another coroutine that waits for Initialized
 * and then replaces nodes in the matching category. Completion checks and context reconstruction
 * read node data through All.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.@async;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.session;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.puzzles.commands;
using phoenix.puzzles.data;
using UnityEngine;
using UnityEngine.Assertions;

namespace phoenix.puzzles
{
/// <summary>
/// Provider for all puzzles.
/// </summary>
public class PuzzleProvider : MapProvider<CampaignID, DataComposition>, IAsyncData
{
    private Archetypes archetypes;
    private SessionProvider session;

    private void Start()
    {
        archetypes = Finder.FindOrThrow<Archetypes>();
        session = Finder.FindOrThrow<SessionProvider>();
        // The listener is added before the map exists. Messages that arrive early are held by the
        // wait loop in updateNodeDataFromMessage.
        session.AddListener<MicroCampaignStatus>(handleCampaignStatus);
        StartCoroutine(initializePuzzleEntries());
    }

    public void Request()
    {
        // no request needed, server pushes puzzle info on connection establish
    }

    /// <summary>
    /// Reconstruct the puzzle context using the solitaire id of the game being restored.
    /// </summary>
    public void ReconstructPuzzlesContext(SolitaireID currentGameSolitaireID)
    {
        // Categories are searched in enumeration order, and the first one holding a node with this
        // solitaire id wins.
        foreach (var entry in All)
        {
            var puzzleNode = entry.Value.GetOne<PuzzleNodesData>().GetAllNodes().Select(a => a.GetOne<NodeData>())
                .FirstOrDefault(a => a.SolitaireID == currentGameSolitaireID);

            if (puzzleNode != null)
            {
                CommandUtil.Execute(new CreatePuzzlesContext());
                var puzzleContext = ContextObjectUtil.GetContextObjectByComponent<PuzzlesContext>(CreatePuzzlesContext.ContextName);
                // These ids are what PuzzleSelectModel.initializeSelected reads to restore the
                // category and puzzle selection.
                puzzleContext.LastPlayedCategoryID = entry.Key;
                puzzleContext.LastPlayedPuzzleID = puzzleNode.Node;
                return;
            }
        }
        
        // Reached only when no category has a node with that solitaire id, and then no context is
        // created.
        Debug.LogWarningFormat("Failed to reconstruct puzzles context using solitaire id {0}.", currentGameSolitaireID);
    }

    /// <summary>
    /// Return true if any puzzle has been completed, false otherwise.
    /// </summary>
    public bool AnyPuzzlesCompleted()
    {
        // Returns false when there are no categories or no nodes.
        return All.Values.SelectMany(a => a.GetOne<PuzzleNodesData>().GetAllNodes()).Any(a => a.GetOne<IsCompleteData>().IsComplete);
    }

    public bool IsCategoryCompleted(CampaignID categoryID)
    {
        DataComposition puzzleData;
        
        // An unknown category gives false. A known category with zero nodes gives true, because
        // All over an empty sequence is true.
        return All.TryGetValue(categoryID, out puzzleData) &&
            puzzleData.GetOne<PuzzleNodesData>().GetAllNodes().All(a => a.GetOne<IsCompleteData>().IsComplete);
    }

    private IEnumerator initializePuzzleEntries()
    {
        Dictionary<CampaignID, DataComposition> puzzleDictionary = new Dictionary<CampaignID, DataComposition>();

        while (!archetypes.Initialized)
        {
            yield return null;
        }

        // get all campaigns that are puzzle campaigns
        IEnumerable<CampaignData> puzzleGroups = archetypes.All.Values.Select(a => a.TryGetOne<CampaignData>()).Where(a => a != null && a.IsPuzzleCampaign);

        foreach (var puzzleGroup in puzzleGroups)
        {
            CampaignID campaignID = puzzleGroup.CampaignID;
            // Null ids are skipped with an error, so the map never holds a null key.
            if (campaignID == null)
            {
                Debug.LogError("Encountered puzzle group with an invalid id.");
                continue;
            }

            // For duplicate ids the first group seen is kept and later ones are logged and
            // dropped.
            if (puzzleDictionary.ContainsKey(campaignID))
            {
                Debug.LogErrorFormat("Encountered duplicate puzzle groups with id {0}.", campaignID);
                continue;
            }

            DataComposition puzzles = puzzleGroup.Composition;
            puzzleDictionary.Add(campaignID, puzzles);

            // The same composition reference is already in the dictionary, so the added
            // PuzzleNodesData is visible through the map entry.
            puzzles.Add(new PuzzleNodesData());
        }

        Initialize(puzzleDictionary);
    }

    private void handleCampaignStatus(MicroCampaignStatus msg)
    {
        StartCoroutine(updateNodeDataFromMessage(msg));
    }

    private IEnumerator updateNodeDataFromMessage(MicroCampaignStatus msg)
    {
        while (!Initialized) 
        {
            yield return null;
        }

        foreach (var node in msg.Nodes)
        {
            DataComposition puzzleComposition;
            // The node's category comes from its MicroCampaignParent attribute and not from the
            // message itself.
            CampaignID categoryId = node.Attributes.GetAttribute<CampaignID>(PhoenixAttributes.MicroCampaignParent).Value;
    
            if (categoryId == null)
            {
                Debug.LogError("Encountered puzzle node with no puzzle group id when processing puzzle data from server.");
                continue;
            }
            
            // Nodes whose category is not in the map, such as non-puzzle campaigns, are ignored
            // without logging.
            if (!writableAll.TryGetValue(categoryId, out puzzleComposition))
            {
                continue;
            }

            var puzzleNodesData = puzzleComposition.GetOne<PuzzleNodesData>();
            // Removing before adding makes a resent node replace its old entry instead of
            // duplicating it.
            puzzleNodesData.RemoveMatchingNode(node);
            puzzleNodesData.AddNode(node);
        }

        updateData(writableAll);
    }

    private void updateData(IDictionary<CampaignID, DataComposition> puzzlesDictionary)
    {
        // ToList takes a snapshot first, so the loop does not enumerate the dictionary it is
        // writing into.
        foreach (var puzzle in puzzlesDictionary.ToList())
        {
            writableAll[puzzle.Key] = puzzle.Value;
        }
    }
}

}
