/*
 * Holds a card's hint type and strength plus the data composition it belongs to, and marks itself
 * dirty only when an assigned value actually differs.
 */
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection.messages;

using proto.match.enums;

namespace phoenix.data.Cards.hint
{
  // Contains information about the current state of a card's hint. ("Is this card targetable? How strong a target should it look?")
  public sealed class MatchHintData : VersionedModel
  {
    private DataComposition data;
    private TargetStrength hintStrength;
    private MatchHint hintType;

    public MatchHint HintType
    {
      get { return hintType; }
      set
      {
        // Equal values are ignored, so repeated assignments do not mark the model dirty.
        if (hintType != value)
        {
          hintType = value;
          markDirty();
        }
      }
    }

    public TargetStrength HintStrength
    {
      get { return hintStrength; }
      set
      {
        if (hintStrength != value)
        {
          hintStrength = value;
          markDirty();
        }
      }
    }

    public DataComposition Data
    {
      get { return this.data; }
      set
      {
        if (this.data != value)
        {
          this.data = value;
          // Entity is re-derived from each new composition, so the two stay consistent.
          Entity = this.data.TryGetOne<EntityComponent>();
          markDirty();
        }
      }
    }

    public EntityComponent Entity { get; private set; }
  }
}
