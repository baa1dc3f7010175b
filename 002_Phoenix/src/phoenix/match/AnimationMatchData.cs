using System;
using phoenix.data;
using solnerex.core;
using solnerex.core.match;
using UnityEngine;

/// The game as the animations have shown it so far: its id and its entities, once its state has been initialized (until
/// then, those of the current match), and the local player's seat in it.
public class AnimationMatchData : MonoBehaviour
{
    private GameID gameID;
    private PhoenixEntities entities;

    public GameID GameID { get { return gameID ?? match.GameID; } }

    public PhoenixEntities Entities { get { return entities ?? match.AnimationEntities; } }

    public bool Initialized { get { return Entities != null; } }

    /// Whether the local player only watches the game.
    public bool Observing { get { return match.IsObserving; } }

    /// The entity of the local player (of player 1 when observing): the playmat holds the players' entities first, in
    /// the order of the game state's player accounts.
    public EntityComponent SelfPlayerEntity
    {
        get
        {
            var seat = Array.IndexOf(match.GameState.PlayerAccounts, match.Player1AccountID);
            return Entities.Playmat.Children[seat];
        }
    }

    private CurrentMatch match { get { return CurrentMatch.Find(); } }

    public static AnimationMatchData Find()
    {
        return Finder.FindOrThrow<AnimationMatchData>();
    }

    public void Initialize(GameID gameID, PhoenixEntities entities)
    {
        this.gameID = gameID;
        this.entities = entities;
    }
}
