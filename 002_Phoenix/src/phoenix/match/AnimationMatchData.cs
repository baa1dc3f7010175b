using solnerex.core;
using solnerex.core.match;
using UnityEngine;

/// The game as the animations have shown it so far: its id and its entities, once its state has been initialized.
public class AnimationMatchData : MonoBehaviour
{
    public GameID GameID { get; private set; }

    public PhoenixEntities Entities { get; private set; }

    public bool Initialized { get { return Entities != null; } }

    public static AnimationMatchData Find()
    {
        return Finder.FindOrThrow<AnimationMatchData>();
    }

    public void Initialize(GameID gameID, PhoenixEntities entities)
    {
        GameID = gameID;
        Entities = entities;
    }
}
