using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using phoenix.match.data;

namespace phoenix.match.layout
{
  /// The cards of a lane in three piles: those there when the lane last collapsed stand at the front, those that came
  /// since stand left and right (in turn) until the lane collapses them into the front.
  public sealed class LanePilesModel
  {
    public readonly VersionedList<DataComposition> Front = new VersionedList<DataComposition>();
    public readonly VersionedList<DataComposition> Left = new VersionedList<DataComposition>();
    public readonly VersionedList<DataComposition> Right = new VersionedList<DataComposition>();

    private LaneData lane;

    public LaneData Lane
    {
      get { return lane; }
      set
      {
        lane = value;
        // A null lane empties all three piles.
        var cards = lane == null ? new List<DataComposition>() : lane.ThisLane.Children.Select(c => c.Composition).ToList();
        // Iterates a copy of each pile so cards can be removed from it during the loop.
        foreach (var pile in new[] { Front, Left, Right })
          foreach (var card in pile.ToArray())
            if (!cards.Contains(card))
              pile.Remove(card);
        // A card already in a pile keeps its place; a new card goes to the shorter side pile, Left
        // on a tie (2 and 2 → Left, 3 and 2 → Right).
        foreach (var card in cards)
          if (!Front.Contains(card) && !Left.Contains(card) && !Right.Contains(card))
            (Left.Count <= Right.Count ? Left : Right).Add(card);
      }
    }

    public bool CollapseNeeded { get { return Left.Count > 0 || Right.Count > 0; } }

    public void CollapseLane()
    {
      // Left goes in before Right, so the front keeps Left's cards ahead of Right's.
      Front.AddRange(Left);
      Front.AddRange(Right);
      Left.Clear();
      Right.Clear();
    }
  }
}
